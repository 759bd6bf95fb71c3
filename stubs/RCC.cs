// Plain stand-ins for the car-physics package's controller, AI driver and camera; they drive nothing.
// The car's speed is what the scene gives it.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public float speed;
}

public class RCCAICarController : MonoBehaviour { }

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
}
