/*
 * Shows the current objective's message in GameScene's objectivesText. The message may hold
 * rich-text colour tags, which are kept.
 */
using UnityEngine;

public class ObjectivesWindow : MonoBehaviour {

    public GameObject panel;

    private string message = "";

    public void displayMessage(string message) {
        this.message = message;
        handleShow();
    }

    // Shows the last message again (help button).
    public void handleShow() {
        GameReferencesManager.getInstance.getGameScene().objectivesText.text = message;
        panel.SetActive(true);
    }

    public void handleOnSceneTouch() {
        panel.SetActive(false);
    }

    // Shows or hides the whole window; the panel keeps its own state.
    public void setActive(bool value) {
        gameObject.SetActive(value);
    }
}
