using System.Linq;
using UnityEngine;
using Xunit;

// One test per job the scripts offer, then the rules they rest on; each builds the example's scenes.
public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Engine.Log.Clear();
		Scenes.Register();
	}

	static GameManager Load(string scene = "Game")
	{
		Time.timeScale = 1;
		Engine.Log.Clear();
		Engine.Load(scene);
		Engine.Frame();
		return Find<GameManager>();
	}

	static GameManager EndRound(int points)
	{
		var gm = Load();
		Find<GeneralController>().Hit(points);
		// RoundEndOpensTheRoundPopupAndRoundFourWinsOrLoses shows the popup opening between 240
		// and 260 frames after the hit, so 260 is enough.
		Engine.Frame(260);
		return gm;
	}

	static T Find<T>() where T : Object => GameObject.FindObjectOfType<T>();
	static void Touch(Component target, GameObject other) => target.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
	static int Pref(string key) => PlayerPrefs.GetInt(key);

	[Fact]
	public void StartRoundReadsTheSavedState()
	{
		PlayerPrefs.SetInt("Score", 70);
		PlayerPrefs.SetFloat("ReklamaStor", 3);
		Engine.Load("Game");
		// Found before any frame, so the pins copy is brought in while the load wakes the scene.
		Assert.NotNull(GameObject.Find("Pins"));
		Engine.Frame();
		Assert.Equal(1, Pref("Frame"));
		Assert.False(Find<GameManager>().cameraAudioListener.enabled);
		Assert.True(GameObject.Find("Car").activeSelf);
		Assert.Equal("Score: 70", Find<GeneralController>().ScoreText.text);
		Assert.Equal(0f, PlayerPrefs.GetFloat("ReklamaStor"));
		Assert.Equal(new[] { "Analytics: Start Level 0", "Analytics begin: Time Level 0" }, Engine.Log);
		PlayerPrefs.SetInt("sound", 1);
		Assert.True(Load().cameraAudioListener.enabled);
	}

	[Fact]
	public void PunchLaunchesTheRiderOnTheFirstCarContactOnly()
	{
		Load();
		var punch = Find<Punch>();
		var death = GameObject.Find("Death");
		// Contact with anything but the car launches no rider.
		Touch(punch, GameObject.Find("Meat"));
		Assert.Null(Find<RocketMan>());
		// Launch already delivers the car's contact; the second Touch checks that a repeat contact
		// copies no second rider, which Assert.Single counts.
		Program.Launch();
		Touch(punch, punch.Rcc);
		var rider = Find<RocketMan>();
		Assert.Single(Engine.Objects, o => o.GetComponent<RocketMan>() != null);
		Assert.Equal(GameObject.Find("StartPlace").transform.position, rider.transform.position);
		Assert.False(punch.ReadyToFly);
		Assert.Equal(5, Find<GeneralController>().EndFrame);
		Assert.True(Find<GeneralController>().FrameStart);
		Assert.False(punch.Rcc.activeSelf);
		Assert.False(death.activeSelf);
		Assert.All(rider.gameObject.GetComponentsInChildren<Rigidbody>(), r => Assert.Equal(new Vector3(0, 300, 200), r.force));
	}

	[Fact]
	public void MenuLaunchSlowsTimeThenStopsTheAudio()
	{
		Load("Menu");
		var car = Find<RCCCarControllerV2>();
		Program.Launch();
		var rider = Find<RocketMan>();
		Assert.True(rider.Menu);
		Assert.False(car.enabled);
		Assert.False(car.gameObject.GetComponent<RCCAICarController>().enabled);
		Assert.Equal(new Vector3(0, 0, 600), rider.RG[0].force);
		Engine.Frame();
		// Load set the scale to 1, so the menu slowdown takes 0.01 off it in the first frame.
		Assert.Equal(0.99f, Time.timeScale, 4);
		Engine.Frame(100);
		Assert.InRange(Time.timeScale, 0.18f, 0.2f);
		Assert.Null(GameObject.Find("All Audio Sources"));
		Assert.Null(Find<RocketMan>());
	}

	[Fact]
	public void RiderPushesOnceAndTheCameraTriggerActsOnce()
	{
		Load();
		Program.Launch();
		var rider = Find<RocketMan>();
		var camera = Find<RCCCarCamera>();
		Engine.Frame(2);
		Assert.Same(rider.transform, camera.playerCar);
		// The launch force of (0, 300, 200) seen in the punch test plus one push of PunchForseY
		// 100 and PunchForseZ 300 gives (0, 400, 500); a second push would show as more.
		Assert.Equal(new Vector3(0, 400, 500), rider.RG[10].force);
		// A trigger other than CamTrig leaves the camera on the rider.
		rider.gameObject.SendMessage("OnTriggerEnter", new GameObject("Wall").AddComponent<Collider>());
		Assert.Same(rider.transform, camera.playerCar);
		var trigger = GameObject.Find("CamTrig").GetComponent<Collider>();
		rider.gameObject.SendMessage("OnTriggerEnter", trigger);
		Assert.Same(GameObject.Find("Campoint").transform, camera.playerCar);
		Assert.Equal(GameObject.Find("Campoint2").transform.position, camera.transform.position);
		var controller = Find<GeneralController>();
		// The first CamTrig entry set EndFrame to 2; after it is changed to 4, a second entry
		// leaves it alone, so the trigger acts once.
		Assert.Equal(2, controller.EndFrame);
		controller.EndFrame = 4;
		rider.gameObject.SendMessage("OnTriggerEnter", trigger);
		Assert.Equal(4, controller.EndFrame);
		Touch(rider, GameObject.Find("Pins"));
		Assert.True(GameObject.Find("Meat").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void HitAndCheatScorePoints()
	{
		PlayerPrefs.SetInt("Score", 100);
		Load();
		var controller = Find<GeneralController>();
		controller.Hit(30);
		Assert.Equal("Score: 130", controller.ScoreText.text);
		Assert.Equal(5, controller.EndFrame);
		Assert.True(controller.FrameStart);
		controller.Cheat(20);
		Assert.Equal("Score: 150", controller.ScoreText.text);
	}

	[Fact]
	public void RoundEndOpensTheRoundPopupAndRoundFourWinsOrLoses()
	{
		PlayerPrefs.SetInt("Frame", 2);
		PlayerPrefs.SetInt("Score", 50);
		var gm = Load();
		Find<GeneralController>().Hit(40);
		Engine.Frame(240);
		Assert.False(gm.popupWinFrame.activeSelf);
		Engine.Frame(20);
		Assert.True(gm.popupWinFrame.activeSelf);
		// The round popup stops time.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("On Round 2/4", gm.FrameNumberText.text);
		Assert.Equal("Your Scores: 90", gm.ScoresText.text);
		Assert.Contains("Analytics end: Time Level 0", Engine.Log);

		PlayerPrefs.SetInt("Frame", 4);
		// Frame 4 is the last round; 50 saved points plus 0 make a total of 50, paid out as 50
		// coins from an empty purse.
		gm = EndRound(0);
		Assert.True(gm.popupWin.activeSelf);
		Assert.Equal("Total count: 50", gm.WinText.text);
		Assert.Equal(50, Pref("money"));
		Assert.Contains("Analytics: Win Level 0", Engine.Log);

		PlayerPrefs.SetInt("Score", 0);
		// A zero total at round four loses.
		gm = EndRound(0);
		Assert.True(gm.popupLose.activeSelf);
		Assert.Contains("Analytics: Lose Level 0", Engine.Log);
	}

	[Fact]
	public void WinStarsFollowTheTotalAndKeepTheBest()
	{
		PlayerPrefs.SetInt("Frame", 4);
		// Each pair is a total and the stars it must light: 249 gives one, 250 and 399 give two,
		// 400 gives three; the last case lights one star for 100 while levelStars0 keeps the best,
		// 3.
		foreach (var (total, stars) in new[] { (249, 1), (250, 2), (399, 2), (400, 3), (100, 1) })
		{
			// The saved score plus the 10 points EndRound scores makes the total.
			PlayerPrefs.SetInt("Score", total - 10);
			var gm = EndRound(10);
			Assert.Equal(stars, gm.starsEnabled.Count(s => s.activeSelf));
			Assert.Equal(3 - stars, gm.starsDisabled.Count(s => s.activeSelf));
		}
		Assert.Equal(3, Pref("levelStars0"));
	}

	[Fact]
	public void AdsShowOnTheFourthPauseAndTheSeventhRoundEnd()
	{
		var gm = Load();
		for (int i = 1; i <= 4; i++)
		{
			gm.ButtonPause(true);
			// Only the fourth pause logs an ad. Each EndRound below clears the log through Load,
			// so whatever counts round ends survives the reloads, and the seventh is the first to
			// log one.
			Assert.Equal(i == 4, Engine.Log.Contains("Ad shown"));
		}
		for (int i = 1; i <= 7; i++)
		{
			EndRound(10);
			Assert.Equal(i == 7, Engine.Log.Contains("Ad shown"));
		}
	}

	[Fact]
	public void NextRoundBanksThePointsForTheNewScene()
	{
		PlayerPrefs.SetInt("Score", 40);
		// The queued load runs at the end of the first frame, and the second frame runs the new
		// scene's Start, which shows 40 + 25 = 65 and round 2.
		EndRound(25).ButtonNextLevel();
		Assert.Equal(1, Time.timeScale);
		Engine.Frame(2);
		Assert.Equal(65, Pref("Score"));
		Assert.Equal("Score: 65", Find<GeneralController>().ScoreText.text);
		Assert.Equal(2, Find<GeneralController>().FrameNum);
	}

	[Fact]
	public void RestartReloadsAndReplayTakesTheCoinsBack()
	{
		var gm = Load();
		gm.ButtonPause(true);
		gm.ButtonRestart();
		Assert.Equal(1, Time.timeScale);
		Engine.Frame();
		Assert.NotSame(gm, Find<GameManager>());

		PlayerPrefs.SetInt("Frame", 4);
		PlayerPrefs.SetInt("Score", 100);
		PlayerPrefs.SetInt("money", 500);
		gm = EndRound(50);
		// Winning pays the total of 100 + 50 = 150 on top of 500 coins; after ButtonWinRestart the
		// coins, score and round read as before the round.
		Assert.Equal(650, Pref("money"));
		gm.ButtonWinRestart();
		Assert.Equal(1, Time.timeScale);
		Engine.Frame();
		Assert.NotSame(gm, Find<GameManager>());
		Assert.Equal((500, 100, 4), (Pref("money"), Pref("Score"), Pref("Frame")));
	}

	[Fact]
	public void MainMenuResetsTheGameAndTogglesMenuAds()
	{
		PlayerPrefs.SetInt("Score", 90);
		PlayerPrefs.SetInt("Frame", 3);
		Load().ButtonMainMenu();
		// MenuADS goes to 1 on the first call and back to 0 on the next, while Score and Frame are
		// set to 0 and 1.
		Assert.Equal((1, 0, 1), (Pref("MenuADS"), Pref("Score"), Pref("Frame")));
		Assert.Contains("Analytics: Go To MM", Engine.Log);
		Engine.Frame();
		// This frame runs the queued load, so the punch found now is the menu scene's.
		Assert.True(Find<Punch>().Menu);
		Load().ButtonMainMenu();
		Assert.Equal(0, Pref("MenuADS"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeRunsIt()
	{
		var gm = Load();
		gm.ButtonPause(true);
		Assert.Equal(0, Time.timeScale);
		Assert.True(gm.popupPause.activeSelf);
		gm.ButtonPause(false);
		Assert.Equal(1, Time.timeScale);
		Assert.False(gm.popupPause.activeSelf);
		// Skip(2) passes the two analytics entries that the round start logs.
		Assert.Equal(new[] { "Analytics: Tap Pause Button", "Analytics: Resume Game" }, Engine.Log.Skip(2));
	}

	[Fact]
	public void DeathZoneLosesForPlayerAndDeathTagsOnly()
	{
		foreach (var tag in new[] { "Player", "Death", "Untagged" })
			foreach (var trigger in new[] { false, true })
			{
				PlayerPrefs.SetInt("Score", 30);
				PlayerPrefs.SetInt("Frame", 3);
				var gm = Load();
				var other = new GameObject("Body") { tag = tag };
				// Each tag is tried both by collision and by trigger; Player and Death lose,
				// Untagged does nothing.
				GameObject.Find("Death").SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other.AddComponent<Collider>() : new Collision(other));
				bool lost = tag != "Untagged";
				Assert.Equal(lost, gm.popupLose.activeSelf);
				// A loss sets Score to 0 and Frame to 1 and stops time; otherwise the saved 30 and
				// 3 stay and time runs.
				Assert.Equal(lost ? (0, 1, 0f) : (30, 3, 1f), (Pref("Score"), Pref("Frame"), Time.timeScale));
				Assert.Equal(lost, Engine.Log.Contains("Analytics: Lose Level 0"));
			}
	}

	[Fact]
	public void GoalkeeperSweepsAcrossTheGoal()
	{
		Load();
		var keeper = Find<Goalkeeper>();
		keeper.transform.position = new Vector3(1, 2, 30);
		// One frame of 0.02 s brings Time.time to 7 before the keeper's Update; only x moves,
		// while y and z keep their values.
		Time.time = 6.98f;
		Engine.Frame();
		Assert.Equal(6, keeper.transform.position.x, 3);
		Assert.Equal((2f, 30f), (keeper.transform.position.y, keeper.transform.position.z));
	}

	[Fact]
	public void OpenGameURLOpensThePage()
	{
		Load().OpenGameURL("https://example.com/game");
		Assert.Contains("OpenURL https://example.com/game", Engine.Log);
	}
}
