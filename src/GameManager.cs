/*
 * Drives the in-game popups and the run state kept in PlayerPrefs: Score (points banked from
 * earlier frames), Frame (round 1 to 4), money, best stars per level, and counters that decide
 * when GBNHZshow runs. Other scripts set ScoresOnCurrentLevel and then call WinFrame, Win or Lose,
 * which freeze time with timeScale 0 and open a popup. The button handlers set timeScale back to 1
 * before loading a scene, because the scale is global and would stay at zero in the loaded scene.
 * Most steps also report an event string through the LANRIDORFlurry object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	[Header("Game Parameters")]
	public int ScoresOnCurrentLevel;

	[Header("GUI")]
	public GameObject popupPause;
	public GameObject popupWin;
	public GameObject popupWinFrame;
	public GameObject popupLose;
	public GameObject popupShop;

	public GameObject[] starsEnabled;
	public GameObject[] starsDisabled;

	public Text textScores;
	public Text FrameNumberText;
	public Text ScoresText;
	public Text WinText;

	[Header("Main Camera")]
	public Camera cameraMain;
	public AudioListener cameraAudioListener;

	[Header("Sounds")]
	public AudioSource soundEffects;
	public AudioSource music;
	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}

	public void ButtonRestart()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Game");
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Restart game");
	}

	public void ButtonWinRestart()
	{
		Time.timeScale = 1;
		// Takes back the amount Win added to money (banked Score plus this level's points),
		// cancelling that payment before the level is replayed.
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - (PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel));
		
		Application.LoadLevel("Game");
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Restart game");
	}
	public void ButtonNextLevel()
	{
		// Banks this frame's points into Score and advances Frame before reloading, so the
		// reloaded Game scene starts the next round with the running total.
		PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel);
		PlayerPrefs.SetInt("Frame",PlayerPrefs.GetInt("Frame") + 1);
		Time.timeScale = 1;
		Application.LoadLevel("Game");
		
	}
	public void SoundPlay(string soundName)
	{
		// soundName must name an active scene object carrying an AudioSource.
		GameObject.Find(soundName).GetComponent<AudioSource>().Play();
	}
	
	public void ButtonMainMenu()
	{
		// MenuADS alternates 0, 1, 0: from 0 it rises to 1, from 1 it returns to 0, and a value
		// above 1 is left as it is.
		if (PlayerPrefs.GetInt("MenuADS") < 1)
		{
			PlayerPrefs.SetInt("MenuADS", PlayerPrefs.GetInt("MenuADS") + 1);
		}
		else if (PlayerPrefs.GetInt("MenuADS") == 1)
		{
			PlayerPrefs.SetInt("MenuADS", 0);
		}

		// Leaving for the menu drops the run: the banked score and the round number go back to
		// their start values.
		PlayerPrefs.SetInt ("Score", 0);
		PlayerPrefs.SetInt ("Frame", 1);
		Time.timeScale = 1;
		Application.LoadLevel("Menu");
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Go To MM");
	}
	
	public void ButtonPause(bool pauseOn)
	{
		if(pauseOn)
		{
			Time.timeScale = 0;
			popupPause.SetActive(true);
			GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Tap Pause Button");

			// PauseADS counts 0 to 3 over three pauses, and the pause that finds 3 calls ShowNow
			// and resets it, so every fourth pause shows it.
			if (PlayerPrefs.GetInt("PauseADS") < 3)
			{
				PlayerPrefs.SetInt("PauseADS", PlayerPrefs.GetInt("PauseADS") + 1);
			}
			else if (PlayerPrefs.GetInt("PauseADS") == 3)
			{
				GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
				PlayerPrefs.SetInt("PauseADS", 0);
			}
		}
		else
		{
			Time.timeScale = 1;
			popupPause.SetActive(false);
			GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Resume Game");
		}
	}
	
	public void Win()
	{
		Time.timeScale = 0;
		int starNum = 0;
		// Money grows by the whole run total, the banked Score plus this level's points, not only
		// by the last frame.
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel));
		popupWin.SetActive(true);
		// Stars come from the run total: 300 points is below 400 but at least 250, giving 2 stars;
		// anything under 250, zero or less included, gives 1.
		if(PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel >= 400)
		{
			starNum = 3;
		}
		else if(PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel >= 250)
		{
			starNum = 2;
		}
		else
		{
			starNum = 1;
		}
		
		// Both star arrays need at least three entries; the first starNum slots show the lit star
		// and the rest show the unlit one.
		for(int i = 0; i < starNum; i++)
		{
			starsEnabled[i].SetActive(true);
			starsDisabled[i].SetActive(false);
		}
		
		for(int i = starNum; i < 3; i++)
		{
			starsEnabled[i].SetActive(false);
			starsDisabled[i].SetActive(true);
		}
		
		// The key joins levelStars with the current level number, for example levelStars3, and
		// only a better star count overwrites it.
		if(PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent")) < starNum)
		{
			PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent"), starNum);
		}
		// The custom numeric format puts the value where the 0 stands, so 320 shows as "Total
		// count: 320".
		WinText.text = (PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel).ToString("Total count: 0");
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Win Level " + PlayerPrefs.GetInt("levelCurrent"));
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pEndTimedEvent("Time Level " + PlayerPrefs.GetInt("levelCurrent"));
	}

	public void WinFrame()
	{
		Time.timeScale = 0;
		popupWinFrame.SetActive(true);
		// Frame is read before ButtonNextLevel increments it, so the first frame's popup reads "On
		// Round 1/4".
		FrameNumberText.text = PlayerPrefs.GetInt("Frame").ToString("On Round 0/4");
		ScoresText.text = (PlayerPrefs.GetInt("Score") + ScoresOnCurrentLevel).ToString("Your Scores: 0");
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Win Level " + PlayerPrefs.GetInt("levelCurrent"));
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pEndTimedEvent("Time Level " + PlayerPrefs.GetInt("levelCurrent"));
	}

	public void Lose()
	{
		// Losing resets the banked score and the round, so the next load of Game starts a fresh
		// run.
		PlayerPrefs.SetInt ("Score", 0);
		PlayerPrefs.SetInt("Frame",1);
		
		Time.timeScale = 0;
		
		popupLose.SetActive(true);

		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Lose Level " + PlayerPrefs.GetInt("levelCurrent"));
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pEndTimedEvent("Time Level " + PlayerPrefs.GetInt("levelCurrent"));
	}
	
	void Awake()
	{
		// A missing Frame key reads as 0; storing 1 keeps the round count starting at one.
		if(PlayerPrefs.GetInt("Frame") == 0)
		{
			PlayerPrefs.SetInt("Frame", 1);
		}
		
		ScoresOnCurrentLevel = 0;
		
		// Sound stays off unless the sound preference is exactly 1.
		cameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1;
		
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Start Level " + PlayerPrefs.GetInt("levelCurrent"));
		// Starts a timed event named per level; WinFrame, Win and Lose end it under the same name.
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pBeginTimedEvent("Time Level " + PlayerPrefs.GetInt("levelCurrent"));
	}
	
	void Update()
	{
	}
}
