/*
 * A heart in the stamina display. Its Value is the visible height of the clipped sprite, set as a
 * rect starting at (0,0) with a width of 1.
 */
using UnityEngine;

public delegate void TryFillHeart();

public class StaminaHeart : MonoBehaviour
{
	internal TryFillHeart SelectionCallback;
	[SerializeField]
	private tk2dClippedSprite m_Heart;
	[SerializeField]
	private ScaleTween m_Tween;

	internal float Value
	{
		get { return m_Heart.ClipRect.height; }
		set { m_Heart.ClipRect = new Rect (0, 0, 1, value); }
	}

	internal void StartTween(UnityEngine.Events.UnityAction onFinished)
	{
		m_Tween.Play (false, onFinished);
	}

	public void OnSelect()
	{
		// Selecting a heart that is not full (Value != 1) invokes SelectionCallback, if one is
		// set.
		if (Value != 1 && SelectionCallback != null)
		{
			SelectionCallback.Invoke ();
		}
	}
}
