using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>Runs the example host as a player would: the scene on the command line, taps typed in.</summary>
static class Game
{
	public static string Play(string scene, params string[] taps)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			StandardOutputEncoding = System.Text.Encoding.UTF8,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(scene);
		using Process process = Process.Start(start);
		process.StandardInput.Write(string.Join("\n", taps) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		Assert.Equal(0, process.ExitCode);
		return output;
	}

	/// <summary>Each part appears, after the one before it.</summary>
	public static void InOrder(string output, params string[] parts)
	{
		int at = 0;
		foreach (string part in parts)
		{
			int found = output.IndexOf(part, at, StringComparison.Ordinal);
			Assert.True(found >= 0, "missing, in order: " + part + "\n" + output);
			at = found + part.Length;
		}
	}

	/// <summary>What came back to the first line typed as line, up to the next line typed.</summary>
	public static string Reply(string output, string line)
	{
		int at = output.IndexOf("> " + line + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, "no tap: " + line);
		at += line.Length + 3;
		int end = output.IndexOf("> ", at, StringComparison.Ordinal);
		return output.Substring(at, (end < 0 ? output.Length : end) - at);
	}
}
