using UnityEngine;
using UnityEngine.SceneManagement;

public class BallInst : MonoBehaviour {
	public GameObject[] balls;
	public GameObject Scene;
	public float XMin;
	public float XMax;
	public float ZMin;
	public float ZMax;
	public float Y;
	// Use this for initialization

	
	void Awake () {
		// Runs in Awake, so the spawned Scene copy exists before any Start call in this load.
		Instantiate(Scene);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
