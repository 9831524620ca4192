// Stand-in for the Unity engine's player loop (UnityEngine): not Unity. It builds scenes through
// the builders a host registers, calls the scripts' messages, runs coroutines and clips in
// simulated frames, and prints one line for each change a player could see. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal readonly Component owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int startframe;
		Coroutine waiting;

		internal Coroutine(Component owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool IsDone { get { return stack.Count == 0; } }

		internal void Step()
		{
			while (stack.Count > 0)
			{
				// Here a coroutine stops only when its owner compares equal to null, so routines
				// keep stepping while the owner's GameObject is inactive; Unity also stops a
				// MonoBehaviour's coroutines when its GameObject is deactivated.
				if (owner == null) { stack.Clear(); return; }
				if (waiting != null && !waiting.IsDone) return;
				waiting = null;
				IEnumerator top = stack.Peek();
				bool more = top.MoveNext();
				if (stack.Count == 0) return; // stopped by what it ran
				if (!more) { stack.Pop(); continue; }
				if (top.Current is Coroutine other) waiting = other;
				else if (top.Current is IEnumerator nested) stack.Push(nested);
				else return;
			}
		}
	}

	/// <summary>Yielded, it is asked each frame, first at once, whether to keep waiting.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSeconds : CustomYieldInstruction
	{
		readonly float end;
		public WaitForSeconds(float seconds) { end = Time.time + seconds; }
		public override bool keepWaiting { get { return Time.time < end; } }
	}

	public class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	/// <summary>The host's side of the engine: scenes, frames and the printed screen.</summary>
	public static class Runtime
	{
		/// <summary>
		/// Each simulated frame moves Time.time forward by exactly this amount, so a 1-second wait
		/// always takes 20 frames; in Unity the time per frame varies with the real frame rate.
		/// </summary>
		public const float FrameTime = 0.05f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<Object> kept = new HashSet<Object>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		static readonly Dictionary<Behaviour, Coroutine> playing = new Dictionary<Behaviour, Coroutine>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Object, string), string> moving = new Dictionary<(Object, string), string>();
		static readonly Dictionary<(Object, string), string> lastframe = new Dictionary<(Object, string), string>();
		static readonly Dictionary<(Object, string), string> settled = new Dictionary<(Object, string), string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string loading;
		static bool building;
		static int frame;
		static float lastprint;

		internal static string SceneName { get; private set; } = string.Empty;

		/// <summary>What builds the scene of that name, as a scene file would.</summary>
		public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

		internal static void Load(string sceneName) { loading = sceneName; }
		internal static void Add(GameObject obj) { objects.Add(obj); }
		internal static void Keep(Object target) { kept.Add(target is Component c ? c.gameObject : target); }

		internal static List<T> Find<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject obj in objects)
			{
				if (obj is T o) found.Add(o);
				foreach (Component c in obj.components)
					if (c is T t) found.Add(t);
			}
			return found;
		}

		internal static void Added(Component component)
		{
			if (!building && component is MonoBehaviour && component.gameObject.activeInHierarchy && awoken.Add(component))
				Call(component, "Awake");
		}

		internal static Coroutine Run(Component owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine) { startframe = frame };
			routines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void PlayClip(Behaviour player, AnimationClip clip, string state)
		{
			Print(player.name, "plays " + state);
			if (playing.TryGetValue(player, out Coroutine old) && old != null) old.stack.Clear();
			playing[player] = clip == null ? null : Run(player, IClip(player, clip));
		}

		static IEnumerator IClip(Behaviour player, AnimationClip clip)
		{
			yield return new WaitForSeconds(clip.length);
			if (!string.IsNullOrEmpty(clip.functionName)) player.gameObject.SendMessage(clip.functionName);
		}

		/// <summary>Calls a method by name, whatever its access, as Unity calls messages.</summary>
		internal static object Call(Component target, string methodName, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, a => a.GetType()), null);
				methods[(type, methodName)] = method;
			}
			return method == null ? null : method.Invoke(target, args);
		}

		/// <summary>The app leaves the screen (true) or comes back (false): OnApplicationPause on
		/// every active script.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour script in Find<MonoBehaviour>())
				if (script.gameObject.activeInHierarchy) Call(script, "OnApplicationPause", paused);
		}

		internal static void Print(string who, string what) { Write(who + ": " + what); }

		internal static void Write(string line)
		{
			if (building) return;
			Console.WriteLine(line);
			lastprint = Time.time;
		}

		/// <summary>For values that change frame by frame: printed once they are the same at the end
		/// of two frames in a row.</summary>
		internal static void Settle(Object target, string property, string text)
		{
			if (!building) moving[(target, property)] = text;
		}

		/// <summary>One frame: a pending scene load, Awake/Start, Update, coroutines, settled values.</summary>
		public static void Frame()
		{
			if (loading != null) LoadNow();
			List<MonoBehaviour> scripts = Find<MonoBehaviour>();
			foreach (MonoBehaviour script in scripts)
			{
				if (script == null || !script.gameObject.activeInHierarchy) continue;
				if (awoken.Add(script)) Call(script, "Awake");
				if (script.enabled && started.Add(script) && Call(script, "Start") is IEnumerator routine) script.StartCoroutine(routine);
			}
			foreach (MonoBehaviour script in scripts)
				if (script != null && script.enabled && script.gameObject.activeInHierarchy && started.Contains(script)) Call(script, "Update");
			foreach (Coroutine routine in routines.ToArray())
				if (routine.startframe != frame) routine.Step();
			routines.RemoveAll(r => r.IsDone);
			foreach (var entry in moving.ToList())
			{
				if (!lastframe.TryGetValue(entry.Key, out string last) || last != entry.Value)
				{
					lastframe[entry.Key] = entry.Value;
					continue;
				}
				moving.Remove(entry.Key);
				if (settled.TryGetValue(entry.Key, out string old) && old == entry.Value) continue;
				settled[entry.Key] = entry.Value;
				Print(entry.Key.Item1.name, entry.Value);
			}
			Time.time += FrameTime;
			frame++;
		}

		/// <summary>Runs frames until nothing has been printed for <paramref name="quiet"/> seconds.</summary>
		public static void RunUntilQuiet(float quiet = 2.5f, float most = 120f)
		{
			float start = Time.time;
			lastprint = Time.time;
			while (Time.time - lastprint < quiet && Time.time - start < most) Frame();
		}

		static void LoadNow()
		{
			string sceneName = loading;
			loading = null;
			foreach (GameObject obj in objects.Where(o => !kept.Contains(o)).ToList())
			{
				foreach (Component c in obj.components.ToList())
				{
					if (c is MonoBehaviour && awoken.Contains(c)) Call(c, "OnDestroy");
					c.destroyed = true;
				}
				obj.destroyed = true;
				objects.Remove(obj);
			}
			SceneName = sceneName;
			Print("scene", sceneName + " loaded");
			if (builders.TryGetValue(sceneName, out Action build))
			{
				building = true;
				try { build(); } finally { building = false; }
			}
			foreach (MonoBehaviour script in Find<MonoBehaviour>())
				if (script.gameObject.activeInHierarchy && awoken.Add(script)) Call(script, "Awake");
		}
	}
}
