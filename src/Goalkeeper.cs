using UnityEngine;

public class Goalkeeper : MonoBehaviour {
	public float Speed;
	public float XMove;
	public float GoalKepPos;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// PingPong sweeps XMove between 0 and 18, so x moves between -GoalKepPos and 18 -
		// GoalKepPos.
		XMove = Mathf.PingPong(Time.time * Speed , 18);
		transform.position = new Vector3(XMove - GoalKepPos, transform.position.y, transform.position.z);
	}
}
