/*
 * Raises its parent by 0.002 units for each particle hit until the cached height reaches maxY,
 * then stays filled. Starting from y 0 with maxY 0.1, that takes about 50 hits.
 */
using UnityEngine;

public class CementSensor : MonoBehaviour {

    public Transform parentTransform;
	public float maxY;

	private Vector2 pos;
	private bool filled;

	private void Start()
	{
		pos = parentTransform.position;
	}

	private void OnParticleCollision(GameObject other)
	{
		if (! filled)
		{
			if (pos.y >= maxY)
			{
				filled = true;
			}
			else
			{
				pos.y += 0.002f;
				parentTransform.position = pos;
			}
		}
	}

	public bool isFilled()
	{
		return filled;
	}

	public void setMaxY(float maxY)
	{
		this.maxY = maxY;
	}
}
