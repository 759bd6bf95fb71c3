/*
 * Launches a ragdoll when a Player-tagged car hits this object while ReadyToFly is set. It spawns
 * Man at StartPlace and pushes its bodies by the car's speed; in play it also hides the car and
 * the Death object and starts a five-second frame timer, and in the menu it stops the car's
 * driving scripts instead.
 */
using UnityEngine;

public class Punch : MonoBehaviour {
	
	public GameObject Man;
	public GameObject StartPlace;
	public GameObject Rcc;
	public bool ReadyToFly;
	public bool Menu;
	public float ManZ;
	// Use this for initialization
	void Start () 
	{
		StartPlace = GameObject.Find("StartPlace");
	}

	public void OnCollisionEnter(Collision Col)
	{
		// ReadyToFly is cleared on the first hit, so only one launch happens until it is set
		// again.
		if (Col.gameObject.CompareTag("Player") && ReadyToFly)
		{
			ManZ = Col.gameObject.GetComponent<RCCCarControllerV2>().speed;
			GameObject obj = Instantiate(Man,StartPlace.transform.position,StartPlace.transform.rotation) as GameObject;
			ReadyToFly = false;
			if (!Menu)
			{
				GameObject.Find("GameManager").GetComponent<GeneralController>().EndFrame = 5;
				GameObject.Find("GameManager").GetComponent<GeneralController>().FrameStart = true;
				Rcc.SetActive(false);
				GameObject.Find("Death").SetActive(false);
				// The spawned Man needs at least 11 Rigidbody children; at speed 10 each gets
				// relative force (0, 150, 100).
				for (int i = 0; i < 11; i++)
				{
					obj.GetComponentsInChildren<Rigidbody>()[i].AddRelativeForce(0,ManZ*15,ManZ*10);
				}
			}
			else
			{
				Col.gameObject.GetComponent<RCCCarControllerV2>().enabled = false;
				Col.gameObject.GetComponent<RCCAICarController>().enabled = false;
				obj.GetComponentInChildren<RocketMan>().Menu = true;
				for (int i = 0; i < 11; i++)
				{
					obj.GetComponentsInChildren<Rigidbody>()[i].AddRelativeForce(0,0,ManZ*30);
				}
			}
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
