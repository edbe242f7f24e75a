/*
 * Help button: pressing it brightens the sprite and opens the game scene's objectives window;
 * releasing dims it again.
 */
using UnityEngine;

public class HelpController : BaseController {
    private GameScene gameScene;
    private SpriteRenderer spriteRenderer;
    private Color tempColor;

    public HelpController(GameObject helpButton, GameScene gameScene) {
        this.gameScene = gameScene;
        spriteRenderer = helpButton.GetComponent<SpriteRenderer>();
        tempColor = spriteRenderer.color;

        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }

    public void onGetMouseButtonDown() {
        Utils.setAlpha(spriteRenderer, tempColor, 1f);

        // This fires once per press; holding the finger down does not reopen the window.
        gameScene.objectivesWindow.handleShow();
    }

    public void onGetMouseButtonUp() {
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }
}
