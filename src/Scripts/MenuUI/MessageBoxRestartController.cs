/*
 * Localizes the restart-confirmation box and handles its answers through the HUD manager reached
 * via m_GameManager. Start sets the text and font on the body and on two yes/no label pairs, so
 * both button sets read the same. OnNo closes the box and reopens the pause menu.
 */
using UnityEngine;

public class MessageBoxRestartController : MonoBehaviour
{
	public GameManager m_GameManager;
	
	public tk2dTextMesh m_BodyText;
	public tk2dTextMesh m_ButtonYesText;
	public tk2dTextMesh m_ButtonNoText;
	
	public tk2dTextMesh m_ButtonYes2Text;
	public tk2dTextMesh m_ButtonNo2Text;
	
	public void Start()
	{		
		m_BodyText.text = LangComponent.control.GetString("PAUSE_MSG_RESTART");
		m_BodyText.font = LangComponent.control.m_FontText;
		
		m_ButtonYesText.text = LangComponent.control.GetString("MSG_YES");
		m_ButtonYesText.font = LangComponent.control.m_FontText;
		m_ButtonNoText.text = LangComponent.control.GetString("MSG_NO");
		m_ButtonNoText.font = LangComponent.control.m_FontText;
		
		m_ButtonYes2Text.text = LangComponent.control.GetString("MSG_YES");
		m_ButtonYes2Text.font = LangComponent.control.m_FontText;
		m_ButtonNo2Text.text = LangComponent.control.GetString("MSG_NO");
		m_ButtonNo2Text.font = LangComponent.control.m_FontText;
	}
	
	public void OnYes()
	{
		// With no stamina left, a restart is refused: the refill box opens with the pause UI
		// object passed in, and the restart box closes without calling OnRestart.
		if(PlayerControls.control.GetStamina().IsEmpty)
		{
			m_GameManager.m_HudManager.ShowRefillStaminaBoxUI(true, false, m_GameManager.m_HudManager.m_PauseUI.gameObject);
            m_GameManager.m_HudManager.ShowMessageBoxRestartUI(false);
		}
		else
		{
			m_GameManager.m_HudManager.ShowMessageBoxRestartUI(false);
			m_GameManager.OnRestart();
		}
	}
	
	public void OnNo()
	{
		m_GameManager.m_HudManager.ShowMessageBoxRestartUI(false);
		m_GameManager.m_HudManager.ShowPauseUI(true);
	}
}
