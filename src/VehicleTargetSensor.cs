/*
 * Moves its object to a given target point. Assigning a Vector2 to the position sets z to 0.
 */
using UnityEngine;

public class VehicleTargetSensor : MonoBehaviour {

	private float targetX;
	private float targetY;
	private Vector2 sensorPosition;

	private void Awake()
	{
		sensorPosition = transform.position;
	}

	public void setTarget(float targetX, float targetY)
	{
		sensorPosition.x = targetX;
		sensorPosition.y = targetY;
		transform.position = sensorPosition;
	}

	public GameObject getGameObject()
	{
		return gameObject;
	}
}
