// Stand-in for 2D Toolkit (tk2d): only the members that the game's scripts use.
// Clips are blank: a clip that is played ends at the animator's next Update
// (unless paused), which clears Playing and raises AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	private tk2dSpriteAnimationClip m_DefaultClip;

	public tk2dSpriteAnimation Library { get; set; }

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	public bool Playing { get; private set; }

	public bool Paused { get; private set; }

	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	// The clip named "default".
	public tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			if (m_DefaultClip == null)
			{
				m_DefaultClip = GetClip("default");
			}
			return m_DefaultClip;
		}
	}

	public void Play()
	{
		Play(DefaultClip);
	}

	public void Play(string name)
	{
		Play(GetClip(name));
	}

	public void Stop()
	{
		Playing = false;
		Paused = false;
	}

	public void Pause()
	{
		Paused = true;
	}

	public void Resume()
	{
		Paused = false;
	}

	public bool IsPlaying(string name)
	{
		return Playing && CurrentClip != null && CurrentClip.name == name;
	}

	private tk2dSpriteAnimationClip GetClip(string name)
	{
		if (Library != null)
		{
			return Library.GetClipByName(name);
		}
		return new tk2dSpriteAnimationClip { name = name };
	}

	private void Play(tk2dSpriteAnimationClip clip)
	{
		CurrentClip = clip;
		Playing = true;
		Paused = false;
	}

	private void Update()
	{
		if (!Playing || Paused)
		{
			return;
		}
		Playing = false;
		Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> completed = AnimationCompleted;
		if (completed != null)
		{
			completed(this, CurrentClip);
		}
	}
}
