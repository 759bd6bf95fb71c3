/*
 * Ends the round: when anything tagged Player or Death touches this object, by solid collision or
 * by trigger, the CanvasGame object's GameManager runs Lose.
 */
using UnityEngine;

public class Death : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Death"))
			GameObject.Find("CanvasGame").GetComponent<GameManager>().Lose();
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Death"))
			GameObject.Find("CanvasGame").GetComponent<GameManager>().Lose();
	}
}
