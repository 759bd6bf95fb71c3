using System;
using System.Linq;
using UnityEngine;

// The host's part: loads the scenes, runs frames, and sends collisions, triggers and button presses
// as the engine and a player would. The points of rounds 1 to 4 come from the command line.
public static class Program
{
	public static void Main(string[] args)
	{
		var points = new[] { 90, 120, 60, 150 };
		for (int i = 0; i < Math.Min(args.Length, 4); i++) points[i] = int.Parse(args[i]);
		Scenes.Register();

		Engine.Load("Menu");
		Engine.Frame();
		Launch();
		Engine.Frame(100);
		Console.WriteLine($"Menu: time scale {Time.timeScale:0.00}, audio {(GameObject.Find("All Audio Sources") != null ? "on" : "off")}");

		// The menu's play button is not among the scripts: the host starts the game.
		Time.timeScale = 1;
		Engine.Load("Game");
		for (int round = 0; round < 4; round++)
		{
			Engine.Frame();
			Launch();
			Engine.Frame();
			var rider = GameObject.FindObjectOfType<RocketMan>().gameObject;
			rider.SendMessage("OnTriggerEnter", GameObject.Find("CamTrig").GetComponent<Collider>());
			rider.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Pins")));
			Console.WriteLine($"Camera follows {rider.GetComponent<RocketMan>().RCCCC.playerCar.gameObject.name}, Meat playing: {GameObject.Find("Meat").GetComponent<AudioSource>().isPlaying}");
			var controller = GameObject.FindObjectOfType<GeneralController>();
			controller.Hit(points[round]);
			Console.WriteLine(controller.ScoreText.text);
			Engine.Frame(300);

			var gm = GameObject.FindObjectOfType<GameManager>();
			if (gm.popupWinFrame.activeSelf)
			{
				Console.WriteLine($"Round popup: {gm.FrameNumberText.text}, {gm.ScoresText.text}");
				gm.ButtonNextLevel();
				Engine.Frame();
			}
			else if (gm.popupWin.activeSelf)
				Console.WriteLine($"Win popup: {gm.WinText.text}, stars {gm.starsEnabled.Count(s => s.activeSelf)}/3, coins {PlayerPrefs.GetInt("money")}");
			else if (gm.popupLose.activeSelf)
				Console.WriteLine("Lose popup");
		}
	}

	// The car drives into the punch.
	public static void Launch()
	{
		var car = GameObject.FindObjectOfType<RCCCarControllerV2>().gameObject;
		GameObject.FindObjectOfType<Punch>().gameObject.SendMessage("OnCollisionEnter", new Collision(car));
	}
}
