/*
 * Vertical counterpart of the left/right control: while it is held, the finger's y relative to the
 * container chooses up or down, lights that button and sends 1 or -1 to the game scene; releasing
 * dims both buttons and stops the current vehicle line.
 */
using UnityEngine;

public class UpDownController : BaseController {
    private bool clicked;
	private GameObject upDownContainer;
	private GameScene gameScene;

	private SpriteRenderer upSpriteRenderer;
	private SpriteRenderer downSpriteRenderer;

	private Color upTempColor;
	private Color downTempColor;

	public UpDownController(GameObject upDownContainer, GameObject upButton, GameObject downButton, GameScene gameScene) {
		this.upDownContainer = upDownContainer;
		this.gameScene = gameScene;

		upSpriteRenderer = upButton.GetComponent<SpriteRenderer>();
		downSpriteRenderer = downButton.GetComponent<SpriteRenderer>();

		upTempColor = upSpriteRenderer.color;
		downTempColor = downSpriteRenderer.color;

        Utils.setAlpha(upSpriteRenderer, upTempColor, 0.7f);
        Utils.setAlpha(downSpriteRenderer, downTempColor, 0.7f);
	}

	public void onGetMouseButtonDown() {
		// This only arms the control; no button brightens until the first held update picks a
		// side.
		clicked = true;
	}

	public void onGetMouseButtonUp() {
		clicked = false;

        Utils.setAlpha(upSpriteRenderer, upTempColor, 0.7f);
        Utils.setAlpha(downSpriteRenderer, downTempColor, 0.7f);

		// This is sent on every release, even if no held update ran.
		gameScene.stopCurrentVehicleLine();
	}

	public void onGetMouseButton(Vector2 mousePos2D) {
		if(clicked) {
			float displacementY = mousePos2D.y - upDownContainer.transform.position.y;

			// A touch level with the container's center counts as down and sends -1.
			if(displacementY > 0) {
                Utils.setAlpha(upSpriteRenderer, upTempColor, 1f);
                Utils.setAlpha(downSpriteRenderer, downTempColor, 0.7f);
				gameScene.handleUpDownController(1f);
			}
			else {
                Utils.setAlpha(upSpriteRenderer, upTempColor, 0.7f);
                Utils.setAlpha(downSpriteRenderer, downTempColor, 1f);

				gameScene.handleUpDownController(-1f);
			}
		}
	}
}
