/*
 * Switch button: each press brightens it and asks the game scene to switch vehicles once; release
 * restores the dimmed alpha.
 */
using UnityEngine;

public class SwitchController : BaseController {
    private GameScene gameScene;
    private SpriteRenderer spriteRenderer;
    private Color tempColor;

    public SwitchController(GameObject switchButton, GameScene gameScene) {
        this.gameScene = gameScene;
        spriteRenderer = switchButton.GetComponent<SpriteRenderer>();
        // The color is captured once, so the dim and bright states both start from the sprite's
        // starting color.
        tempColor = spriteRenderer.color;

        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }

    public void onGetMouseButtonDown() {
        Utils.setAlpha(spriteRenderer, tempColor, 1f);

        gameScene.handleSwitchVehicle();
    }

    public void onGetMouseButtonUp() {
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }
}
