using System.Collections;
using UnityEngine;

/// <summary>
/// シーンをまたいで動くコルーチンの実行役
/// </summary>
public class CoroutineCommon : MonoBehaviour
{
	static CoroutineCommon runner;

	static CoroutineCommon Runner
	{
		get
		{
			if (runner == null)
			{
				GameObject obj = new GameObject("CoroutineCommon");
				DontDestroyOnLoad(obj);
				runner = obj.AddComponent<CoroutineCommon>();
			}
			return runner;
		}
	}

	/// <summary>
	/// Runs the routine on a runner that outlives scenes; yield on the result to wait for it.
	/// </summary>
	public static Coroutine Start(IEnumerator routine)
	{
		return Runner.StartCoroutine(routine);
	}

	public static Coroutine Wait(float time)
	{
		return Start(IWait(time, null));
	}

	/// <summary>
	/// Calls the action after the delay.
	/// </summary>
	public static Coroutine Wait(float time, System.Action action)
	{
		return Start(IWait(time, action));
	}

	static IEnumerator IWait(float time, System.Action action)
	{
		yield return new WaitForSeconds(time);
		if (action != null) action();
	}
}

/// <summary>
/// 画面を覆うフェード。シーンをまたいで残る
/// </summary>
public static class CameraFade
{
	/// <summary>
	/// While set, the screen stays covered after a scene load, until the new scene clears it.
	/// </summary>
	public static bool IsFadeLock;

	static SpriteRenderer cover;

	/// <summary>
	/// True from the start of a transition until the screen is uncovered.
	/// </summary>
	public static bool IsActive { get; private set; }

	static SpriteRenderer Cover
	{
		get
		{
			if (cover == null)
			{
				GameObject obj = new GameObject("CameraFade");
				Object.DontDestroyOnLoad(obj);
				cover = obj.AddComponent<SpriteRenderer>();
				cover.enabled = false;
			}
			return cover;
		}
	}

	/// <summary>
	/// Covers the screen over time, loads the scene, and uncovers once the fade lock is clear.
	/// </summary>
	public static Coroutine Trans(float time, string scenename)
	{
		return CoroutineCommon.Start(ITrans(time, scenename));
	}

	/// <summary>
	/// Covers with color, calls midevent while covered, holds wait, then uncovers.
	/// </summary>
	public static Coroutine Trans(float time, float wait, Color color, System.Action midevent)
	{
		return CoroutineCommon.Start(ITrans(time, wait, color, midevent));
	}

	static IEnumerator ITrans(float time, string scenename)
	{
		IsActive = true;
		yield return IFade(time, Color.black, 1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene(scenename);
		yield return null;
		yield return new WaitWhile(() => IsFadeLock);
		yield return IFade(time, Color.black, 0f);
		IsActive = false;
	}

	static IEnumerator ITrans(float time, float wait, Color color, System.Action midevent)
	{
		IsActive = true;
		yield return IFade(time, color, 1f);
		if (midevent != null) midevent();
		yield return new WaitForSeconds(wait);
		yield return IFade(time, color, 0f);
		IsActive = false;
	}

	static IEnumerator IFade(float time, Color color, float alpha)
	{
		Cover.enabled = true;
		float from = 1f - alpha;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			color.a = from + (alpha - from) * t / time;
			Cover.color = color;
			yield return null;
		}
		color.a = alpha;
		Cover.color = color;
		Cover.enabled = alpha > 0;
	}
}
