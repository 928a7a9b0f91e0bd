using UnityEngine;

/// <summary>
/// Tweens transform.localPosition from m_From to m_To.
/// </summary>
public class PositionTween : ATweener
{
    public Vector3 m_From;
    public Vector3 m_To;

    protected override void Apply(float a_factor)
    {
        transform.localPosition = m_From + (m_To - m_From) * a_factor;
    }
}
