// Stand-in for the Unity engine's object model (UnityEngine): not Unity, a plain replacement with
// only the members this project calls, so the game's scripts run in a console. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool adead = a is null || a.destroyed, bdead = b is null || b.destroyed;
			return adead || bdead ? adead && bdead : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void DontDestroyOnLoad(Object target) { Runtime.Keep(target); }
		/// <summary>Searches inactive objects too.</summary>
		public static T FindObjectOfType<T>() where T : Object { return Runtime.Find<T>().Find(o => true); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Runtime.Find<T>().ToArray(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Runtime.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Runtime.Print(name, value ? "shown" : "hidden");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Runtime.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found) return found;
			return default(T);
		}

		/// <summary>Calls the method of that name, whatever its access, on every script here.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
				Runtime.Call(component, methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		/// <summary>
		/// Each transform keeps its own position, so moving a parent leaves its children where they
		/// were, unlike Unity, where position is in world space and children move with their
		/// parent.
		/// </summary>
		Vector3 pos;
		Quaternion rotation;

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return pos; }
			set { pos = value; Runtime.Settle(this, "position", "moved to " + pos); }
		}

		public Quaternion localRotation
		{
			get { return rotation; }
			set { rotation = value; Runtime.Print(name, "turned to " + value.eulerAngles); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>
		/// Only direct children with exactly that name match, unlike Unity, whose Transform.Find
		/// also takes a path such as "a/b" to reach deeper children.
		/// </summary>
		public Transform Find(string childName) { return children.Find(c => c.name == childName); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Runtime.Run(this, routine); }
	}

	public class Renderer : Component
	{
		bool isenabled = true;

		public bool enabled
		{
			get { return isenabled; }
			set
			{
				if (isenabled == value) return;
				isenabled = value;
				Runtime.Print(name, value ? "drawn" : "not drawn");
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		Color tint = Color.white;
		Sprite image;

		public Color color
		{
			get { return tint; }
			set { tint = value; Runtime.Settle(this, "color", "colour " + tint); }
		}

		public Sprite sprite
		{
			get { return image; }
			set
			{
				string old = image == null ? null : image.name;
				image = value;
				if (old != (value == null ? null : value.name)) Runtime.Print(name, "sprite " + (value == null ? "none" : value.name));
			}
		}

		/// <summary>From the position, the scale and the sprite's size.</summary>
		public override Bounds bounds
		{
			// Only this object's localScale is used and rotation is ignored, unlike Unity, whose
			// bounds are world-space and include parent scale and rotation.
			get { return new Bounds(transform.position, image == null ? Vector3.zero : Vector3.Scale(image.size, transform.localScale)); }
		}
	}

	public class Sprite : Object
	{
		/// <summary>The size in world units.</summary>
		public Vector3 size = Vector3.one;

		public Sprite(string name) { this.name = name; }
	}

	/// <summary>A box collider, <c>size</c> in world units.</summary>
	public class Collider2D : Behaviour
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale)); } }
	}

	public class TextMesh : Component
	{
		string value = string.Empty;

		public string text
		{
			get { return value; }
			set
			{
				if (this.value == value) return;
				this.value = value;
				Runtime.Print(name, "text \"" + value + "\"");
			}
		}
	}

	/// <summary>A clip that runs for its length and then sends <c>functionName</c> (when set) to its
	/// animator's GameObject, as an animation event does.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public string functionName;
	}

	public class Animator : Behaviour
	{
		public readonly List<AnimationClip> clips = new List<AnimationClip>();

		public void Play(string stateName) { Runtime.PlayClip(this, clips.Find(c => c.name == stateName), stateName); }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;

		public bool Play() { Runtime.PlayClip(this, clip, clip == null ? "" : clip.name); return clip != null; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Loads <c>Resources/path.*</c> beside the program; only text assets here.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] files = System.IO.Directory.GetFiles(folder, path + ".*");
			if (files.Length == 0) return null;
			return new TextAsset { name = path, text = System.IO.File.ReadAllText(files[0]) } as T;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }

	public static class Application
	{
		public static void OpenURL(string url) { Runtime.Print("url", url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for one run and nothing is saved, unlike Unity, which keeps
		/// PlayerPrefs between runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Runtime.FrameTime; } }
		public static float time { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>The load happens at the start of the next frame.</summary>
		public static void LoadScene(string sceneName) { Runtime.Load(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Runtime.SceneName }; }
	}
}
