/*
 * Horizontal two-button control: while it is held, the side of the container the finger is on
 * picks left or right, lights that button and sends -1 or 1 to the game scene; releasing dims both
 * and stops the current vehicle.
 */
using UnityEngine;

public class LeftRightController : BaseController {
	private bool clicked;
	private GameObject leftRightContainer;
	private GameScene gameScene;

	private SpriteRenderer leftSpriteRenderer;
	private SpriteRenderer rightSpriteRenderer;

	private Color leftTempColor;
	private Color rightTempColor;

	public LeftRightController(GameObject leftRightContainer, GameObject leftButton, GameObject rightButton, GameScene gameScene) {
		this.leftRightContainer = leftRightContainer;
		this.gameScene = gameScene;

		leftSpriteRenderer = leftButton.GetComponent<SpriteRenderer>();
		rightSpriteRenderer = rightButton.GetComponent<SpriteRenderer>();

		leftTempColor = leftSpriteRenderer.color;
		rightTempColor = rightSpriteRenderer.color;

		Utils.setAlpha(rightSpriteRenderer, rightTempColor, 0.7f);
		Utils.setAlpha(leftSpriteRenderer, leftTempColor, 0.7f);
	}

	public void onGetMouseButtonDown() {
		// Pressing only arms the control; the buttons light up in the held updates once a side is
		// known.
		clicked = true;
	}

	public void onGetMouseButtonUp() {
		clicked = false;

		Utils.setAlpha(rightSpriteRenderer, rightTempColor, 0.7f);
		Utils.setAlpha(leftSpriteRenderer, leftTempColor, 0.7f);

		// Release always stops the vehicle, whichever side was held.
		gameScene.stopCurrentVehicle();
	}

	public void onGetMouseButton(Vector2 mousePos2D) {
		if(clicked) {
			float displacementX = mousePos2D.x - leftRightContainer.transform.position.x;

			// A touch exactly on the container's x counts as left and sends -1.
			if(displacementX > 0) {
				Utils.setAlpha(rightSpriteRenderer, rightTempColor, 1f);
				Utils.setAlpha(leftSpriteRenderer, leftTempColor, 0.7f);
				gameScene.handleLeftRightController(1f);
			}
			else {
				Utils.setAlpha(rightSpriteRenderer, rightTempColor, 0.7f);
				Utils.setAlpha(leftSpriteRenderer, leftTempColor, 1f);

				gameScene.handleLeftRightController(-1f);
			}
		}
	}
}
