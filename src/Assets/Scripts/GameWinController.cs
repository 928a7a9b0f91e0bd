/*
 * Win panel that fills the XP and points texts in the title font and chooses between Next and
 * Pay2Unlock. It adds a subtitle when the next level is still locked. Restart goes straight to the
 * game manager with no stamina check.
 */
using UnityEngine;

public class GameWinController : AGameOverController
{
    public tk2dTextMesh m_BodyText;

    public override void OnRestart()
    {
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        m_GameManager.OnRestart();
    }

    protected override void SetText(int xp, int pts)
    {
        this.m_XpText.text = "x"+ xp;
        this.m_XpText.font = LangComponent.control.m_FontTitle;

        this.m_PointsText.text = "" + pts + " " + LangComponent.control.GetString("PTS");
        this.m_PointsText.font = LangComponent.control.m_FontTitle;

        this.m_BodyText.text = string.Empty;

        this.m_ButtonNext.gameObject.SetActive(false);
        this.m_ButtonPay2Unlock.gameObject.SetActive(false);

        // Level ID 9 leaves both buttons hidden and the subtitle empty, and keeps m_ID + 1 from
        // reaching the next world's first entry.
        if (m_GameManager.m_CurrentLevel.m_ID == 9)
        {
            return;
        }

        if (PlayerControls.control.GetSaveGame().m_LevelData[m_GameManager.m_CurrentLevel.m_UniversID * 10 + m_GameManager.m_CurrentLevel.m_ID + 1].m_IsLevelUnlocked == false)
        {
            // Test if player earn some points to play next level.
            LevelDefinition levelToUnlock = m_GameManager.m_LevelDataLoaderComponent.GetLevelById(m_GameManager.m_CurrentLevel.m_ID + 1, m_GameManager.m_CurrentLevel.m_UniversID);
            int objectiveScore = levelToUnlock.GetConfigValue<int>("unlock");
            m_BodyText.font = LangComponent.control.m_FontText;

            // Strictly greater: with an objective of 1000, a score of 1000 shows Pay2Unlock and
            // the 1000-point subtitle, while 1001 shows Next. Only buttons and text change here;
            // no save data is written.
            if (pts > objectiveScore)
            {
                this.m_ButtonNext.gameObject.SetActive(true);
                m_BodyText.text = string.Format(LangComponent.control.GetString("GAMEWIN_SUBTITLE_NEXTLEVEL"));
            }
            else
            {
                this.m_ButtonPay2Unlock.gameObject.SetActive(true);
                m_BodyText.text = string.Format(LangComponent.control.GetString("GAMEOVER_SUBTITLE_TONEXTLEVEL"), objectiveScore);
            }
        }
        else
        {
            // Next level already unlocked
            this.m_ButtonNext.gameObject.SetActive(true);
        }
    }
}
