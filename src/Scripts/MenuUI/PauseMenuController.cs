/*
 * Handles the in-game pause menu buttons. Music and sfx presses play the click and then call the
 * sound manager. Restart and level-menu presses open the restart or quit confirmation box and hide
 * the pause UI; the restart box's No answer reopens it. Close passes its item to
 * GameManager.OnPause.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour
{
	public SoundManager m_SoundManager;
	public GameManager	m_GameManager;
	
	public tk2dUIToggleButton m_MusicButton;
	public tk2dUIToggleButton m_SfxButton;

	public void OnMusic(tk2dUIItem item)
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		m_SoundManager.OnMusic();
	}
	
	public void OnSfx(tk2dUIItem item)
	{	
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		m_SoundManager.OnSfx();
	}
	
	public void SetMusic(bool value)
	{
		m_MusicButton.IsOn = value;		
	}
	
	public void SetSfx(bool value)
	{		
		m_SfxButton.IsOn = value;
	}
	
	public void OnRestart()
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		m_GameManager.m_HudManager.ShowMessageBoxRestartUI(true);
		m_GameManager.m_HudManager.ShowPauseUI(false);
	}
	
	public void OnLevelMenu()
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		m_GameManager.m_HudManager.ShowMessageBoxQuitteUI(true);
		m_GameManager.m_HudManager.ShowPauseUI(false);
	}
	
	public void OnClose(tk2dUIItem item)
	{
		m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
		
		m_GameManager.OnPause(item);		
	}
}
