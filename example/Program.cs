// The example host: it does Unity's part for this project in a console, and no more. It registers
// the scene builders, starts the scene named on the command line (Home by default), then reads
// typed taps: a public handler's name and its arguments, found on the stage manager first and
// then on the scene's other components. See README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Scenes.Register();
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Home");
		Runtime.RunUntilQuiet();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Taps joined by ';' land in the same frame.
			foreach (string tap in line.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				// As in Unity, an exception in a handler is logged and the game goes on.
				try { Tap(tap.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
			}
			// Until only the player can move the game on.
			Runtime.RunUntilQuiet();
		}
	}

	static void Tap(string[] words)
	{
		if (words[0] == "scene")
		{
			SceneManager.LoadScene(words[1]);
			return;
		}
		if (words[0] == "pointer")
		{
			InputEventTrigger.BgTapPoint = new Vector3(Number(words[1]), Number(words[2]), 0);
			return;
		}
		if (words[0] == "pause" || words[0] == "resume")
		{
			Runtime.Pause(words[0] == "pause");
			return;
		}
		string[] args = words.Skip(1).ToArray();
		BaseGameManager manager = UnityEngine.Object.FindObjectOfType<BaseGameManager>();
		foreach (Component target in UnityEngine.Object.FindObjectsOfType<Component>().OrderBy(c => c is BaseGameManager ? 0 : 1))
		{
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == args.Length);
			if (method == null) continue;
			if (Refused(target, manager))
			{
				Console.WriteLine("refused: " + words[0]);
				return;
			}
			method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			return;
		}
		Console.WriteLine("no such tap: " + words[0]);
	}

	/// <summary>A hidden thing can't be tapped; the text window is never locked; the tool bar
	/// has its own lock; everything else is refused while the stage locks input.</summary>
	static bool Refused(Component target, BaseGameManager manager)
	{
		if (!target.gameObject.activeInHierarchy) return true;
		if (manager == null || target is TextWindow) return false;
		if (target is UIButtonObj) return manager.GetToolBar.IsLock(ToolBarType.Bottom);
		if (target is ItemManager) return manager.GetToolBar.IsLock(ToolBarType.Top);
		return manager.IsEventLock;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
