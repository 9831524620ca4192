// Stand-in for the Audio Toolkit (AudioController, AudioObject, SingletonMonoBehaviour): there is
// no sound device here, so it prints the sound's name and plays no clip. See README.md.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get { return FindObjectOfType<T>(); } }
}

public class AudioObject : MonoBehaviour
{
	public float clipLength;
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	/// <summary>Returns null: no clip played.</summary>
	public static AudioObject Play(string audioID)
	{
		Debug.Log("sound: " + audioID);
		return null;
	}

	public static void StopMusic(float fadeOut)
	{
		Debug.Log("sound: music stopped");
	}

	public static void Stop(string audioID)
	{
		Debug.Log("sound: " + audioID + " stopped");
	}
}
