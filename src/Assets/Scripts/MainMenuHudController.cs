/*
 * Main menu HUD that shows the player's XP and the XP a watched video grants. It toggles the error
 * box, options, Tapjoy message, credits, rate and stamina-refill panels, either through the
 * inherited transition or by switching them on or off at once. It listens for Tapjoy point
 * spending from Start until OnDestroy.
 */
using UnityEngine;

public class MainMenuHudController : AHudController
{
    public MainMenuManager m_menuManager;

    public MessageBoxErrorController m_MessageBox;
    public MessageBoxTapjoy m_TapJoy;
    public OptionMenuController m_OptionsMenuController;
    public CreditsMenuController m_creditController;
    public RateMenuController m_rateController;
    public RefillStaminaController m_RefillStaminaBox;
    public tk2dTextMesh m_Xp;
    public tk2dTextMesh m_WatchToGain;
    public tk2dTextMesh m_StaminaTime;
    public ATweener m_fxXp;

    protected override void Start()
    {
        base.Start();

        // Each spend event calls m_TapJoy.Show with the callback's int value.
        PlayerControls.control.tapjoyMb.onTapPointSpent += new TapjoyMagicBreaker.IntCallback(m_TapJoy.Show);
        m_WatchToGain.text = m_menuManager.m_LevelDataLoaderComponent.m_VideoGainOnXp.ToString();
    }

	private void OnDestroy()
	{
		// A new delegate for the same target and method compares equal, so this removes the
		// handler added in Start.
		PlayerControls.control.tapjoyMb.onTapPointSpent -= new TapjoyMagicBreaker.IntCallback(m_TapJoy.Show);
	}
	
    #region UI
    #region VIEW
    public void HideAllUI()
    {
        // Hides at once and clears the message, since ShowErrorMsg passes its text to OnInit even
        // when hiding.
        ShowErrorMsg(false, string.Empty, true);
    }

    public void RefreshUI(int a_xp)
    {
        // string.Empty + a_xp turns the number into text, so 250 becomes "250".
        m_Xp.text = string.Empty + a_xp;
    }

    public void ShowErrorMsg(bool value, string a_msg, bool a_isImmediate = false)
    {
        m_MessageBox.OnInit(a_msg);
        if (!a_isImmediate)
        {
            PlayTransition(value, m_MessageBox.gameObject);
        }
        else
        {
            m_MessageBox.gameObject.SetActive(value);
        }
    }

    public void ShowOptions(bool value, bool a_isImmediate = false)
    {
        if (!a_isImmediate)
        {
            PlayTransition(value, m_OptionsMenuController.gameObject);
        }
        else
        {
            m_OptionsMenuController.gameObject.SetActive(value);
        }
    }

    public void ShowTapjoyMessage(bool value, bool a_isImmediate = false)
    {
        if (!a_isImmediate)
        {
            PlayTransition(value, m_TapJoy.gameObject);
        }
        else
        {
            m_TapJoy.gameObject.SetActive(value);
        }
    }

    public void ShowCredits(bool value, bool a_isImmediate = false)
    {
        if (!a_isImmediate)
        {
            PlayTransition(value, m_creditController.gameObject);
        }
        else
        {
            m_creditController.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Parameterless entry that opens the rate panel with a transition.
    /// </summary>
    public void ShowRateDelegate()
    {
        ShowRate(true);
    }

    public void ShowRate(bool value, bool a_isImmediate = false)
    {
        if (!a_isImmediate)
        {
            PlayTransition(value, m_rateController.gameObject);
        }
        else
        {
            m_rateController.gameObject.SetActive(value);
        }
    }

    public void ShowFeedBackXp(int a_oldValue)
    {
        m_fxXp.Play(true);
    }

    public void ShowRefillStaminaBox(bool value, bool a_isImmediate = false)
    {
        // Unlike the other menu panels, the refill box goes through the inherited ShowUI.
        ShowUI(m_RefillStaminaBox.gameObject, value, a_isImmediate);
    }
    #endregion
    #endregion
}
