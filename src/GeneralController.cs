/*
 * Keeps the score of the current frame and closes the frame when its timer runs out. Hit adds
 * points and restarts a five-second timer; Update counts it down in scaled time, then hands the
 * points to GameManager, calling WinFrame on frames 1 to 3 and Win or Lose on frame 4. Score holds
 * only this frame, and the shown total adds the PlayerPrefs Score banked from earlier frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralController : MonoBehaviour 
{
	public GameObject[] Skittle;
	public GameObject[] Cars;
	public float EndFrame;
	public int Score;
	public int GlobalScore;
	public int FrameNum;
	public bool FrameStart;
	public bool OnceFall;
	public Text ScoreText;
	public Slider TimeMachine;

	private GameManager GM;
	// Use this for initialization
	void Awake () 
	{
		// selectedhelicopter indexes Cars directly, so it must lie within the array; a missing key
		// selects the first entry.
		Cars[PlayerPrefs.GetInt("selectedhelicopter")].SetActive(true);
		ScoreText.text = PlayerPrefs.GetInt("Score").ToString("Score: 0");
	}

	void Start () 
	{
		if(PlayerPrefs.GetFloat("ReklamaStor")>0)PlayerPrefs.SetFloat("ReklamaStor",0);
		FrameNum = PlayerPrefs.GetInt("Frame");
		if (FrameNum == 0)
		{
			PlayerPrefs.SetInt("Frame",1);
			FrameNum = 1;
		}
		GM = FindObjectOfType<GameManager>();
		GlobalScore = PlayerPrefs.GetInt("Score");
	}

	public void Cheat(int points)
	{
		Score += points;
		ScoreText.text = (PlayerPrefs.GetInt("Score") + Score).ToString("Score: 0");
	}

	public void Hit(int points)
	{
		Score += points;
		FrameStart = true;
		// Each hit resets the countdown to 5 seconds, so the frame ends only after 5 seconds
		// without a hit.
		EndFrame = 5;
		ScoreText.text = (PlayerPrefs.GetInt("Score") + Score).ToString("Score: 0");
		OnceFall = true;
	}
	void Update () 
	{
		if (FrameStart)
		{
			EndFrame -= Time.deltaTime;
			if (EndFrame <= 0)
			{
				// WinADS counts finished frames; from 6 upward it calls ShowNow and restarts at 0,
				// so the call comes once every seventh frame.
				if (PlayerPrefs.GetInt("WinADS") < 6)
				{
					PlayerPrefs.SetInt("WinADS",PlayerPrefs.GetInt("WinADS")+1);
					Debug.Log(PlayerPrefs.GetInt("WinADS"));
				}
				else if (PlayerPrefs.GetInt("WinADS") >= 6)
				{
					GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
					PlayerPrefs.SetInt("WinADS",0);
					Debug.Log(PlayerPrefs.GetInt("GBNHZshow"));
				}
				

				FrameStart = false;
				if (FrameNum < 4)
				{
					GM.ScoresOnCurrentLevel = Score;
					GM.WinFrame();
				}
				else if(FrameNum == 4)
				{
					GM.ScoresOnCurrentLevel = Score;
					// On the last frame a run total of zero or less counts as a loss.
					if (PlayerPrefs.GetInt("Score") + GM.ScoresOnCurrentLevel <= 0)
						GM.Lose();
					else GM.Win();
				}
			}
		}
	}
}
