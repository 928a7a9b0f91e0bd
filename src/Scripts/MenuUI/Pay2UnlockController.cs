/*
 * Shows the pay-to-unlock prompt and handles its buttons. SetPayUI always relabels the pay button
 * and sets the message, showing the pay button only when a_isActive is true. OnPay asks
 * GameManager to unlock the next level, then hides the prompt, passing the loader's
 * m_UnlockLevelWithXp. OnClose hides this object through the HUD manager.
 */
using UnityEngine;

public class Pay2UnlockController : MonoBehaviour
{
	public GameManager m_GameManager;	
	public SoundManager m_SoundManager;
	public tk2dTextMesh m_Msg;
	public tk2dUIItem m_QuitButton;
	public tk2dUIItem m_PayButton;
    public tk2dTextMesh m_PayLabel;

	public void SetPayUI(bool a_isActive, string a_msg)
	{	
        m_PayLabel.text = LangComponent.control.GetString("PAY_BUTTON_OKAY");

		if(a_isActive)
		{
			m_PayButton.gameObject.SetActive(true);			
			m_Msg.text = a_msg;
		}
		else
		{
			m_PayButton.gameObject.SetActive(false);			
			m_Msg.text = a_msg;
		}
	}
	
	public void OnPay()
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
		m_GameManager.OnPay2UnlockNextLevel();
		m_GameManager.m_HudManager.ShowPay2UnlockUI(false, m_GameManager.m_LevelDataLoaderComponent.m_UnlockLevelWithXp);
	}
	
	public void OnClose()
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
	    m_GameManager.m_HudManager.ShowUI(gameObject, false);
	}
}
