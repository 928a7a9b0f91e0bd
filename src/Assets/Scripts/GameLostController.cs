/*
 * Loss panel that fills the XP and points texts and offers either a next-level or a pay-to-unlock
 * button. It sends restart and next-level requests to the game manager, but opens the stamina
 * refill box instead when stamina is empty.
 */
using UnityEngine;

public class GameLostController : AGameOverController
{
    protected override void SetText(int xp, int pts)
    {
        this.m_XpText.text = "x"+xp;
        this.m_PointsText.text = "" + pts + " " + LangComponent.control.GetString("PTS");

        this.m_ButtonNext.gameObject.SetActive(false);
        this.m_ButtonPay2Unlock.gameObject.SetActive(false);

        // Is last level of the game... return
        if (m_GameManager.m_CurrentLevel.m_ID == 9)
        {
           return;
        }

        // The save holds ten levels per world: world 1, level 3 reads entry 1*10+3+1 = 14, the
        // next level. A locked entry shows Pay2Unlock and an unlocked one shows Next.
        if (PlayerControls.control.GetSaveGame().m_LevelData[m_GameManager.m_CurrentLevel.m_UniversID * 10 + m_GameManager.m_CurrentLevel.m_ID + 1].m_IsLevelUnlocked == false)
        {
            this.m_ButtonPay2Unlock.gameObject.SetActive(true);
        }
        else
        {
            this.m_ButtonNext.gameObject.SetActive(true);
        }
    }

    public override void OnRestart()
    {
        m_SoundManager.OnPlayOneShot (sfx_e.GuiButton);
        if (PlayerControls.control.GetStamina().IsEmpty)
        {
            // The refill box receives this panel as m_OldUI before this panel is hidden.
            m_GameManager.m_HudManager.ShowRefillStaminaBoxUI(true, false, gameObject);
            m_GameManager.m_HudManager.ShowUI(gameObject, false);
        }
        else
        {
            m_GameManager.OnRestart();
        }
    }

    public void OnNextLevel()
    {
        if (PlayerControls.control.GetStamina().IsEmpty)
        {
            m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);

            m_GameManager.m_HudManager.ShowRefillStaminaBoxUI(true, false, gameObject);
            m_GameManager.m_HudManager.ShowUI(gameObject, false);
        }
        else
        {
            m_GameManager.OnLoadNextLevel();
        }
    }
}
