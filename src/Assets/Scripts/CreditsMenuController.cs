/*
 * On close, plays the GUI button sound and hides the credits through the main menu's HUD
 * controller.
 */
using UnityEngine;

public class CreditsMenuController : MonoBehaviour
{
    public MainMenuManager m_MainMenuManager;

    public void OnClose()
    {
        m_MainMenuManager.m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        m_MainMenuManager.m_mainMenuHudController.ShowCredits(false);
    }
}
