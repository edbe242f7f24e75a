/*
 * Delete button: it brightens on touch and asks the game scene to delete a vehicle once per press,
 * then dims again on release.
 */
using UnityEngine;

public class DestroyController : BaseController {
    private GameScene gameScene;
    private Color tempColor;
    private SpriteRenderer spriteRenderer;

    public DestroyController(GameObject deleteButton, GameScene gameScene) {
        this.gameScene = gameScene;
        spriteRenderer = deleteButton.GetComponent<SpriteRenderer>();
        // The starting color is kept so every alpha change begins from it.
        tempColor = spriteRenderer.color;
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }

    public void onGetMouseButtonDown() {
        Utils.setAlpha(spriteRenderer, tempColor, 1f);

        gameScene.handleDeleteVehicle();
    }

    public void onGetMouseButtonUp() {
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }
}
