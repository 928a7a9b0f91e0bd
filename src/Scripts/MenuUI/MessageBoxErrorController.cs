/*
 * Shows an error message box in the main menu: Start localizes the OK labels and fonts, and OnInit
 * places the message in the title text.
 */
using UnityEngine;

public class MessageBoxErrorController : MonoBehaviour 
{
	public tk2dTextMesh m_TitleText;
	public tk2dTextMesh m_ButtonOkDown;
	public tk2dTextMesh m_ButtonOkUp;
	
	public MainMenuManager m_MainMenuManager;
	
	public void OnInit(string text)
	{
		m_TitleText.text = text;
	}
		
	public void OnClose()
	{
		m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
		// Closing goes through the menu HUD controller rather than disabling this object, passing
		// an empty message along with false.
		m_MainMenuManager.m_mainMenuHudController.ShowErrorMsg(false, string.Empty);
	}

	private void Start() 
	{
		m_TitleText.font = LangComponent.control.m_FontText;
		m_ButtonOkUp.font = LangComponent.control.m_FontText;
		m_ButtonOkDown.font = LangComponent.control.m_FontText;
		
		m_ButtonOkDown.text = LangComponent.control.GetString("MSG_OK");
		m_ButtonOkUp.text = LangComponent.control.GetString("MSG_OK");
	}
}
