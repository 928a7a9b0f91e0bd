/*
 * Shows a reward message for an earned amount and credits that amount when the player dismisses
 * it. Show formats the localized text with the amount, stores it in _goldEarned, and opens the box
 * through whichever of the two HUD controllers is set. OnDismiss closes the box the same way,
 * plays the gold tween, adds the amount to XP and saves.
 */
using UnityEngine;

public class MessageBoxTapjoy : MonoBehaviour
{
    public ScaleTween           tweenGold       = null;
    public tk2dTextMesh         contentLabel    = null;
    public MainMenuHudController    controller          = null;
    public GameHudController        hudController       = null;

    void Start()
    {
        contentLabel.font = LangComponent.control.m_FontText;
    }

    protected int _goldEarned;

    internal void Show(int a_goldEarned)
    {
        contentLabel.text = string.Format(LangComponent.control.GetString("MSG_TJ_POINTS_EARNED_{0}"), a_goldEarned);
        _goldEarned = a_goldEarned;

        if (controller != null)
        {
            controller.ShowTapjoyMessage(true);
        }
        if (hudController != null)
        {
            hudController.ShowTapjoyMessage(true);
        }
    }

    public void OnDismiss()
    {
        if (controller != null)
        {
            controller.ShowTapjoyMessage(false);
        }
        if (hudController != null)
        {
            hudController.ShowTapjoyMessage(false);
        }
        if (tweenGold != null)
        {
            tweenGold.Play();
        }

        // The amount is credited only on dismiss, so if Show never ran, _goldEarned is still 0 and
        // nothing is added.
        PlayerControls.control.AddXp(_goldEarned);
        if (controller != null)
        {
            controller.m_Xp.text = PlayerControls.control.GetXp().ToString();
        }
        PlayerControls.control.WriteSaveGame();
    }
}
