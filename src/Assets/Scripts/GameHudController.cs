/*
 * Drives the in-game HUD: the power-up indicator, the XP and points readout with its star bar and
 * medal pulse, and the modal panels shown during and after a level. Most panels open and close
 * through the inherited ShowUI, whose immediate flag skips the transition. HideAllUI clears the
 * inherited panel history and dark screen and closes each listed panel at once. End-of-level
 * panels are filled through their OnInit before showing. The objectives and pay-to-unlock panels
 * rebuild their texts from save data and the game manager on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameHudController : AHudController
{
    public GameManager m_gameManager;

    public PauseMenuController m_PauseUI;
    public GameLostController m_GameOverUI;
    public GameWinController m_GameWinUI;
    public GameObject m_MessageBoxRestartUI;
    public GameObject m_MessageBoxQuittertUI;
    public PropertiesContainer m_ConfigSettings;
    public ObjectivesBoxController m_ObjectivesBoxUI;
    public TutoBoxController m_TutoBoxUI;
    public Pay2UnlockController m_pay2UnlockUI;
    public BonusAskController m_AskBonusBoxUI;
    public BonusGetController m_GetBonusBoxUI;
    public MessageBoxSimple m_SimpleMessageBoxUI;
    public RefillStaminaController m_RefillStaminaUI;
    
    public GameObject[] m_LifesUI = new GameObject[0];

    public tk2dSpriteAnimator m_PowerUp;

    public tk2dTextMesh m_hud_text_xp;
    public tk2dTextMesh m_hud_text_points;

    public StarsHudController m_StarsController;

    public tk2dSprite m_MedalUI;

    public GameObject[] m_BackGrounds = new GameObject[4];

    public MessageBoxTapjoy m_TapJoy;

    protected override void Start()
    {
        base.Start();
        
        // The animation library is loaded from Resources before anything else touches the
        // animator, so the clip names used in ShowPowerUp are looked up in it.
        m_PowerUp.Library = Resources.Load("commonSpriteAnimation", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;

        HidePowerUp();
    }

    #region POWER_UP_UI
    public void HidePowerUp()
    {
        PlayerControls.ActiveGO(m_PowerUp.gameObject, false);
    }

    public void ShowPowerUp(EPowerUpType powerUpType, bool play)
    {
        PlayerControls.ActiveGO(m_PowerUp.gameObject, true);

        // Each power-up type selects its blinking clip by name; a type with no case leaves
        // whatever clip was set before.
        switch (powerUpType)
        {
            case EPowerUpType.Missile:
                m_PowerUp.Play("HUD_PU_Big_Shot_Blink");
                break;

            case EPowerUpType.Convert_Shots:
                m_PowerUp.Play("HUD_PU_Convert_Shots_Blink");
                break;

            case EPowerUpType.Easy_Mode:
                m_PowerUp.Play("HUD_PU_Easy_Mode_Blink");
                break;

            case EPowerUpType.Large_Beam:
                m_PowerUp.Play("HUD_PU_Large_Beam_Blink");
                break;

            case EPowerUpType.Medals_Rain:
                m_PowerUp.Play("HUD_PU_Medals_Rain_Blink");
                break;

            case EPowerUpType.Shield:
                m_PowerUp.Play("HUD_PU_Shield_Blink");
                break;

            case EPowerUpType.Mitraillette:
                m_PowerUp.Play("HUD_PU_Simple_Shots_Blink");
                break;

            case EPowerUpType.Slow_Down:
                m_PowerUp.Play("HUD_PU_Slow_Down_Blink");
                break;

            case EPowerUpType.Super_Ball:
                m_PowerUp.Play("HUD_PU_Super_Ball_Blink");
                break;

            case EPowerUpType.Speed_Up:
                m_PowerUp.Play("HUD_PU_Speed_Up_Blink");
                break;

            case EPowerUpType.Sticky_Ball:
                m_PowerUp.Play("HUD_PU_Sticky_Ball_Blink");
                break;
            case EPowerUpType.Laser:
                m_PowerUp.Play("HUD_PU_Laser_Blink");
                break;
            case EPowerUpType.Piercing_Ball:
                m_PowerUp.Play("HUD_PU_Piercing_Ball_Blink");
                break;
        }

        // When play is false the chosen clip is stopped right after being selected, leaving the
        // indicator active but not animating.
        if(play)
        {
            m_PowerUp.Play();
        }
        else
        {
            m_PowerUp.Stop();
        }
    }
    #endregion

    #region HUD UI
    internal void UpdateScore(int a_xp, int a_points)
    {
        m_hud_text_xp.text = a_xp.ToString();
        // The star count is derived from the points alone, by the stars controller.
        m_hud_text_points.text = "" + a_points + LangComponent.control.GetString("PTS");

        m_StarsController.SetStars(a_points);
    }

    internal void AddMedal()
    {
        // The guard drops a medal that arrives while a pulse runs, so pulses never stack: 0.1 s up
        // to 1.5x, then 0.2 s back to 1x in ReOrderAnimComplete.
        if (!LeanTween.isTweening(m_MedalUI.gameObject))
        {
            LeanTween.scale(m_MedalUI.gameObject, new Vector3(1.5f, 1.5f, 1), 0.1f).setEase(LeanTweenType.easeInSine).setOnComplete(this.ReOrderAnimComplete);
        }
    }

    internal void ReOrderAnimComplete(object hash)
    {
        LeanTween.scale(m_MedalUI.gameObject, new Vector3(1f, 1f, 1), 0.2f).setEase(LeanTweenType.easeOutSine);
    }

    #endregion

    #region UI
    #region VIEW
    internal void HideAllUI()
    {
        // Replacing the history list drops every panel recorded before.
        history = new List<GameObject>();
        m_darkScreen.gameObject.SetActive(false);

        ShowPauseUI(false, true);
        ShowGameOverUI(false, 0, 0, 0, true);
        ShowGameWinUI(false, 0, 0, 0, true);
        ShowMessageBoxRestartUI(false, true);
        ShowMessageBoxQuitteUI(false, true);
        ShowObjectivesBoxUI(false, true);
        ShowTutoBoxUI(false, true);
        // With zero XP needed this call takes the unlock branch for its text, but the panel is
        // hidden either way.
        ShowPay2UnlockUI(false, 0, true);
    }

    internal void ShowMessageBoxRestartUI(bool value, bool a_isImmediate = false)
    {
        ShowUI(m_MessageBoxRestartUI.gameObject, value, a_isImmediate);
    }

    internal void ShowMessageBoxQuitteUI(bool value, bool a_isImmediate = false)
    {
        ShowUI(m_MessageBoxQuittertUI.gameObject, value, a_isImmediate);
    }

    internal void ShowPauseUI(bool value, bool a_isImmediate = false)
    {
        // The music and sound toggles are synced from the save game on every call, hiding
        // included.
        m_PauseUI.SetMusic(PlayerControls.control.GetSaveGame().m_MusicThemeEnable);
        m_PauseUI.SetSfx(PlayerControls.control.GetSaveGame().m_SfxEnable);
        ShowUI(m_PauseUI.gameObject, value, a_isImmediate);
    }

    internal void ShowPay2UnlockUI(bool value, int a_xpToUnlockNext, bool a_isImmediate = false)
    {
        // Example: with 120 XP and 200 needed, the not-enough message shows 80; with 250 XP the
        // unlock message shows 200. The text is rebuilt even when hiding.
        if (PlayerControls.control.GetXp() >= a_xpToUnlockNext)
        {
            m_pay2UnlockUI.SetPayUI(true, string.Format(LangComponent.control.GetString("PAY_MSG_UNLOCK"), a_xpToUnlockNext));
        }
        else
        {
            m_pay2UnlockUI.SetPayUI(false, string.Format(LangComponent.control.GetString("PAY_MSG_NOT_ENOUGH_XP"), (a_xpToUnlockNext - PlayerControls.control.GetXp())));
        }

        ShowUI(m_pay2UnlockUI.gameObject, value, a_isImmediate);
    }

    internal void ShowGameOverUI(bool value, int a_xp, int a_points, int a_stars, bool a_isImmediate = false)
    {
        // OnInit runs only when showing, so a hide call keeps the panel's last texts and stars.
        if(value)
        {
            m_GameOverUI.OnInit(a_xp, a_points, a_stars);
        }

        ShowUI(m_GameOverUI.gameObject, value, a_isImmediate);
    }
    internal void ShowTutoBoxUI(bool value, bool a_isImmediate = false)
    {
        ShowUI(m_TutoBoxUI.gameObject, value, a_isImmediate);
    }

    public void ShowTapjoyMessage(bool value, bool a_isImmediate = false)
    {
        // Unlike most panels here, this one uses PlayTransition or SetActive directly instead of
        // ShowUI.
        if (!a_isImmediate)
        {
            PlayTransition(value, m_TapJoy.gameObject);
        }
        else
        {
            m_TapJoy.gameObject.SetActive(value);
        }
    }

    internal void ShowObjectivesBoxUI(bool value, bool a_isImmediate = false)
    {
        if(value == true)
        {
            m_ObjectivesBoxUI.m_TextPlay.text = LangComponent.control.GetString("OBJECTIVE_CONTINUE");
            m_ObjectivesBoxUI.m_TextTitle.text = LangComponent.control.GetString("OBJECTIVE_TITLE");

            m_ObjectivesBoxUI.m_TextUnlockLevel.text = string.Empty;
            // Asks for the points that unlock the level after the selected one. -1 means there is
            // no objective, which is read as either the last level or a next level that is already
            // unlocked.
            int objective_level = m_gameManager.GetPointsToUnlockLevel(PlayerControls.control.GetSaveGame().m_SelectedWorldId, PlayerControls.control.GetSaveGame().m_SelectedLevelId + 1);
            if (objective_level != -1)
            {
                m_ObjectivesBoxUI.m_TextUnlockLevel.text = string.Format(LangComponent.control.GetString("OBJECTIVE_SCORE"), objective_level);
            }
            else
            {
                if (m_gameManager.IsMaxLevel(PlayerControls.control.GetSaveGame().m_SelectedLevelId))
                {
                    m_ObjectivesBoxUI.m_TextUnlockLevel.text = LangComponent.control.GetString("OBJECTIVE_ALL_LEVEL_ALREADY_UNLOCK");
                }
                else
                {
                    m_ObjectivesBoxUI.m_TextUnlockLevel.text = LangComponent.control.GetString("OBJECTIVE_NEXT_LEVEL_ALREADY_UNLOCK");
                }
            }

            // The default text stays when worlds 0 to 3 are all unlocked. Otherwise the first
            // locked world's unlock config value, shown as medals, replaces it and the loop stops.
            m_ObjectivesBoxUI.m_TextUnlockWorld.text = LangComponent.control.GetString("OBJECTIVE_ALL_WORLD_ALREADY_UNLOCK");
            for (int i = 0; i < 4; i++)
            {
                if (m_gameManager.IsWorldLocked(i))
                {
                    int medals = m_gameManager.m_LevelDataLoaderComponent.GetUniversById(i).GetConfigValue<int>("unlock");
                    m_ObjectivesBoxUI.m_TextUnlockWorld.text = string.Format(LangComponent.control.GetString("OBJECTIVE_MEDALS"), medals);
                    break;
                }
            }
        }

        ShowUI(m_ObjectivesBoxUI.gameObject, value, a_isImmediate);
    }

    internal void ShowGameWinUI(bool value, int a_xp, int a_points, int a_stars, bool a_isImmediate = false)
    {
        if (value)
        {
            m_GameWinUI.OnInit(a_xp, a_points, a_stars);
        }

        ShowUI(m_GameWinUI.gameObject, value, a_isImmediate);
    }

    internal void ShowAskBonusBoxUI(bool value, bool a_isImmediate = false)
    {
        ShowUI(m_AskBonusBoxUI.gameObject, value, a_isImmediate);
    }

    internal void ShowGetBonusBoxUI(bool value, bool a_isImmediate = false)
    {
        ShowUI(m_GetBonusBoxUI.gameObject, value, a_isImmediate);
    }

    internal void ShowMessageBoxUI(bool value, string message = "", bool a_isImmediate = false)
    {
        // A hide call with the default message clears the text.
        m_SimpleMessageBoxUI.m_Message.text = message;
        ShowUI(m_SimpleMessageBoxUI.gameObject, value, a_isImmediate);
    }

    internal void ShowRefillStaminaBoxUI(bool value, bool a_isImmediate = false, GameObject a_currentUI = null)
    {
        // Records the panel that asked for the refill box, or null; GameLostController passes
        // itself and then hides itself.
        m_RefillStaminaUI.m_OldUI = a_currentUI;
        ShowUI(m_RefillStaminaUI.gameObject, value, a_isImmediate);
    }
    #endregion

    #endregion
}
