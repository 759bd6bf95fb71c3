/*
 * Follows a launched ragdoll. In play, the first Update with Go set points the car camera at it
 * and pushes each body in RG once; a CamTrig trigger moves the camera to fixed points and ends the
 * frame after two seconds. In the menu it slows time by 0.01 each frame down to 0.2, then turns
 * off the audio object and removes itself.
 */
using UnityEngine;

public class RocketMan : MonoBehaviour {

	public Rigidbody[] RG;
	public float PunchForseY;
	public float PunchForseZ;
	public bool ForCam, Go;
	public bool Menu;
	public RCCCarCamera RCCCC;

	private GameManager GM;
	// Use this for initialization
	void Start () 
	{
		GM = FindObjectOfType<GameManager>();
		// Punch sets Menu right after Instantiate, before Start runs, so menu ragdolls skip the
		// camera lookup.
		if(!Menu)RCCCC = GameObject.Find("RCCMainCamera").GetComponent<RCCCarCamera>();
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("CamTrig") && !ForCam)
		{
			RCCCC.playerCar = GameObject.Find("Campoint").transform;
			RCCCC.gameObject.transform.position = GameObject.Find("Campoint2").transform.position;
			RCCCC.gameObject.transform.rotation = GameObject.Find("Campoint2").transform.rotation;
			ForCam = true;
			GameObject.Find("GameManager").GetComponent<GeneralController>().EndFrame = 2;
			GameObject.Find("GameManager").GetComponent<GeneralController>().FrameStart = true;
		}
	}

	void OnCollisionEnter(Collision Col)
	{
	
		// Every collision plays the scene object named Meat.
		GM.SoundPlay("Meat");
	}

	void Update ()
	{
		if (!Menu)
		{
			if (Go)
			{
				FindObjectOfType<RCCCarCamera>().playerCar = gameObject.transform;
				Go = !Go;
				for (int i = 0; i < RG.Length; i++)
				{
					RG[i].AddRelativeForce(0,PunchForseY,PunchForseZ);
				}
			}
		}
		else
		{
			if (Time.timeScale > 0.2f)
			{
				Time.timeScale -= 0.01f;
			}
			else
			{
				GameObject.Find ("All Audio Sources").SetActive(false);
				Destroy(this);
			}
		}
	}
}
