/*
 * Rating prompt in the main menu, built on AHudController. The base Start runs first, and then the
 * rate texts are localized.
 */
using UnityEngine;
using ChartboostSDK;

public class RateMenuController : AHudController
{
	public MainMenuManager m_MainMenuManager;
	public tk2dTextMesh m_textRate;
	public tk2dTextMesh m_buttonTextRate;
	
	protected override void Start()
	{
		base.Start();
		
		m_textRate.text = LangComponent.control.GetString("RATE_MSG");
		m_buttonTextRate.text = LangComponent.control.GetString("RATE_OK");
	}

	public void OnClose()
	{
        // The interstitial gets LoadLevel for both of its callbacks, so the level loads whichever
        // callback runs.
        AdsManager.Instance.ShowIntertitial(m_MainMenuManager.LoadLevel, m_MainMenuManager.LoadLevel, CBLocation.LevelStart);
        m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);

        m_MainMenuManager.m_mainMenuHudController.ShowRate(false);
    }
	
	/// <summary>
	/// Rate closes the prompt, opens the store page and records in the save game that the player
	/// has already rated.
	/// </summary>
	public void Rate()
	{
		OnClose();
		
		Application.OpenURL("market://details?id=com.calralio.magicbreaker");
		
		PlayerControls.control.GetSaveGame().m_hasAlreadyRate = true;
		PlayerControls.control.WriteSaveGame();
	}
}
