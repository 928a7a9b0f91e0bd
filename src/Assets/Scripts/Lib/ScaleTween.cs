using UnityEngine;

/// <summary>
/// Tweens transform.localScale from m_From to m_To.
/// </summary>
public class ScaleTween : ATweener
{
    public Vector3 m_From = new Vector3(0, 0, 0);
    public Vector3 m_To = new Vector3(1, 1, 1);

    protected override void Apply(float a_factor)
    {
        transform.localScale = m_From + (m_To - m_From) * a_factor;
    }
}
