/*
 * Plays the default clip of the sprite animator on this object when PlayAnim is called, and can
 * destroy that object once the clip has finished. Update pauses or resumes the animator so it
 * follows the game manager's Paused and Playing states. PlayAnim fills both cached references, and
 * Update uses them without a null check.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimBaseComponent : MonoBehaviour
{
	private GameManager m_GameManager;

	private tk2dSpriteAnimator m_Tk2dSpriteAnimator;

	public bool m_DestroyAtEnd;

	private void Start()
	{
	}

	private void Update()
	{
		if (m_GameManager.GetGameState() == GameManager.GameStates.Paused)
		{
			if (!m_Tk2dSpriteAnimator.Paused)
			{
				m_Tk2dSpriteAnimator.Pause();
			}
		}
		else if (m_GameManager.GetGameState() == GameManager.GameStates.Playing && m_Tk2dSpriteAnimator.Paused)
		{
			m_Tk2dSpriteAnimator.Resume();
		}
	}

	public void PlayAnim()
	{
		if (m_GameManager == null)
		{
			m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		if (m_Tk2dSpriteAnimator == null)
		{
			m_Tk2dSpriteAnimator = base.gameObject.GetComponent<tk2dSpriteAnimator>();
		}
		StartCoroutine(PlayAnimInternal());
	}

	private IEnumerator PlayAnimInternal()
	{
		m_Tk2dSpriteAnimator.Play();
		// Waits one frame at a time while the default clip, started just above, is still reported
		// as playing.
		while (m_Tk2dSpriteAnimator.IsPlaying(m_Tk2dSpriteAnimator.DefaultClip.name))
		{
			yield return null;
		}
		if (m_DestroyAtEnd)
		{
			UnityEngine.Object.Destroy(m_Tk2dSpriteAnimator.gameObject);
		}
	}
}
