// Stand-in for NGUI's tweens (TweenAlpha, TweenPosition): working tweens over a duration that
// call onFinished at their end, printing their end value. See README.md.
using System.Collections;
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from = 0f;
	public float to = 1f;
	public float duration = 1f;
	public System.Action onFinished;
	float alpha;

	public float value
	{
		get { return alpha; }
		set
		{
			if (alpha != value) Debug.Log(name + ": alpha " + value);
			alpha = value;
		}
	}

	public void PlayForward()
	{
		StartCoroutine(IPlay());
	}

	IEnumerator IPlay()
	{
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			alpha = from + (to - from) * t / duration;
			yield return null;
		}
		value = to;
		if (onFinished != null) onFinished();
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public System.Action onFinished;

	public void Play()
	{
		StartCoroutine(IPlay());
	}

	IEnumerator IPlay()
	{
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			transform.position = from + (to - from) * (t / duration);
			yield return null;
		}
		transform.position = to;
		if (onFinished != null) onFinished();
	}
}
