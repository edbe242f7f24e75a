/*
 * Pause button that brightens while touched and, on each press, calls the menu controller's
 * back-button handler; release dims it again.
 */
using UnityEngine;

public class PauseController : BaseController {
    private GameScene gameScene;
    private SpriteRenderer spriteRenderer;
    private Color tempColor;

    /// <summary>
    /// The GameObject parameter is the button that this controller dims and brightens.
    /// </summary>
    public PauseController(GameObject pauseButton, GameScene gameScene) {
        this.gameScene = gameScene;
        spriteRenderer = pauseButton.GetComponent<SpriteRenderer>();
        tempColor = spriteRenderer.color;

        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }

    public void onGetMouseButtonDown() {
        Utils.setAlpha(spriteRenderer, tempColor, 1f);
         
        gameScene.getMenuController().onBackButtonPressed();
     }

    public void onGetMouseButtonUp() {
        Utils.setAlpha(spriteRenderer, tempColor, 0.7f);
    }
}
