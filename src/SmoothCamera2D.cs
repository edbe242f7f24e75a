/*
 * Moves a camera toward a chase target each frame with SmoothDamp, keeping it inside a box that
 * runs from initialX and 0 up to the limits set by setBoundX, and can add a random shake that
 * fades out. setChaseTarget must be called before onUpdate. setBoundX should be called too, since
 * both upper limits start at zero.
 */
using UnityEngine;

public class SmoothCamera2D {
	private Camera camera;
	private Transform chaseTarget;
	private float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;

	//screen shake config
	private bool shaking = false;
	private float elapsed = 0f;
	private float duration = 0.3f;
	private float magnitude = .1f;
	private Vector3 originalCamPos;

	//Camera Clamping
	float boundX;
	float boundY;
	float initialX;

	public SmoothCamera2D(Camera camera) {
		this.camera = camera;
		initialX = GameManager.getInstance.screenHalfWidth - 6.4f; //screen standart size is 19.2 and left wall is on 3.2

		//GameManager.getInstance.screenHalfWidth denotes the game screen width on different resolution
	}

	public void onStart() {
		camera.transform.position = new Vector3(0, 0, -10f);
	}

	public void onUpdate() {
		//Camera follows character at current x
		//ie so the camera's y is not the same as the character's y
		Vector3 point = camera.WorldToViewportPoint(chaseTarget.position);
		// The target minus the world point at viewport centre, taken at the target's depth, is how
		// far the camera must move to centre the target.
		Vector3 delta = chaseTarget.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
		Vector3 destination = camera.transform.position + delta;

		if (shaking) {
			originalCamPos = camera.transform.position;
			elapsed += Time.deltaTime;
			if (elapsed < duration) {
				float percentComplete = elapsed / duration;
				// damper stays 1 for the first 75% of the shake, then falls linearly to 0: at
				// 87.5% the clamp gets 4*0.875-3 = 0.5, so damper is 0.5.
				float damper = 1.0f - Mathf.Clamp (4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				
				// map value to [-1, 1]
				float x = Random.value * 2.0f - 1.0f;
				float y = Random.value * 2.0f - 1.0f;
				x *= magnitude * damper;
				y *= magnitude * damper;
				
				// The shaken position is clamped like the follow target, and SmoothDamp below
				// starts from it, so the jitter is eased back rather than overwritten.
				camera.transform.position = new Vector3(Mathf.Clamp(originalCamPos.x + x, initialX, boundX), Mathf.Clamp(originalCamPos.y + y, 0f, boundY), originalCamPos.z);
			} else {
				camera.transform.position = originalCamPos;
                elapsed = 0f;
                shaking = false;
			}
		}

		//CLAMP
		float clampedX = Mathf.Clamp (destination.x, initialX, boundX);
		float clampedY = Mathf.Clamp (destination.y, 0f, boundY);
		destination = new Vector3(clampedX, clampedY, destination.z);

		//Camera follows near the player
		camera.transform.position = Vector3.SmoothDamp (camera.transform.position, destination, ref velocity, dampTime);
	}

	public void setChaseTarget(Transform chaseTarget) {
		this.chaseTarget = chaseTarget;
	}

	public void shake(float duration, float magnitude) {
		this.duration = duration;
		this.magnitude = magnitude;
		elapsed = 0;
        shaking = true;
	}

	public void setDirectPosition(Vector3 vector) {
		Vector3 position = vector;
		position.z = camera.transform.position.z;
		camera.transform.position = position;
	}

	public void setBoundX(float boundX, float boundY) {
		// Stored limits are the level edge minus half the screen, so the camera centre stops where
		// the screen edge meets the level edge.
		this.boundX = boundX - GameManager.getInstance.screenHalfWidth;
		this.boundY = boundY - GameManager.getInstance.screenHalfHeight;
	}
}
