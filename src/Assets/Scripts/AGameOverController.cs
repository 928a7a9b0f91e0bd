/*
 * Shared base for the end-of-level panels. OnInit sets the one-based level title, hides every star
 * and lets the subclass fill the texts and buttons through SetText. It then starts the first
 * star's pop-in, and OnTweenStarFinished starts each following star up to the earned count.
 */
using UnityEngine;

public abstract class AGameOverController : MonoBehaviour
{
    public GameManager m_GameManager;
    public tk2dTextMesh m_TitleText;
    public tk2dTextMesh m_XpText;
    public tk2dTextMesh m_PointsText;
    public SoundManager m_SoundManager;
    public tk2dUIItem m_ButtonNext;
    public tk2dUIItem m_ButtonPay2Unlock;

    public ScaleTween[] m_Stars;

    private int m_CountStars;

    internal void OnInit(int xp, int pts, int stars)
    {
        // m_ID is zero-based, so level ID 0 is shown as level 1.
        m_TitleText.text = string.Format(LangComponent.control.GetString("LEVEL_N"), m_GameManager.m_CurrentLevel.m_ID + 1);
        m_TitleText.font = LangComponent.control.m_FontTitle;

        foreach (var item in m_Stars)
        {
            item.gameObject.SetActive(false);
        }

        SetText(xp, pts);

        m_CountStars = stars;
        if (m_CountStars > 0)
        {
            // Zero scale lets the tween grow the star in, and Play runs only when the tween is
            // idle.
            m_Stars[0].transform.localScale = new Vector3(0, 0, 0);
            PlayerControls.ActiveGO(m_Stars[0].gameObject, true);
            if (m_Stars[0].isFinished)
            {
                m_Stars[0].Play(true);
            }
        }
    }

    protected abstract void SetText(int xp, int pts);

    public abstract void OnRestart();

    public void OnLevelMenu()
    {
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        m_GameManager.OnLevelMenu();
    }

    public void OnPay2Unlock()
    {
        m_SoundManager.OnPlayOneShot(sfx_e.GuiButton);
        m_GameManager.m_HudManager.ShowPay2UnlockUI(true, m_GameManager.m_LevelDataLoaderComponent.m_UnlockLevelWithXp);
    }

    public void OnTweenStarFinished(int index)
    {
        // With 3 stars: OnInit starts star 0, index 0 starts star 1 and index 1 starts star 2.
        // Index 2 stops, since 2 < 2 fails; with 0 stars no star ever shows.
        if (index < m_CountStars - 1)
        {
            m_Stars[index + 1].transform.localScale = new Vector3(0, 0, 0);
            PlayerControls.ActiveGO(m_Stars[index + 1].gameObject, true);
            if (m_Stars[index + 1].isFinished)
            {
                m_Stars[index + 1].Play(true);
            }
        }
    }
}
