/*
 * Grab button that brightens while touched and passes grabs to the game scene, either once per
 * press or repeatedly while held, depending on pressing mode.
 */
using UnityEngine;

public class CatchController : BaseController {
    private GameScene gameScene;
    private SpriteRenderer spriteRenderer;
    private bool clicked;
    private bool pressingMode;

    private Color tempColor;

    public CatchController(GameScene gameScene, SpriteRenderer spriteRenderer) {
        this.gameScene = gameScene;
        this.spriteRenderer = spriteRenderer;

        tempColor = spriteRenderer.color;
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }

    public void onGetMouseButtonDown() {
        clicked = true;

        Utils.setAlpha(spriteRenderer, tempColor, 1f);

        // Outside pressing mode a grab fires once per press; in pressing mode the held updates
        // below repeat it instead.
        if(!pressingMode) {
            gameScene.handleCatchButton();
        }
    }

    public void onGetMouseButtonUp() {
        clicked = false;

        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);

        // Only pressing mode sends a release call, so a single-shot grab has no matching up event.
        if(pressingMode) {
            gameScene.handleCatchButtonUp();
        }
    }

    public void onGetMouseButton(Vector2 mousePos2D) {
        if(pressingMode && clicked) {
            gameScene.handleCatchButton();
        }
    }

    public void setSprite(Sprite s) {
        spriteRenderer.sprite = s;
    }

    public void setPressingMode(bool pressingMode) {
        this.pressingMode = pressingMode;
    }
}
