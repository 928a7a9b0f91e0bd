// Stand-in for LeanTween: only the members that the game's scripts use.
// LeanTween.scale tweens the object's localScale over the engine's frames: a hidden
// runner component on the target advances its tween with Time.deltaTime in Update.
// A new scale tween on an object replaces the one running there (starting from the
// current scale); the replaced tween's callback is not called.
using System;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInSine,
	easeOutSine,
}

public class LTDescr
{
	internal Vector3 from;
	internal Vector3 to;
	internal float time;
	internal float passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action<object> onComplete;
	internal object onCompleteParam;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		return setOnComplete(onComplete, null);
	}

	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
	{
		this.onComplete = onComplete;
		this.onCompleteParam = onCompleteParam;
		return this;
	}

	internal float Eased(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInSine:
				return 1f - (float)Math.Cos(t * Math.PI / 2);
			case LeanTweenType.easeOutSine:
				return (float)Math.Sin(t * Math.PI / 2);
			default:
				return t;
		}
	}
}

public static class LeanTween
{
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr tween = new LTDescr();
		tween.from = gameObject.transform.localScale;
		tween.to = to;
		tween.time = time;

		LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
		if (runner == null)
		{
			runner = gameObject.AddComponent<LeanTweenRunner>();
		}
		runner.tween = tween;
		return tween;
	}

	public static bool isTweening(GameObject gameObject)
	{
		LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
		return runner != null && runner.tween != null;
	}
}

// Hidden runner of the scale tween on its GameObject; it stays idle between tweens.
internal sealed class LeanTweenRunner : MonoBehaviour
{
	internal LTDescr tween;

	private void Update()
	{
		LTDescr current = tween;
		if (current == null)
		{
			return;
		}

		current.passed += Time.deltaTime;
		float t = current.time > 0 ? Math.Min(1f, current.passed / current.time) : 1f;
		transform.localScale = t >= 1f ? current.to : Vector3.Lerp(current.from, current.to, current.Eased(t));
		if (t < 1f)
		{
			return;
		}

		// Done: no longer tweening, even if the callback deactivates the object
		// or starts another tween on it.
		tween = null;
		if (current.onComplete != null)
		{
			current.onComplete(current.onCompleteParam);
		}
	}
}
