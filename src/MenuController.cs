/*
 * Drives the in-level menu window: the pause screen and the end-of-level screens. The window lives
 * in world space and is moved to the camera when shown.
 */
using UnityEngine;

public class MenuController {

    private GameObject menuWindow;
    private GameObject guiLayer;
    private GameScene gameScene;
    private MenuWindow window;
    private bool paused;

    /// <summary>
    /// The MenuWindow component is looked up once here, so menuWindow must carry one before show
    /// calls setButtons on it.
    /// </summary>
    public MenuController(GameObject menuWindow, GameObject guiLayer, GameScene gameScene) {
        this.menuWindow = menuWindow;
        this.guiLayer = guiLayer;
        this.gameScene = gameScene;
        window = menuWindow.GetComponent<MenuWindow>();
    }

    /// <summary>
    /// Undoes everything the pause set: the GUI layer comes back, time runs at normal speed and the
    /// scene's paused flag is cleared.
    /// </summary>
    public void hide() {
        menuWindow.SetActive(false);
        guiLayer.SetActive(true);
        Time.timeScale = 1;
        gameScene.setLevelPaused(false);
        paused = false;
    }

    // Toggles the pause.
    public void onBackButtonPressed() {
        if (paused) {
            hide();
        } else {
            // A time scale of 0 freezes scaled-time updates such as ProgressClock's countdown
            // until hide sets it back to 1.
            Time.timeScale = 0;
            gameScene.setLevelPaused(true);
            paused = true;
            show(getTextLoader().LEVEL_PAUSED, true, true, true, false, true);
        }
    }

    /// <summary>
    /// Flags are back, restart, exit, share, skip: a completed level also offers back and share,
    /// world and bonus completion drop back, and failure offers skip instead of share.
    /// </summary>
    public void displayLevelComplete() {
        show(getTextLoader().LEVEL_COMPLETED, true, true, true, true, false);
    }

    public void displayWorldCompleted() {
        show(getTextLoader().LEVEL_WORLD_COMPLETED, false, true, true, true, false);
    }

    public void displayBonusComplete() {
        show(getTextLoader().LEVEL_COMPLETED, false, true, true, true, false);
    }

    public void displayLevelFailed() {
        show(getTextLoader().LEVEL_FAILED, false, true, true, false, true);
    }

    private void show(string title, bool back, bool restart, bool exit, bool share, bool skip) {
        guiLayer.SetActive(false);
        menuWindow.SetActive(true);

        // The window takes the main camera's x and y but keeps its own z, so it appears in view
        // wherever the camera has scrolled.
        Vector3 cameraPosition = Camera.main.transform.position;
        menuWindow.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, menuWindow.transform.position.z);

        gameScene.pauseText.text = title;
        window.setButtons(back, restart, exit, share, skip);
        // The skip label is rebuilt each time it is shown, so the remaining count is current.
        if (skip) {
            window.prepareSkipText();
        }
    }

    private TextLoader getTextLoader() {
        return GameManager.getInstance.getTextLoader();
    }
}
