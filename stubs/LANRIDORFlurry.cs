// Plain stand-in for the analytics service: it logs each event with its name and sends nothing.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
	public void pSetEventStr(string name) => Debug.Log("Analytics: " + name);
	public void pBeginTimedEvent(string name) => Debug.Log("Analytics begin: " + name);
	public void pEndTimedEvent(string name) => Debug.Log("Analytics end: " + name);
}
