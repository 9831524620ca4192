using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 遊んでいるステージのフラグ。アイテムを持っている間は、そのアイテム名のフラグが立つ
/// </summary>
public static class Session
{
	static Dictionary<string, bool> flags = new Dictionary<string, bool>();

	public static bool GetBool(string key)
	{
		bool value;
		return flags.TryGetValue(key, out value) && value;
	}

	public static void SetBool(string key, bool value)
	{
		flags[key] = value;
	}

	/// <summary>
	/// A new stage starts with no flags.
	/// </summary>
	public static void Clear()
	{
		flags.Clear();
	}
}

/// <summary>
/// シーンをまたいで残るフラグ (PlayerPrefs)
/// </summary>
public static class BlackBord
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}

public static class PublicMethod
{
	public static string StringBuild(params object[] values)
	{
		return string.Concat(values);
	}

	/// <summary>
	/// Percent-encodes the UTF-8 bytes; a space becomes %20.
	/// </summary>
	public static string MyEscapeURL(string value)
	{
		return System.Uri.EscapeDataString(value);
	}
}

public static class MyExtention
{
	/// <summary>
	/// The same items in the same order.
	/// </summary>
	public static bool ListEqual<T>(this List<T> a, List<T> b)
	{
		return a.SequenceEqual(b);
	}

	/// <summary>
	/// Joins with no separator: "5", "0", "1" give "501".
	/// </summary>
	public static string Join(this List<string> values)
	{
		return string.Concat(values);
	}
}

public static class SceneMerge
{
	/// <summary>
	/// The number in the active scene's name: Stage03 gives 3, a name with none 0.
	/// </summary>
	public static int GetActiveSceneID()
	{
		int id;
		int.TryParse(new string(SceneManager.GetActiveScene().name.Where(char.IsDigit).ToArray()), out id);
		return id;
	}

	/// <summary>
	/// The stage's text book name: "stage_" gives stage_03 in Stage03.
	/// </summary>
	public static string GetActiveSceneID(string prefix)
	{
		return PublicMethod.StringBuild(prefix, GetActiveSceneID().ToString("00"));
	}
}

/// <summary>
/// The T of the loaded scene, or null.
/// </summary>
public static class Singleton<T> where T : Object
{
	public static T Instance
	{
		get { return Object.FindObjectOfType<T>(); }
	}
}

/// <summary>
/// インスペクタ上の範囲指定。実行時には何もしない
/// </summary>
public class MyRangeAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MyRangeAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}

namespace StageExtension
{
	public delegate void PushedKeyCheck(List<int> values);
	public delegate void PushedKeyCheckToString(string value);
}
