// The start: a console host that does the engine's part. It registers the levels, loads level 0
// and runs frames on typed commands: click NAME, tap [X Y], tilt X, run N, show, quit.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 && args[0] == "lc", Environment.TickCount);
		string line;
		while((line = Console.ReadLine()) != null)
		{
			if(Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			try
			{
				if(!Execute(line))
					break;
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
			}
		}
	}

	// Boots the main game, or the LC variant, up to its first screen.
	public static void Start(bool lc, int seed)
	{
		Engine.Reset(seed);
		Levels.Register(lc);
		Application.LoadLevel(0);
		for(int i = 0; i < 3; i++)
			Engine.Frame();
	}

	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return true;
		switch(words[0])
		{
		case "click":
			Click(words[1]);
			break;
		case "tap":
			Engine.Tap(words.Length > 2 ? new Vector3(Number(words[1]), Number(words[2]), 0) : new Vector3(Screen.width / 2, Screen.height / 2, 0));
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), 0, 0);
			break;
		case "run":
			for(int i = int.Parse(words[1]); i > 0; i--)
				Engine.Frame();
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("commands: click NAME, tap [X Y], tilt X, run N, show, quit");
			break;
		}
		return true;
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Calls the public method of an active script, as a UI button does; a hidden or disabled button refuses.
	private static void Click(string name)
	{
		GameObject ui = GameObject.Find("UI Root");
		GameObject button = ui ? Levels.Find(ui, name) : null;
		if(button && !button.activeInHierarchy)
		{
			Console.WriteLine(name + " is hidden");
			return;
		}
		if(button && button.GetComponent<UIButton>() && !button.GetComponent<UIButton>().isEnabled)
		{
			Console.WriteLine(name + " is disabled");
			return;
		}
		foreach(MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			MethodInfo m = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			if(!script.enabled || m == null)
				continue;
			try
			{
				m.Invoke(script, null);
			}
			catch(TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Console.WriteLine("nothing answers " + name);
	}

	private static void Show()
	{
		GameObject music = GameObject.FindGameObjectWithTag("Music");
		Console.WriteLine("level " + Engine.Level + " " + Engine.LevelName + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ", money " + PlayerPrefs.GetInt("money")
			+ ", volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture) + (music ? ", music " + music.audio.volume.ToString(CultureInfo.InvariantCulture) : ""));
		GameObject ui = GameObject.Find("UI Root");
		if(ui)
			Show(ui.transform, "UI Root");
	}

	private static void Show(Transform t, string path)
	{
		string line = path;
		UILabel label = t.GetComponent<UILabel>();
		if(label)
			line += " \"" + label.text.Replace("\n", "\\n") + "\"" + (label.enabled ? "" : " hidden");
		if(t.GetComponent<UISprite>())
			line += " sprite " + t.GetComponent<UISprite>().spriteName;
		if(t.GetComponent<UIButton>())
			line += t.GetComponent<UIButton>().isEnabled ? " enabled" : " disabled";
		if(t.GetComponent<UISlider>())
			line += " " + t.GetComponent<UISlider>().value.ToString("F2", CultureInfo.InvariantCulture);
		if(t.GetComponent<HUDText>())
			line += " [" + string.Join(", ", t.GetComponent<HUDText>()._Entries) + "]";
		Console.WriteLine(line);
		foreach(Transform child in t)
		{
			if(child.gameObject.activeSelf)
				Show(child, path + "/" + child.name);
		}
	}
}
