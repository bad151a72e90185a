// The scene data of each level, built in code: the objects, prefabs and fields that the game's
// scripts use, as their callers use them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	// Acceleration, brake, steering and top speed of the eight vehicles.
	private static readonly float[,] _Stats =
	{
		{ 2500, 8000, 40, 40 }, { 3000, 9000, 45, 44 }, { 2000, 7000, 35, 36 }, { 1500, 12000, 30, 32 },
		{ 3500, 6000, 50, 48 }, { 3000, 5000, 55, 46 }, { 2000, 10000, 60, 38 }, { 4000, 14000, 70, 52 }
	};
	private static readonly string[] _Names = { "SEDAN", "COUPE", "JEEP", "TANK", "SPEEDBOAT", "HOVERCRAFT", "SCOOTER", "SUPERBIKE" };

	public static void Register(bool lc)
	{
		if(lc)
		{
			Engine.AddLevel("LCMenu", LCMenu);
		}
		else
		{
			Engine.AddLevel("Boot", () => new GameObject("PluginManager").AddComponent<PluginManager>());
			Engine.AddLevel("Menu", Menu);
			Engine.AddLevel("ChooseLevel", ChooseLevel);
		}
		Engine.AddLevel("Cars", () => Race(0));
		if(lc)
			return;
		Engine.AddLevel("Army", () => Race(2));
		Engine.AddLevel("Boats", () => Race(4));
		Engine.AddLevel("Bikes", () => Race(6));
	}

	private static void Menu()
	{
		GameObject root = new GameObject("UI Root");
		MenuController menu = root.AddComponent<MenuController>();
		UI(root, menu, "MainPanel/PlayButton MainPanel/SoundButton MainPanel/MusicButton MainPanel/MoreGamesButton MainPanel/HighScoresButton !LoadingPanel");
		menu._SoundButton.spriteName = "SoundOnButton";
		menu._MusicButton.spriteName = "MusicOnButton";
		GameObject music = new GameObject("Music");
		music.tag = "Music";
		music.AddComponent<AudioSource>().clip = Clip("music");
		music.audio.loop = true;
		music.AddComponent<DontDestroy>();
		menu._MusicPrefab = Engine.Prefab(music);
	}

	private static void ChooseLevel()
	{
		GameObject root = new GameObject("UI Root");
		ChooseLevelController choose = root.AddComponent<ChooseLevelController>();
		Sound(root, "cash");
		UI(root, choose, "ChooseLevelPanel/VehicleNameLabel ChooseLevelPanel/VehicleBonusLabel ChooseLevelPanel/LockSprite ChooseLevelPanel/LoadingSprite " +
			"ChooseLevelPanel/ArrowLeftButton ChooseLevelPanel/ArrowRightButton ChooseLevelPanel/AccelerationBar ChooseLevelPanel/BrakingBar ChooseLevelPanel/HandlingBar " +
			"ChooseLevelPanel/UpgradeSpeedButton ChooseLevelPanel/UpgradeBrakingButton ChooseLevelPanel/UpgradeHandlingButton ChooseLevelPanel/BuyVehicleButton/BuyVehicleLabel " +
			"ChooseLevelPanel/PlayButton ChooseLevelPanel/CashLabel ChooseLevelPanel/BuyCashButton/BuyCashLabel ChooseLevelPanel/FreeCashButton ChooseLevelPanel/BackButton " +
			"!GameTypePanel/OneWayButton/OneWayBestLabel GameTypePanel/TwoWayButton/TwoWayBestLabel GameTypePanel/BackButton " +
			"!QuestionPanel/QuestionTitleLabel QuestionPanel/QuestionButtonYes QuestionPanel/QuestionButtonNo !BuyCashPanel " +
			"!FreeCashPanel/FreeCashAmountLabel FreeCashPanel/WatchAdButton/LoadingAdLabel FreeCashPanel/LikeButton FreeCashPanel/FollowButton " +
			"!BuyingPanel/BuyingLabel BuyingPanel/BuyingDoneButton !LoadingPanel");
		choose._VehicleBonusLabel.text = "BONUS";
		choose._Vehicles = new GameObject[_Names.Length];
		choose._VehicleNames = _Names;
		for(int i = 0; i < _Names.Length; i++)
		{
			GameObject v = new GameObject("Vehicle" + i);
			v.AddComponent<DisableAllRigidBodies>();
			GameObject model = Child(v, "Model", Vector3.zero);
			model.AddComponent<Rigidbody>();
			Vehicle(model, i).enabled = false;
			v.SetActive(false);
			choose._Vehicles[i] = v;
		}
	}

	private static void LCMenu()
	{
		GameObject root = new GameObject("UI Root");
		UI(root, root.AddComponent<LCMenuController>(), "MainPanel/CallUs MainPanel/ViewAd MainPanel/ToggleSound !LoadingPanel");
		MainCamera(null, new Vector3(0, 0, -10));
		foreach(string name in new string[] { "CarA", "CarB" })
		{
			GameObject car = new GameObject(name);
			car.transform.position = new Vector3(name == "CarA" ? -2 : 2, 0, 0);
			car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		}
	}

	// A race with vehicle a as CarA and a + 1 as CarB.
	private static void Race(int a)
	{
		RoadController road = new GameObject("Road").AddComponent<RoadController>();
		Sound(road.gameObject, "coin");
		GameObject root = new GameObject("UI Root");
		root.AddComponent<HUDRoot>();
		UI(root, road, "StartPanel/ControlsLabel StartPanel/ToggleControlsButton StartPanel/CallibrateButton " +
			"!InGamePanel/SpeedLabel InGamePanel/DistanceLabel InGamePanel/ScoreLabel InGamePanel/SlowLabel InGamePanel/BonusPanelTween/BonusLabel InGamePanel/PauseButton " +
			"InGamePanel/TiltControlsPanel/StartAccelerate InGamePanel/TiltControlsPanel/StartBrake InGamePanel/!TouchControlsPanel/StartLeft InGamePanel/TouchControlsPanel/StartRight " +
			"InGamePanel/TouchControlsPanel/StartAccelerate InGamePanel/TouchControlsPanel/StartBrake " +
			"!GameOverPanel/GameOverScoreLabel GameOverPanel/FacebooklButton GameOverPanel/ScoresButton GameOverPanel/StartGame GameOverPanel/MenuButton " +
			"!PausePanel/SoundButton PausePanel/MusicButton PausePanel/PauseButton PausePanel/MenuButton !LoadingPanel TweenAlpha");
		road._ControlsLabel.text = "CONTROLS\n\nTILT";
		road._SlowLabel.text = "TOO SLOW";
		road._SoundButtons = new UISprite[] { Widget<UISprite>(root, "SoundButton") };
		road._MusicButtons = new UISprite[] { Widget<UISprite>(root, "MusicButton") };
		road._LanePositions = new float[] { -7.5f, -4.5f, -1.5f, 1.5f, 4.5f, 7.5f };
		road._RoadPoolCount = 4;
		road._ActiveRoadsParent = new GameObject("ActiveRoads");
		road._InActiveRoadsParent = new GameObject("InActiveRoads");
		road._ActiveAIsParent = new GameObject("ActiveAIs");
		road._InActiveAIsParent = new GameObject("InActiveAIs");
		road._RoadPrefabs = new GameObject[] { Piece("Road0", 0, 3), Piece("Road1", -3, 6) };
		road._AIPrefabs = new GameObject[] { Traffic("Truck", 8), Traffic("Van", 12) };
		road._HudTextPrefab = Engine.Prefab(new GameObject("HUDText"));
		road._HudTextPrefab.AddComponent<HUDText>();
		road._ExplosionPrefab = Effect("Explosion");
		road._LandMineExplosionPrefab = Effect("LandmineExplosion");
		road._CarAPrefab = Car("CarA", a);
		road._CarBPrefab = Car("CarB", a + 1);
	}

	// A road piece whose props are a coin and a landmine at the given x.
	private static GameObject Piece(string name, float coinX, float mineX)
	{
		GameObject piece = new GameObject(name);
		PropController props = piece.AddComponent<PropController>();
		props._RandomChance = 0.5f;
		props._Props = new List<GameObject> { Pickup(piece, "Coin", PickupType.Coin, coinX), Pickup(piece, "Landmine", PickupType.Landmine, mineX) };
		return Engine.Prefab(piece);
	}

	private static GameObject Pickup(GameObject piece, string name, PickupType type, float x)
	{
		GameObject g = Child(piece, name, new Vector3(x, 0.5f, 0));
		g.AddComponent<PickupController>()._PickupType = type;
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<Renderer>();
		return g;
	}

	private static GameObject Traffic(string name, float speed)
	{
		GameObject g = new GameObject(name);
		g.tag = "AI";
		g.AddComponent<AIController>()._Speed = speed;
		g.AddComponent<OnBecameVisibleHelper>();
		g.AddComponent<Renderer>();
		g.AddComponent<BoxCollider>().size = new Vector3(1.4f, 1.5f, 4);
		return Engine.Prefab(g);
	}

	private static GameObject Effect(string name)
	{
		GameObject g = new GameObject(name);
		g.tag = "Effect";
		g.AddComponent<AudioSource>().clip = Clip(name);
		return Engine.Prefab(g);
	}

	private static GameObject Car(string name, int index)
	{
		GameObject car = new GameObject(name);
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 500;
		body.useGravity = false;
		car.AddComponent<BoxCollider>().size = new Vector3(1.4f, 1.5f, 4);
		VehicleController v = Vehicle(car, index);
		v._MainBody = Child(car, "MainBody", Vector3.zero).transform;
		v._Body = Child(v._MainBody.gameObject, "Body", Vector3.zero).transform;
		v._Wheels = new Transform[4];
		for(int i = 0; i < 4; i++)
			v._Wheels[i] = Child(v._Body.gameObject, "Wheel" + i, new Vector3(i % 2 == 0 ? -0.7f : 0.7f, -0.5f, i < 2 ? 1.3f : -1.3f)).transform;
		v._Shadow = Child(car, "Shadow", Vector3.zero);
		SoundController sound = car.AddComponent<SoundController>();
		sound.engineThrottle = Clip("engineThrottle");
		sound.engineNoThrottle = Clip("engineNoThrottle");
		sound.crashHiSpeed = Clip("crashHiSpeed");
		sound.shiftTrigger = Clip("shiftTrigger");
		sound.explosionNoise = Clip("explosionNoise");
		MainCamera(car, new Vector3(0, 3, -6)).farClipPlane = 200;
		return Engine.Prefab(car);
	}

	private static VehicleController Vehicle(GameObject g, int index)
	{
		VehicleController v = g.AddComponent<VehicleController>();
		v._VehicleIndex = index;
		v._AccelerationMod = _Stats[index, 0];
		v._BrakeMod = _Stats[index, 1];
		v._SteerMod = _Stats[index, 2];
		v._MaxSpeed = _Stats[index, 3];
		return v;
	}

	private static Camera MainCamera(GameObject parent, Vector3 at)
	{
		GameObject g = new GameObject("Main Camera");
		g.transform.parent = parent ? parent.transform : null;
		g.transform.localPosition = at;
		g.tag = "MainCamera";
		return g.AddComponent<Camera>();
	}

	private static void Sound(GameObject g, string clip)
	{
		AudioSource a = g.AddComponent<AudioSource>();
		a.clip = Clip(clip);
		a.playOnAwake = false;
	}

	private static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	private static GameObject Child(GameObject parent, string name, Vector3 at)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = at;
		return g;
	}

	// Builds the UI paths ("!" marks an object that starts inactive), then fills the script's
	// fields from the objects named after them.
	private static void UI(GameObject root, MonoBehaviour script, string paths)
	{
		foreach(string path in paths.Split(' '))
		{
			GameObject g = root;
			foreach(string part in path.Split('/'))
			{
				string name = part.TrimStart('!');
				Transform t = g.transform.Find(name);
				if(t == null)
				{
					t = Child(g, name, Vector3.zero).transform;
					t.gameObject.SetActive(name == part);
				}
				g = t.gameObject;
			}
		}
		foreach(FieldInfo f in script.GetType().GetFields())
		{
			GameObject g = Find(root, f.Name.Substring(1));
			if(g && f.FieldType == typeof(GameObject))
				f.SetValue(script, g);
			else if(g && f.FieldType.IsSubclassOf(typeof(Component)))
				f.SetValue(script, g.AddComponent(f.FieldType));
		}
	}

	private static T Widget<T>(GameObject root, string name) where T : Component
	{
		return Find(root, name).AddComponent<T>();
	}

	// The object of that name at or below g: a shown one, else the first hidden one.
	public static GameObject Find(GameObject g, string name)
	{
		if(g.name == name)
			return g;
		GameObject first = null;
		foreach(Transform child in g.transform)
		{
			GameObject found = Find(child.gameObject, name);
			if(found && found.activeInHierarchy)
				return found;
			if(!first)
				first = found;
		}
		return first;
	}
}
