/*
 * Shows stamina on the HUD as a clipped bar, a countdown to the next point, and a refill button
 * that appears only below maximum. Start reads the count once. Update redraws the bar only when
 * the count changes and rewrites the countdown every frame while stamina isn't full.
 */
using UnityEngine;

public class StaminaHudController : MonoBehaviour
{
    [SerializeField] private tk2dClippedSprite  m_Sprite;
    [SerializeField] private tk2dTextMesh       m_Time;
    /// <summary>
    /// Clip widths indexed by stamina count, so it needs an entry for every count from 0 through
    /// StaminaManager.MAX.
    /// </summary>
    [SerializeField] private float[]            m_Steps;

    [SerializeField] private GameObject         m_RefillButton;

    private int m_Count;

    private StaminaManager Stamina { get { return PlayerControls.control.GetStamina(); } }

    void Start()
    {
        m_Count = Stamina.Count;
        SetTime();
        SetSprite();
    }

    void Update()
    {
        if (m_Count != Stamina.Count)
        {
            m_Count = Stamina.Count;
            SetSprite();
        }

        // At full stamina the text is left alone, so the "Full" label set by SetSprite stays.
        if (m_Count != StaminaManager.MAX)
        {
            SetTime();
        }

        PlayerControls.ActiveGO(m_RefillButton, m_Count != StaminaManager.MAX);
    }

    void SetSprite()
    {
        Rect rect = m_Sprite.ClipRect;
        rect.width = m_Steps[m_Count];
        m_Sprite.ClipRect = rect;
        if (m_Count == StaminaManager.MAX)
        {
            PlayerControls.ActiveGO(m_RefillButton, false);
            m_Time.font = LangComponent.control.m_FontTitle;
            m_Time.scale = new Vector3(0.75f, 0.75f, 1);
            m_Time.text = "Full";
        }
        else
        {
            PlayerControls.ActiveGO(m_RefillButton, true);
            m_Time.font = LangComponent.control.m_FontText;
            m_Time.scale = new Vector3(1.2f, 1.2f, 1);
        }
    }

    void SetTime()
    {
        var span = Stamina.TimeToNext;
        // Pads seconds to two digits, so 2 min 5 s shows "2:05"; only the Minutes component is
        // used, so hours never appear.
        m_Time.text = "" + span.Minutes + ":" + (span.Seconds < 10 ? "0" + span.Seconds : span.Seconds.ToString());
    }
}
