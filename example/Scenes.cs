/*
 * Registers the two scene builders with Engine.Scenes; Engine.Load runs one of them, and only
 * after it returns does it send Awake, so every field set here is in place before any script reads
 * it. Game builds the round: saved-state readers, the camera and its targets, the pause, round and
 * win or lose popups with their texts and stars, an inactive car, and the launcher. Menu builds an
 * active car with an AI controller and a launcher marked for the menu. The rider and the pins
 * become prefabs, so they enter a scene only as copies.
 */
using UnityEngine;
using UnityEngine.UI;

// Builds the Game and Menu scenes from code with the scripts and the inspector values they read.
public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes["Game"] = Game;
		Engine.Scenes["Menu"] = Menu;
	}

	public static void Game()
	{
		Make("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
		Make("GBNHZshow").AddComponent<GBNHZshow>();
		var camera = Make("RCCMainCamera");
		camera.AddComponent<RCCCarCamera>();
		Make("Campoint").transform.position = new Vector3(0, 2, 70);
		Make("Campoint2").transform.position = new Vector3(0, 8, 55);
		// Named and tagged CamTrig; the host and the tests find it by name to send it as the
		// rider's trigger.
		Make("CamTrig", "CamTrig").AddComponent<Collider>();
		Make("Meat").AddComponent<AudioSource>();
		Make("Death").AddComponent<Death>();
		var keeper = Make("Goalkeeper").AddComponent<Goalkeeper>();
		keeper.Speed = 3;
		keeper.GoalKepPos = 9;

		var gm = Make("CanvasGame").AddComponent<GameManager>();
		// The Camera and AudioListener sit on the same object as RCCCarCamera, so the camera the
		// script moves is the one the manager holds.
		gm.cameraMain = camera.AddComponent<Camera>();
		gm.cameraAudioListener = camera.AddComponent<AudioListener>();
		gm.popupPause = Make("PopupPause", active: false);
		gm.popupWinFrame = Make("PopupWinFrame", active: false);
		gm.FrameNumberText = Text("FrameNumberText", gm.popupWinFrame);
		gm.ScoresText = Text("ScoresText", gm.popupWinFrame);
		gm.popupWin = Make("PopupWin", active: false);
		gm.WinText = Text("WinText", gm.popupWin);
		gm.starsEnabled = new GameObject[3];
		gm.starsDisabled = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			gm.starsEnabled[i] = Make("StarEnabled" + i, parent: gm.popupWin);
			gm.starsDisabled[i] = Make("StarDisabled" + i, parent: gm.popupWin, active: false);
		}
		gm.popupLose = Make("PopupLose", active: false);

		// Built inactive and not awoken; the tests expect it active after the first Game frame.
		var car = Make("Car", "Player", active: false);
		var controller = Make("GameManager").AddComponent<GeneralController>();
		controller.Cars = new[] { car };
		controller.ScoreText = Text("ScoreText", null);
		Launcher(car);
		// The pins leave the scene as the prefab held by BallInst.Scene; the tests still find a
		// Pins object right after Engine.Load, before any frame.
		Make("BallInst").AddComponent<BallInst>().Scene = Engine.Prefab(Make("Pins"));
	}

	public static void Menu()
	{
		var car = Make("Car", "Player");
		car.AddComponent<RCCAICarController>();
		// The menu tests tell the menu scene from the round by this flag on the punch.
		Launcher(car).Menu = true;
		Make("All Audio Sources").AddComponent<AudioSource>();
	}

	// The car at 20, and the punch that throws the rider from StartPlace when the car hits it.
	static Punch Launcher(GameObject car)
	{
		car.AddComponent<RCCCarControllerV2>().speed = 20;
		Make("StartPlace").transform.position = new Vector3(0, 1, 10);
		var punch = Make("Punch").AddComponent<Punch>();
		punch.Man = Rider();
		punch.Rcc = car;
		punch.ReadyToFly = true;
		return punch;
	}

	// The rider prefab: RocketMan over 11 ragdoll parts, pushed once on its first frame.
	static GameObject Rider()
	{
		var rider = Make("Rider");
		var man = rider.AddComponent<RocketMan>();
		man.RG = new Rigidbody[11];
		for (int i = 0; i < man.RG.Length; i++)
			man.RG[i] = Make("Part" + i, parent: rider).AddComponent<Rigidbody>();
		man.Go = true;
		man.PunchForseY = 100;
		man.PunchForseZ = 300;
		// Taken out of Engine.Objects, so it neither runs nor is found; Punch.Man keeps it for
		// copying.
		return Engine.Prefab(rider);
	}

	static Text Text(string name, GameObject parent)
	{
		return Make(name, parent: parent).AddComponent<Text>();
	}

	/// <summary>
	/// The GameObject constructor has already added the object to the scene; SetActive(true) asks
	/// for Awake, but Wake does nothing while a scene is loading.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name) { tag = tag };
		if (parent != null) o.transform.SetParent(parent.transform);
		o.SetActive(active);
		return o;
	}
}
