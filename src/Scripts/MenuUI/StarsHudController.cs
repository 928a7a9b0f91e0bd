/*
 * Shows a level's score as a clipped star bar with up to three star pop-ins. SetStars works out
 * how many thresholds the score reaches, starts the tweens of newly reached stars, and sets the
 * clip within that star's step range. OnTweenFinished hides a star's tween object again.
 */
using UnityEngine;

public class StarsHudController : MonoBehaviour
{
	[System.Serializable]
	public class FromTo
	{
		[Range(0,1)]
		public float from;
		[Range(0,1)]
		public float to;
	}
	
	[System.Serializable]
	public class Tweens
	{
		public ScaleTween scale;
		public PositionTween tween;
	}
	
	public GameManager m_GameManager;
	public tk2dClippedSprite m_StarsSprite;
	private int m_Count;
	public FromTo[] m_StarsSteps = new FromTo[3];
	public Tweens[] m_Tweens = new Tweens[3];
	private int[] m_StarPoints = new int[3];
	private int StarsCount
	{
		get { return m_Count; }
		set
		{
			// Only stars between the old and new count get their tweens played, so a lower count
			// plays nothing.
			for (int a = m_Count ; a < value ; a++)
			{
				PlayerControls.ActiveGO(m_Tweens[a].scale.gameObject, true);
				m_Tweens[a].scale.Play (true);
				m_Tweens[a].tween.Play (true);
			}
			m_Count = value;
		}
	}
	internal void SetStars(int pts)
	{
		// Thresholds star1 to star3 are read from the level config only when called with zero
		// points; other calls reuse those values.
		for (int a = 0 ; a < m_StarPoints.Length && pts == 0 ; a++)
		{
			m_StarPoints[a] = m_GameManager.m_CurrentLevel.GetConfigValue<int>("star" + (a+1));
		}
		SetStarsCount (pts);
		m_StarsSprite.ClipRect = new Rect(0, 0, GetClipValue (pts), 1);
	}
	
	private float GetClipValue(int pts)
	{
		if (StarsCount == 3) return 1;
		// With thresholds 100, 200 and 300, a score of 150 gives one star and InverseLerp 0.5,
		// halfway through step one's range.
		return Mathf.Lerp (m_StarsSteps[StarsCount].from, m_StarsSteps[StarsCount].to, Mathf.InverseLerp (StarsCount < 1 ? 0 : m_StarPoints[StarsCount - 1], m_StarPoints[StarsCount], pts));
	}

	private void SetStarsCount(int pts)
	{
		// Thresholds are checked from the highest down, so the first one met gives the star count.
		for (int a = 3 ; a > 0 ; a--)
		{
			if (pts >= m_StarPoints[a-1])
			{
				StarsCount = a;
				return;
			}
		}
		StarsCount = 0;
	}

	public void OnTweenFinished(int starIndex)
	{
		PlayerControls.ActiveGO (m_Tweens [starIndex].scale.gameObject, false);
	}
}
