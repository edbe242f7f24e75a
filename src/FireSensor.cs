/*
 * Models a fire with 20 levels that water particles wear down and that grows back when left alone.
 * Every tenth particle hit lowers the fire one level, shrinking its emission, its particle speed
 * and its trigger box. After 3 seconds without water, one level comes back each time more than
 * increaseFireEverySeconds pass, up to 20. At level 0 the object moves far below to (0, -15) and
 * stays extinguished.
 */
using UnityEngine;

public class FireSensor : MonoBehaviour {

    public int increaseFireEverySeconds = 1;
    public BoxCollider2D sensor;
    public ParticleSystem fireParticleSystem;
    public ParticleSystem smokeParticleSystem;

    private float startRate = 30;
	private int fireLevel = 20;
	private int hitCounter;
	private ParticleSystem.EmissionModule fireEmission;
	private ParticleSystem.EmissionModule smokeEmission;
    private Vector2 tempOffset;
	private Vector2 tempSize;
	private float timeSinceWaterContact;
	private float secondsElapsed;
	private bool extinguished;

	private void Start()
	{
		fireEmission = fireParticleSystem.emission;
		smokeEmission = smokeParticleSystem.emission;
	}

	private void Update()
	{
		if (! extinguished)
		{
			if (Time.time - timeSinceWaterContact >= 3)
			{
				secondsElapsed += Time.deltaTime;
				if (secondsElapsed > increaseFireEverySeconds)
				{
					increaseFire();
					secondsElapsed = 0;
				}
			}
		}
	}

	private void OnParticleCollision(GameObject other)
	{
		hitCounter++;
		if (hitCounter == 10)
		{
			reduceFire();
			hitCounter = 0;
		}
		timeSinceWaterContact = Time.time;
	}

	private void reduceFire()
	{		
		// The rate falls 1.5 per level, so starting from 30 at level 20 it reaches exactly 0 at
		// level 0.
		startRate -= 1.5f;
		ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve(startRate);
		fireEmission.rate = rate;
		smokeEmission.rate = rate;
		
		// Lowering the offset by 0.03 while cutting the height by 0.06 keeps the box's bottom edge
		// in place and lowers only its top.
		tempOffset = sensor.offset;
		tempOffset.y -= 0.03f;
		sensor.offset = tempOffset;
		tempSize = sensor.size;
		tempSize.y -= 0.06f;
		sensor.size = tempSize;

		if (fireParticleSystem.startSpeed > 1)
		{
			fireParticleSystem.startSpeed -= 0.1f;
			smokeParticleSystem.startSpeed -= 0.125f;
		}
		fireLevel--;
		if (fireLevel == 0)
		{
			gameObject.transform.position = new Vector2(0, -15);
			extinguished = true;
		}
	}

	private void increaseFire()
	{
		if (fireLevel < 20)
		{
			startRate += 1.5f;
			ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve(startRate);
			fireEmission.rate = rate;
			smokeEmission.rate = rate;
			
			tempOffset = sensor.offset;
			tempOffset.y += 0.03f;
			sensor.offset = tempOffset;
			tempSize = sensor.size;
			tempSize.y += 0.06f;
			sensor.size = tempSize;

			// Speed only grows while it is below 3.32, matching the floor of 1 in reduceFire.
			if (fireParticleSystem.startSpeed < 3.32f)
			{
				fireParticleSystem.startSpeed += 0.1f;
				smokeParticleSystem.startSpeed += 0.125f;
			}
			fireLevel++;
		}
	}

	public bool isExtinguished()
	{
		return extinguished;
	}

	public void setIncreaseRate(int rate)
	{
		increaseFireEverySeconds = rate;
	}
}
