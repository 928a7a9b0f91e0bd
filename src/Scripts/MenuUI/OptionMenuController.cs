/*
 * Drives the main-menu options panel, using MainMenuManager for sound and for the HUD that shows
 * the options and credits panels. Show reads the music and sfx flags from the save game and
 * applies them to the toggles every time it is called. SetMusic and SetSfx let other code set the
 * toggles directly.
 */
using UnityEngine;

public class OptionMenuController : MonoBehaviour
{
	public MainMenuManager m_MainMenuManager;
	
	public tk2dUIToggleButton m_MusicButton;
	public tk2dUIToggleButton m_SfxButton;

	public void Show(bool state)
	{
		gameObject.SetActive(state);
		
		m_MusicButton.IsOn = PlayerControls.control.GetSaveGame().m_MusicThemeEnable;
		m_SfxButton.IsOn = PlayerControls.control.GetSaveGame().m_SfxEnable;
	}
		
	public void OnClose()
	{
		m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
		m_MainMenuManager.m_mainMenuHudController.ShowOptions(false);
	}
	
	public void OnCredit()
	{
		m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
		m_MainMenuManager.m_mainMenuHudController.ShowCredits(true);
	}
	
	public void SetMusic(bool value)
	{
		m_MusicButton.IsOn = value;		
	}
	
	public void SetSfx(bool value)
	{		
		m_SfxButton.IsOn = value;
	}
	
	/// <summary>
	/// The item argument is not used here; the toggle change is passed on through the sound
	/// manager's OnMusic, and then the click sound plays.
	/// </summary>
	public void OnMusic(tk2dUIItem item)
	{
		m_MainMenuManager.m_SoundManager.OnMusic();
		m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
	}
	
	public void OnSfx(tk2dUIItem item)
	{
		m_MainMenuManager.m_SoundManager.OnSfx();
		m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
	}
}
