/*
 * Drives the menu and vehicle-choice scenes with Play.Start and the command script of Play.Do
 * (click, run N frames, tap, show), then checks the printed output, Engine.LevelName and the
 * values saved in PlayerPrefs. Saved values such as cash or owned vehicles are written after Start
 * and before the click that opens the screen that reads them. Choose puts a test straight onto
 * vehicle choice, and the purchase tests read money back to see whether it was spent.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Boots into the vehicle choice with that much saved cash.
	private static void Choose(int money)
	{
		Play.Start();
		PlayerPrefs.SetInt("money", money);
		Play.Do("click PlayButton", "run 2");
	}

	[Fact]
	public void BootKeepsThePluginManagerAndLoadsTheMenu()
	{
		// Start returns the boot printout, which carries the plugin banner and review-prompt
		// lines, and exactly one PluginManager must reach Menu.
		string printed = Play.Start();
		Assert.Equal("Menu", Engine.LevelName);
		Assert.Single(Object.FindObjectsOfType<PluginManager>());
		Assert.Contains("AdMob: banner phone320x50 at bottomLeft", printed);
		Assert.Contains("Etcetera: review prompt", printed);
	}

	[Fact]
	public void MenuMakesOneMusicCopyAtLowVolumeAndKeepsIt()
	{
		Play.Start();
		GameObject music = GameObject.FindGameObjectWithTag("Music");
		Assert.Contains("level 1 Menu, time scale 1, money 0, volume 1, music 0.05", Play.Do("show"));
		Assert.True(music.audio.isPlaying);
		// Muting, going to vehicle choice and coming back must leave the same tagged object as the
		// only one, still muted, so returning to Menu never adds a second copy.
		Play.Do("click MusicButton", "click PlayButton", "run 2", "click BackButton", "run 2");
		Assert.Equal("Menu", Engine.LevelName);
		Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Music")));
		Assert.Contains("MusicButton sprite MusicOffButton", Play.Do("show"));
	}

	[Fact]
	public void MenuButtonsToggleSoundAndMusicOpenTheStoreAndPlay()
	{
		Play.Start();
		// The trailing newline in the expected text keeps 0 or 0.1 from matching a longer number
		// such as 0.15.
		string shown = Play.Do("click SoundButton", "click MusicButton", "show");
		Assert.Contains("volume 0, music 0\n", shown);
		Assert.Contains("SoundButton sprite SoundOffButton", shown);
		Assert.Contains("MusicButton sprite MusicOffButton", shown);
		shown = Play.Do("click SoundButton", "click MusicButton", "show");
		// Music comes back at 0.1, not the 0.05 the menu starts with.
		Assert.Contains("volume 1, music 0.1\n", shown);
		Assert.Contains("SoundButton sprite SoundOnButton", shown);
		Assert.Contains("MusicButton sprite MusicOnButton", shown);
		Assert.Contains("open https://play.google.com/", Play.Do("click MoreGamesButton"));
		// PlayButton first shows LoadingPanel, and the level changes one frame later.
		Assert.Contains("UI Root/LoadingPanel", Play.Do("click PlayButton", "show"));
		Play.Do("run 1");
		Assert.Equal("ChooseLevel", Engine.LevelName);
	}

	[Fact]
	public void ArrowsShowEachVehicleAndStopAtTheEnds()
	{
		Choose(0);
		string shown = Play.Do("show");
		Assert.Contains("VehicleNameLabel \"SEDAN\"", shown);
		Assert.Contains("ArrowLeftButton disabled", shown);
		Assert.Contains("AccelerationBar 0.50", shown);
		Assert.Contains("BrakingBar 0.40", shown);
		Assert.Contains("HandlingBar 0.40", shown);
		Assert.DoesNotContain("LockSprite", shown);
		// Left does nothing on the first vehicle. Three rights reach TANK, locked at 5000 with 0
		// cash, so buy and play are disabled; five more reach SUPERBIKE, the last.
		Assert.Contains("VehicleNameLabel \"SEDAN\"", Play.Do("click LeftArrowButton", "run 1", "show"));
		shown = Play.Do("click RightArrowButton", "run 1", "click RightArrowButton", "run 1", "click RightArrowButton", "run 1", "show");
		Assert.Contains("VehicleNameLabel \"TANK\"", shown);
		Assert.DoesNotContain("VehicleBonusLabel \"BONUS\" hidden", shown);
		Assert.Contains("LockSprite", shown);
		Assert.Contains("BuyVehicleLabel \"5000\"", shown);
		Assert.Contains("BuyVehicleButton disabled", shown);
		Assert.Contains("PlayButton disabled", shown);
		for(int i = 0; i < 5; i++)
			shown = Play.Do("click RightArrowButton", "run 1", "show");
		Assert.Contains("VehicleNameLabel \"SUPERBIKE\"", shown);
		Assert.Contains("VehicleBonusLabel \"BONUS\" hidden", shown);
		Assert.Contains("ArrowRightButton disabled", shown);
	}

	[Fact]
	public void QuestionsAskThenYesSpendsAndNoKeeps()
	{
		// 5600 covers a 500 upgrade plus the 5000 vehicle: No keeps 5600, Yes on speed leaves 5100
		// and saves speed0, and buying vehicle 1 leaves 100.
		Choose(5600);
		Assert.Contains("\"ARE YOU SURE YOU WANT TO UPGRADE BRAKING FOR 500 CASH?\"", Play.Do("click UpgradeBrakingButton", "show"));
		Play.Do("click QuestionButtonNo");
		Assert.Equal(5600, PlayerPrefs.GetInt("money"));
		string shown = Play.Do("click UpgradeSpeedButton", "click QuestionButtonYes", "run 1", "show");
		Assert.Equal(5100, PlayerPrefs.GetInt("money"));
		Assert.True(PlayerPrefs.HasKey("speed0"));
		Assert.Contains("AccelerationBar 0.52", shown);
		Assert.DoesNotContain("UpgradeSpeedButton", shown);
		shown = Play.Do("click RightArrowButton", "run 1", "click BuyVehicleButton", "show");
		Assert.Contains("\"ARE YOU SURE YOU WANT TO BUY THIS VEHICLE FOR 5000 CASH?\"", shown);
		shown = Play.Do("click QuestionButtonYes", "run 1", "show");
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.True(PlayerPrefs.HasKey("vehicle1"));
		Assert.Contains("PlayButton enabled", shown);
		Assert.Contains("UpgradeSpeedButton disabled", shown);
	}

	[Fact]
	public void HiddenButtonsAreRefusedAndTheCashStays()
	{
		// Yes with no open question is refused, so cash and speed0 stay as they were.
		Choose(5000);
		Assert.Contains("BuyVehicleButton is hidden", Play.Do("click BuyVehicleButton"));
		Assert.Contains("QuestionButtonYes is hidden", Play.Do("click QuestionButtonYes", "run 1"));
		Assert.Equal(5000, PlayerPrefs.GetInt("money"));
		Assert.False(PlayerPrefs.HasKey("speed0"));
	}

	[Fact]
	public void TooLittleCashBuysNothingUntilCashIsEarned()
	{
		Choose(4500);
		Play.Do("click UpgradeHandlingButton");
		// Cash drops to 400 after the question opens, so the price is checked again at Yes and
		// nothing is bought.
		PlayerPrefs.SetInt("money", 400);
		Play.Do("click QuestionButtonYes", "run 1");
		Assert.False(PlayerPrefs.HasKey("handling0"));
		Assert.Equal(400, PlayerPrefs.GetInt("money"));
		PlayerPrefs.SetInt("money", 4500);
		Assert.Contains("BuyVehicleButton is disabled", Play.Do("click RightArrowButton", "run 1", "click BuyVehicleButton"));
		// The share adds cash, and moving away and back shows the vehicle with it: 4500 + 1000 -
		// 5000 leaves 500.
		Play.Do("click SharedOnFacebook", "click LeftArrowButton", "run 1", "click RightArrowButton", "run 1");
		Play.Do("click BuyVehicleButton", "click QuestionButtonYes", "run 1");
		Assert.True(PlayerPrefs.HasKey("vehicle1"));
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void FreeCashPlaysAVideoThenPaysAndFacebookPaysMore()
	{
		Choose(0);
		// A finish callback with no video started pays nothing.
		AdColony.OnVideoFinished(false);
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Contains("AdColony: playing a video", Play.Do("click BuyCashButton"));
		Assert.Contains("money 0, volume 1, music 0\n", Play.Do("show"));
		string shown = Play.Do("run 60", "show");
		Assert.Contains("money 500, volume 1, music 0.5\n", shown);
		Assert.Contains("CashLabel \"500\"", shown);
		// A second video pays nothing more, while the share adds 1000 at once.
		Play.Do("click BuyCashButton", "run 60");
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		shown = Play.Do("click SharedOnFacebook", "show");
		Assert.Equal(1500, PlayerPrefs.GetInt("money"));
		Assert.Contains("CashLabel \"1500\"", shown);
	}

	[Fact]
	public void BackClosesTheOpenPanelThenLeavesForTheMenu()
	{
		Choose(0);
		Assert.Contains("UI Root/GameTypePanel", Play.Do("click PlayButton", "show"));
		// Back closes GameTypePanel first, and only the next Back leaves for Menu.
		string shown = Play.Do("click BackButton", "show");
		Assert.DoesNotContain("GameTypePanel", shown);
		Assert.Contains("UI Root/ChooseLevelPanel", shown);
		Play.Do("click BackButton", "run 1");
		Assert.Equal("Menu", Engine.LevelName);
	}

	[Theory]
	[InlineData(0, "TwoWayButton", 1, "Cars", "CarA(Clone)")]
	[InlineData(5, "OneWayButton", 0, "Boats", "CarB(Clone)")]
	public void GameTypeShowsBestsAndLoadsTheVehiclesLevel(int vehicle, string button, int gameType, string level, string car)
	{
		Play.Start();
		PlayerPrefs.SetInt("vehicle" + vehicle, 1);
		PlayerPrefs.SetFloat("best0" + vehicle, 123.4f);
		PlayerPrefs.SetFloat("best1" + vehicle, 55);
		Play.Do("click PlayButton", "run 2");
		for(int i = 0; i < vehicle; i++)
			Play.Do("click RightArrowButton", "run 1");
		string shown = Play.Do("click PlayButton", "show");
		Assert.Contains("OneWayBestLabel \"best: 123\"", shown);
		Assert.Contains("TwoWayBestLabel \"best: 55\"", shown);
		Play.Do("click " + button, "run 2");
		Assert.Equal(level, Engine.LevelName);
		Assert.Equal(gameType, PlayerPrefs.GetInt("gametype"));
		Assert.Equal(car, VehicleController.Instance.name);
		Assert.Equal(vehicle, VehicleController.Instance._VehicleIndex);
		Assert.Equal(gameType == 1, RoadController.Instance._TwoWay);
	}

	[Fact]
	public void LcVariantSavesTheTappedCarAndLoadsTheRace()
	{
		// true boots LCMenu; a bare tap changes nothing, while a tap at 600, 240 saves car 1 and
		// loads Cars.
		Play.Start(true);
		Assert.Equal("LCMenu", Engine.LevelName);
		Assert.Contains("open tel://", Play.Do("click CallUs"));
		Assert.Contains("play movie TvAd.mp4", Play.Do("click ViewAd"));
		Assert.Contains("volume 0\n", Play.Do("click ToggleSound", "show"));
		Assert.Contains("volume 1\n", Play.Do("click ToggleSound", "tap", "show"));
		Assert.Equal("LCMenu", Engine.LevelName);
		Play.Do("tap 600 240", "run 1");
		Assert.Equal("Cars", Engine.LevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("car"));
		Assert.Equal("CarB(Clone)", VehicleController.Instance.name);
	}
}
