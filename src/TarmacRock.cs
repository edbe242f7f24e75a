/*
 * A rock the roller grinds away: while a moving roller touches it, its horizontal scale shrinks
 * over time until it vanishes. Collision callbacks keep a damage flag up to date, and Update
 * advances the timer and the scale. A separate grey flash coroutine loops on its own until the
 * rock is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TarmacRock : MonoBehaviour {
    
    public AudioSource audioSource;
	public SpriteRenderer spriteRenderer;
	public Rigidbody2D body;
	public PolygonCollider2D rockCollider;

	private Vector3 scale = new Vector3(0.4f, 0.3f, 1);
	private Color animationColor = new Color(0.667f, 0.667f, 0.667f);
	private Roller roller;
	private bool applyDamage;
	private bool destroyed;
	private float secondsElapsed;
	private bool runLoopingAnimation;
	private bool animationFinished;
	private Coroutine loopingCoroutine;

	private void Start()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
		roller = GameReferencesManager.getInstance.getRoller();
	}

	void Update()
	{
		if (! destroyed)
		{
			runAnimation();
			if (applyDamage)
			{
				secondsElapsed += Time.deltaTime;
				// Scale falls 0.2 per second from 0.4. After 0.5 s it is 0.3, and at 1.5 s it
				// reaches 0.1 and the rock is destroyed. The timer is not reset when contact ends,
				// so progress carries over to the next contact.
				float interpolatedScaleX = -0.2f * secondsElapsed + 0.4f;
				if (interpolatedScaleX <= 0.1f)
				{
					destroyRock();
				}
				else
				{
					scaleRock(interpolatedScaleX);
				}
			}
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "roll")
		{
			// This is read again on every contact frame, so a roller that stops while still
			// touching stops the damage.
			applyDamage = roller.isMoving();
		}
	}

	private void runAnimation()
	{
		if (runLoopingAnimation && animationFinished)
		{
			loopingCoroutine = StartCoroutine(loopingAnimation());
		}
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "roll")
		{
			applyDamage = false;
		}
	}

	public void startLoopingAnimation()
	{
		runLoopingAnimation = true;
		loopingCoroutine = StartCoroutine(loopingAnimation());
	}

	public void stopLoopingAnimation()
	{
		runLoopingAnimation = false;
		if (loopingCoroutine != null)
		{
			StopCoroutine(loopingCoroutine);
		}
		spriteRenderer.color = Color.white;
	}

	private void scaleRock(float scaleX)
	{
		scale.x = scaleX;
		transform.localScale = scale;
	}

	private void destroyRock()
	{
		stopLoopingAnimation();
		audioSource.Play();
		spriteRenderer.enabled = false;
		Destroy(body);
		Destroy(rockCollider);
		// Setting destroyed stops all further Update work, including restarting the flash.
		destroyed = true;
	}

	private IEnumerator loopingAnimation()
	{
		animationFinished = false;
		float progress = 0.0f;
		float increment = 0.19999999f;
		while (progress < 1.0f)
		{
			spriteRenderer.color = Color.Lerp(Color.white, animationColor, progress);
			progress += increment;
			// Waits here are 0.02 s, so this flash runs about twice as fast as the loadable
			// vehicle's.
			yield return new WaitForSeconds(0.02f);
		}
		progress = 0.0f;
		while (progress < 1.0f)
		{
			spriteRenderer.color = Color.Lerp(animationColor, Color.white, progress);
			progress += increment;
			yield return new WaitForSeconds(0.02f);
		}
		animationFinished = true;
	}

	public bool isDestroyed()
	{
		return destroyed;
	}
}
