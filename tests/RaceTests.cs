/*
 * Races the driving levels through the same command script and checks VehicleController.Instance,
 * RoadController.Instance, the car's Rigidbody, the pooled traffic and pickups, and the values
 * saved in PlayerPrefs and P31Prefs. Race gets a test into a running race. Crash and Ahead then
 * run frames and move the car sideways into traffic or a pickup, with Until capping each wait at
 * 1000 frames so a stuck scene ends in a failing assert instead of hanging. References kept across
 * frames show pooled objects keeping their identity and destroyed ones comparing false.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Read fresh on every use because a restart replaces the car.
	/// </summary>
	private static Transform Car
	{
		get { return VehicleController.Instance.transform; }
	}

	// From the menu, with that much saved cash, into a race with the first car, tapped to start and accelerating.
	private static void Race(string gameType = "OneWayButton", int money = 0)
	{
		Play.Start();
		PlayerPrefs.SetInt("money", money);
		Play.Do("click PlayButton", "run 2", "click PlayButton", "click " + gameType, "run 2", "tap", "click StartAccelerate");
	}

	// Puts the car in the lane of the nearest traffic ahead and runs until the run ends.
	private static AIController Crash()
	{
		Play.Do("run 200");
		// Only traffic more than 10 ahead is picked, so there is room to line up, and First throws
		// if there is none.
		AIController ai = Object.FindObjectsOfType<AIController>().Where(a => a.transform.position.z > Car.position.z + 10).OrderBy(a => a.transform.position.z).First();
		// Only the lane changes, so the car meets the traffic from behind.
		Car.position = new Vector3(ai.transform.position.x, 0, Car.position.z);
		Until(() => RoadController.Instance._IsGameOver);
		return ai;
	}

	// Runs frames until the condition holds, for at most 1000 frames.
	private static void Until(System.Func<bool> done)
	{
		// The condition is checked before each frame, so one that already holds runs none, and
		// reaching 1000 frames doesn't fail by itself.
		for(int i = 0; i < 1000 && !done(); i++)
			Play.Do("run 1");
	}

	[Fact]
	public void TapStartsTimeAndTheCarSpeedsUpToItsCap()
	{
		Play.Start();
		string shown = Play.Do("click PlayButton", "run 2", "click PlayButton", "click OneWayButton", "run 10", "show");
		// Time stays at 0 until the tap, so 10 frames leave the car at z 0.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Car.position.z);
		Assert.Contains("UI Root/StartPanel", shown);
		shown = Play.Do("tap", "run 20", "show");
		Assert.Equal(1, Time.timeScale);
		// 54 KM/H is 15 m/s times 3.6; after 400 frames of throttle, about 40 m/s reads 144 KM/H.
		Assert.Contains("SpeedLabel \"54 KM/H\"", shown);
		Assert.Contains("SlowLabel \"TOO SLOW\"", shown);
		Assert.DoesNotContain("SlowLabel \"TOO SLOW\" hidden", shown);
		Assert.Contains("ScoreLabel \"0\"", shown);
		shown = Play.Do("click StartAccelerate", "run 400", "show");
		Rigidbody body = Car.rigidbody;
		Assert.InRange(body.velocity.z, 39.9f, 40.2f);
		Assert.Contains("SpeedLabel \"144 KM/H\"", shown);
		Assert.Contains("SlowLabel \"TOO SLOW\" hidden", shown);
		Assert.Contains("DistanceLabel \"" + RoadController.Instance._DistanceValue.ToString("F2") + " KM\"", shown);
		Assert.InRange(RoadController.Instance._DistanceValue, 0.2f, 0.4f);
		Assert.Contains("ScoreLabel \"" + Mathf.Round(RoadController.Instance._ScoreValue) + "\"", shown);
		Assert.True(RoadController.Instance._ScoreValue > 100);
		Assert.Equal(6, VehicleController.Instance._Gear);
		AudioSource throttle = Car.GetComponentsInChildren<AudioSource>()[0];
		Assert.Equal(VehicleController.Instance._SpeedPercentage, throttle.pitch, 3);
		Assert.True(throttle.isPlaying);
		RoadController.Instance._IsKMPH = false;
		shown = Play.Do("run 1", "show");
		// Miles per hour is velocity times 2.237, e.g. 40 m/s shows 89 M/H.
		Assert.Contains("SpeedLabel \"" + Mathf.RoundToInt(body.velocity.z * 2.237f) + " M/H\"", shown);
	}

	[Theory]
	[InlineData(20, 3)]
	[InlineData(26, 4)]
	[InlineData(32, 5)]
	[InlineData(38, 6)]
	public void GearsFollowTheSpeedBands(float speed, int gear)
	{
		Race();
		Play.Do("click StopAccelerate", "run 1");
		Assert.Equal(2, VehicleController.Instance._Gear);
		// Samples 6 m/s apart land one gear higher each, from 3 at 20 to 6 at 38.
		Car.rigidbody.velocity = new Vector3(0, 0, speed);
		Play.Do("run 1");
		Assert.Equal(gear, VehicleController.Instance._Gear);
		AudioSource shift = Car.GetComponentsInChildren<AudioSource>().Single(a => a.clip.name == "shiftTrigger");
		Assert.True(shift.isPlaying && shift.volume > 0);
	}

	[Fact]
	public void RoadIsRecycledAheadAndTrafficIsPlacedAndHandedBack()
	{
		Race();
		Play.Do("run 150");
		RoadController road = RoadController.Instance;
		AIController first = Object.FindObjectsOfType<AIController>().First();
		float z = first.transform.position.z;
		Play.Do("run 20");
		Assert.True(first.transform.position.z > z);
		// Stops once the car is retired, or gives up 20 past it.
		Until(() => !first.gameObject.activeSelf || Car.position.z > first.transform.position.z + 20);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(Car.position.z > first.transform.position.z + 6);
		Assert.Equal(road._InActiveAIsParent.transform, first.transform.parent);
		Play.Do("run 600");
		// The active road is always 6 pieces, none more than 90 behind, and the farthest sits at
		// _RoadIndex times 30, e.g. index 20 at 600.
		Assert.True(road._RoadIndex > 15);
		Assert.Equal(6, road._ActiveRoadsParent.transform.Cast<Transform>().Count());
		Assert.All(road._ActiveRoadsParent.transform.Cast<Transform>(), t => Assert.True(t.position.z > Car.position.z - 90));
		Assert.Equal(road._RoadIndex * 30, road._ActiveRoadsParent.transform.Cast<Transform>().Max(t => t.position.z));
		Assert.All(Object.FindObjectsOfType<AIController>(), a => Assert.Contains(a.transform.position.x, road._LanePositions));
		// Retired traffic moves between parents instead of being destroyed, so the pool stays at
		// 6.
		Assert.Equal(6, road._ActiveAIsParent.transform.Cast<Transform>().Count() + road._InActiveAIsParent.transform.Cast<Transform>().Count());
	}

	[Fact]
	public void TiltAndTouchSteerBrakesSlowAndControlsAreSaved()
	{
		Play.Start();
		string shown = Play.Do("click PlayButton", "run 2", "click PlayButton", "click OneWayButton", "run 2", "click ToggleControlsButton", "tap", "click StartAccelerate", "run 40", "show");
		Assert.Equal("CONTROLS\n\nTOUCH", RoadController.Instance._ControlsLabel.text);
		Assert.Contains("TouchControlsPanel/StartLeft", shown);
		// Touch is picked before the tap, saved as tilt false, and kept into a new race after
		// going back to the menu.
		Assert.False(P31Prefs.getBool("tilt"));
		float x = Car.position.x;
		Play.Do("click StartLeft", "run 30", "click StopLeft");
		Assert.True(Car.position.x < x - 1);
		float speed = Car.rigidbody.velocity.z;
		Play.Do("click StartBrake", "run 20");
		Assert.True(Car.rigidbody.velocity.z < speed - 5);
		Play.Do("click PauseButton", "click MenuButton", "run 3", "click PlayButton", "run 2", "click PlayButton", "click OneWayButton", "run 2");
		Assert.Contains("ControlsLabel \"CONTROLS\\n\\nTOUCH\"", Play.Do("show"));
		Assert.False(RoadController.Instance._TiltControls);
		Play.Do("click ToggleControlsButton", "tilt 0.3", "click CallibrateButton", "tap", "click StartAccelerate", "run 20");
		Assert.Equal(0, Car.position.x, 3);
		Play.Do("tilt 0.31", "run 20", "tilt 0.3");
		// Calibrating at 0.3 holds x at 0, and 0.31 steers 0.5 to 2 right, so steering follows
		// tilt measured from the calibrated value.
		Assert.InRange(Car.position.x, 0.5f, 2);
	}

	[Fact]
	public void TwoWayTurnsOncomingTrafficAndPaysABonusOnTheLeft()
	{
		Race("TwoWayButton");
		Play.Do("run 400");
		// Lanes 0 to 2 face 180 degrees, oncoming, and the rest face 0.
		Assert.All(Object.FindObjectsOfType<AIController>(), a => Assert.Equal(a._LaneIndex < 3 ? 180 : 0, a.transform.rotation.eulerAngles.y));
		Assert.Contains(Object.FindObjectsOfType<AIController>(), a => a._LaneIndex < 3);
		RoadController road = RoadController.Instance;
		float score = road._ScoreValue;
		Play.Do("run 50");
		float plain = road._ScoreValue - score;
		// At x -3 the bonus is 5, so the next 50 frames score the baseline plus about 5; back at x
		// 0 the bonus is 0 within one frame.
		Car.position = new Vector3(-3, 0, Car.position.z);
		Play.Do("run 50");
		Assert.InRange(road._BonusValue, 4.9f, 5.1f);
		Assert.Equal("5", road._BonusLabel.text);
		Assert.True(road._BonusPanelTween.tweenFactor > 0.9f);
		Assert.InRange(road._ScoreValue - score - 2 * plain, 4.8f, 5.2f);
		Car.position = new Vector3(0, 0, Car.position.z);
		Play.Do("run 1");
		Assert.Equal(0, road._BonusValue);
	}

	// The nearest active pickup of that type at least 20 ahead of the car, running on until one is there.
	private static PickupController Ahead(PickupType type)
	{
		// Rerun after each frame, it takes only pickups 20 ahead so there is time to steer, and
		// may still give null if none appears in 1000 frames.
		System.Func<PickupController> find = () => Object.FindObjectsOfType<PickupController>().Where(c => c._PickupType == type && c.transform.position.z > Car.position.z + 20).OrderBy(c => c.transform.position.z).FirstOrDefault();
		Until(() => find() != null);
		return find();
	}

	[Fact]
	public void CoinsPayAndHideAndALandmineEndsTheRun()
	{
		Race();
		PickupController coin = Ahead(PickupType.Coin);
		Car.position = new Vector3(coin.transform.position.x, 0, Car.position.z);
		float money = RoadController.Instance._MoneyCollectedValue;
		Until(() => Car.position.z > coin.transform.position.z + 3);
		Assert.False(coin.gameObject.activeSelf);
		// A coin pays 25, starting from 0, and is deactivated.
		Assert.Equal(money + 25, RoadController.Instance._MoneyCollectedValue);
		string shown = Play.Do("show");
		Assert.Equal(0, money);
		Assert.Single(Regex.Matches(shown, @"HUDText\(Clone\) \[10\]"));
		Assert.Equal(4, Regex.Matches(shown, @"HUDText\(Clone\) \[\]").Count);
		// With 2 lives the first landmine costs a life but not the run. With one left the next one
		// ends it, hiding the mine while its object stays active.
		VehicleController.Instance._Lives = 2;
		PickupController mine = Ahead(PickupType.Landmine);
		Car.position = new Vector3(mine.transform.position.x, 0, Car.position.z);
		Until(() => VehicleController.Instance._Lives == 1);
		Assert.False(VehicleController.Instance._IsCollided);
		Assert.All(Car.GetComponentsInChildren<AudioSource>().Where(a => a.loop), a => Assert.True(a.isPlaying));
		mine = Ahead(PickupType.Landmine);
		Car.position = new Vector3(mine.transform.position.x, 0, Car.position.z);
		Until(() => VehicleController.Instance._IsCollided);
		Assert.False(mine.renderer.enabled);
		Assert.True(mine.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("LandmineExplosion(Clone)"));
		Assert.Contains("UI Root/GameOverPanel", Play.Do("run 260", "show"));
	}

	[Fact]
	public void CrashingIntoTrafficEndsTheRunAndSavesBestAndMoney()
	{
		Race("OneWayButton", 100);
		AIController ai = Crash();
		RoadController road = RoadController.Instance;
		Assert.True(VehicleController.Instance._IsCollided);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// A crash slows time to 0.1 and then stops it, and the traffic car stays where it was.
		Assert.Equal(0.1f, Time.timeScale);
		float z = ai.transform.position.z;
		string shown = Play.Do("run 260", "show");
		Assert.Equal(z, ai.transform.position.z);
		Assert.Equal(0, Time.timeScale);
		// The summary rounds score and distance pay separately (10 per km), while the saved money
		// rounds their sum: 25 collected plus 0.84 km gives 100 + round(25 + 8.4) = 133.
		Assert.Contains("GameOverScoreLabel \"" + Mathf.RoundToInt(road._ScoreValue) + "\\n\\n" + road._DistanceValue.ToString("F2") + " KM = $" + Mathf.RoundToInt(road._DistanceValue * 10) + "\\n\\n$" + road._MoneyCollectedValue + "\"", shown);
		Assert.DoesNotContain("FacebooklButton", shown);
		Assert.DoesNotContain("ScoresButton", shown);
		// best00 is the one-way best of vehicle 0.
		Assert.Equal(road._ScoreValue, PlayerPrefs.GetFloat("best00"));
		Assert.Equal(100 + Mathf.RoundToInt(road._MoneyCollectedValue + road._DistanceValue * 10), PlayerPrefs.GetInt("money"));
		Assert.True(PlayerPrefs.GetInt("money") > 100);
	}

	[Fact]
	public void PauseStopsTimeAndSoundsAndTogglesWork()
	{
		Race();
		Play.Do("run 50");
		AudioSource[] engine = Car.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).ToArray();
		Assert.True(engine.Length >= 2);
		AudioSource music = GameObject.FindGameObjectWithTag("Music").audio;
		float z = Car.position.z;
		// Pausing stops time and the engine sounds but leaves the music playing.
		string shown = Play.Do("click PauseButton", "run 10", "show");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(z, Car.position.z);
		Assert.Contains("UI Root/PausePanel", shown);
		Assert.All(engine, a => Assert.False(a.isPlaying));
		Assert.True(music.isPlaying);
		shown = Play.Do("click ToggleSound", "click ToggleMusic", "show");
		// While paused, ToggleSound sets the listener volume to 0 or 1 and ToggleMusic sets the
		// music to 0 or 0.1.
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, music.volume);
		Assert.Contains("SoundButton sprite SoundOffButton", shown);
		Assert.Contains("MusicButton sprite MusicOffButton", shown);
		shown = Play.Do("click ToggleSound", "click ToggleMusic", "show");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0.1f, music.volume);
		Assert.Contains("MusicButton sprite MusicOnButton", shown);
		Play.Do("click PauseButton", "run 10");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Car.position.z > z);
		Assert.All(engine, a => Assert.True(a.isPlaying));
	}

	[Fact]
	public void RestartGivesAFreshRunAndMenuGoesBackThroughBoot()
	{
		Race();
		Crash();
		Transform old = Car;
		// StartGame rebuilds the race: the old car is destroyed, so it compares false, and time
		// waits at 0 on StartPanel.
		string shown = Play.Do("run 300", "click StartGame", "run 1", "show");
		Assert.False(old);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("UI Root/StartPanel", shown);
		Assert.Equal("0", RoadController.Instance._ScoreLabel.text);
		Assert.Equal(0, Car.position.z);
		Assert.False(RoadController.Instance._IsGameOver);
		Play.Do("tap", "run 50");
		Assert.True(Car.position.z > 10);
		Play.Do("click PauseButton", "click MenuButton", "run 1");
		// The pause menu goes back through Boot, which reaches Menu two frames later.
		Assert.Equal("Boot", Engine.LevelName);
		Play.Do("run 2");
		Assert.Equal("Menu", Engine.LevelName);
	}
}
