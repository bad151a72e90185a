using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the host's own levels and commands, with fresh saved preferences.
public static class Play
{
	// Boots the game and returns what it printed.
	public static string Start(bool lc = false)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		return Capture(() => Program.Start(lc, 1));
	}

	// Runs the commands and returns what the game printed.
	public static string Do(params string[] commands)
	{
		return Capture(() => Array.ForEach(commands, c => Program.Execute(c)));
	}

	private static string Capture(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(was);
		}
		return output.ToString();
	}

	// A fresh engine with one empty level, for scripts tried on their own.
	public static void Empty()
	{
		Engine.Reset(1);
		Engine.AddLevel("Empty", () => { });
		Engine.AddLevel("Next", () => { });
		Application.LoadLevel(0);
		Engine.Frame();
	}
}
