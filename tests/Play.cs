using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the engine as the host does.
public static class Play
{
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
