/*
 * Makes a breakable wall piece that reacts to collisions with objects tagged ball or drill. It
 * also has its own copy of the grey looping highlight. Strong hits first swap in the damaged
 * sprite and then destroy the brick. Destroying hides the sprite, removes the collider and shows
 * the debris animation. The objective code reads isDestroyed.
 */
using UnityEngine;
using System.Collections;

public class Brick : MonoBehaviour {

	public SpriteRenderer		spriteRenderer;
	public BoxCollider2D		boxCollider;
	public Sprite				brickDamaged;
	public AudioSource			hitAudioSource;
	public AudioSource			destroyAudioSource;
	public GameObject			brickAnimation;

	/// <summary>
	/// Drill budget: each drill hit faster than 2 loses 100. At 500 (the sixth hit) the brick is
	/// damaged, and at 0 (the eleventh) it is destroyed.
	/// </summary>
	private int					damagePoints = 1000;
	private bool 				damaged = false;
	private bool 				destroyed = false;

	///
	//	ANIMATION NEEDED VARIABLES
	///
	private bool 				runLoopingAnimation = false;
	private bool 				animationFinished = false;
	private Coroutine 			loopingCoroutine;
	
	private Color 				animationColor = new Color(0.667f, 0.667f, 0.667f);

	void 						Start() {

		// Muting both sources here lets the play calls below stay unconditional.
		if (!GameManager.getInstance.SETTING_SOUND_ENABLED) {

			hitAudioSource.mute = true;
			destroyAudioSource.mute = true;
		}
	}

	void 						Update() {
			 
		runAnimation();
	}

	private void 				OnCollisionEnter2D(Collision2D coll) {

		if (coll.gameObject.tag == "ball") {

			float speed = coll.relativeVelocity.magnitude;

			// Contacts under 1 are ignored. Speeds from 1 up to 3 only play the hit sound.
			if (speed >= 1F) {

				if (speed >= 3F) {

					if (!damaged) {

						damageBrick();

					} else {

						// A second hard ball hit destroys an already damaged brick, so two ball
						// hits at 3 or more remove it.
						destroyBrick();
					}

				} else {

					hitAudioSource.Play();
				}
			}

		} else if (coll.gameObject.tag == "drill") {

			float speed = coll.relativeVelocity.magnitude;

			if (speed >= 1F) {

				if (speed > 2F) {

					// Only the exact values 500 and 0 trigger a change. Other values fall through
					// to the decrement, and after 0 the count goes negative with no further
					// effect.
					switch (damagePoints) {

					case 500:

						if (!damaged) {

							damageBrick();
						}

						break;
					case 0:

						destroyBrick();

						break;

					}

					damagePoints -= 100;

				} else {

					hitAudioSource.Play();
				}
			}
		}
	}

	public void 				startLoopingAnimation() {

		runLoopingAnimation = true;
		loopingCoroutine = StartCoroutine(loopingAnimation());
	}

	public void 				stopLoopingAnimation() {

		runLoopingAnimation = false;
		StopCoroutine(loopingCoroutine);

		spriteRenderer.color = Color.white;
	}

	private void 				damageBrick() {

		spriteRenderer.sprite = brickDamaged;
		damaged = true;

		hitAudioSource.Play();
	}

	private void 				destroyBrick() {

		spriteRenderer.enabled = false;
		// Removing the collider stops further collision callbacks from reaching this brick.
		Destroy(boxCollider);
		destroyAudioSource.Play();

		brickAnimation.SetActive(true);

		destroyed = true;
	}

	public bool 				isDestroyed() {
		return destroyed;
	}

	///
	//	ANIMATION NEEDED METHODS
	///

	private void				runAnimation() {

		// Restarts the cycle whenever the previous coroutine has flagged itself finished.
		if (runLoopingAnimation && animationFinished) {
			loopingCoroutine = StartCoroutine(loopingAnimation());
		}
	}

	IEnumerator loopingAnimation() {

		animationFinished = false;

		float progress = 0F;
		float increment = 0.19999999f;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(Color.white, animationColor, progress);
			progress += increment;

			yield return new WaitForSeconds(0.02F);
		}

		progress = 0F;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(animationColor, Color.white, progress);
			progress += increment;

			yield return new WaitForSeconds(0.02F);
		}

		animationFinished = true;
	}
}
