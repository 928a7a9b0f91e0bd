using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tween from a start value (factor 0) to an end value (factor 1) over m_Duration seconds, driven by Update.
/// Play goes forward, PlayReverse backward; with a_reset true the tween first jumps to its start
/// (start value for Play, end value for PlayReverse), otherwise it goes on from where it is
/// (from the start again if it had already reached its end).
/// When it ends, m_OnFinished (wired in the scene) then the action given to Play/PlayReverse are called.
/// Disabling the component pauses it.
/// </summary>
public abstract class ATweener : MonoBehaviour
{
    public float            m_Duration      = 0.3f;
    public UnityEvent       m_OnFinished    = new UnityEvent();

    private float       m_Factor;
    private bool        m_Forward       = true;
    private bool        m_IsPlaying;
    private UnityAction m_OnFinishedOnce;

    public bool isFinished
    {
        get { return !m_IsPlaying; }
    }

    public void Play(bool a_reset = true, UnityAction a_onFinished = null)
    {
        Launch(true, a_reset, a_onFinished);
    }

    public void PlayReverse(bool a_reset, UnityAction a_onFinished)
    {
        Launch(false, a_reset, a_onFinished);
    }

    protected abstract void Apply(float a_factor);

    void Update()
    {
        if (!m_IsPlaying)
        {
            return;
        }

        // A duration of zero or less gives a step of 1, so the tween ends on its first frame. With
        // 0.3 s at 60 frames a second the step is about 0.056, about 18 frames.
        float step = m_Duration > 0 ? Time.deltaTime / m_Duration : 1;
        m_Factor = Mathf.Max(0, Mathf.Min(1, m_Factor + (m_Forward ? step : -step)));
        Apply(m_Factor);

        if (m_Forward ? m_Factor >= 1 : m_Factor <= 0)
        {
            Finish();
        }
    }

    private void Launch(bool a_forward, bool a_reset, UnityAction a_onFinished)
    {
        float start = a_forward ? 0 : 1;
        float end = a_forward ? 1 : 0;
        // A tween already at its end restarts even without a_reset, so calling Play after Play
        // runs it again.
        if (a_reset || m_Factor == end)
        {
            m_Factor = start;
        }

        m_Forward = a_forward;
        m_OnFinishedOnce = a_onFinished;
        m_IsPlaying = true;
        // The start value is applied at once, so it shows before the first Update.
        Apply(m_Factor);
    }

    private void Finish()
    {
        m_IsPlaying = false;

        // The action is cleared before the calls, so a callback that plays again with a new action
        // keeps that action.
        UnityAction onFinishedOnce = m_OnFinishedOnce;
        m_OnFinishedOnce = null;

        m_OnFinished.Invoke();
        if (onFinishedOnce != null)
        {
            onFinishedOnce();
        }
    }
}
