// Plain stand-in for the ad service: it logs that an ad was shown and shows none.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
	public void ShowNow() => Debug.Log("Ad shown");
}
