/*
 * Holds the menu window's buttons; MenuController switches each on or off per screen and has the
 * skip label filled with GameManager's remaining skip count.
 */
using TMPro;
using UnityEngine;

public class MenuWindow : MonoBehaviour {

    public GameObject backButton;
    public GameObject restartButton;
    public GameObject exitButton;
    public GameObject shareButton;
    public GameObject skipButton;
    public TextMeshPro skipText;

    public void setButtons(bool back, bool restart, bool exit, bool share, bool skip) {
        backButton.SetActive(back);
        restartButton.SetActive(restart);
        exitButton.SetActive(exit);
        shareButton.SetActive(share);
        skipButton.SetActive(skip);
    }

    // Shows the skip label with the number of skips left.
    public void prepareSkipText() {
        GameManager gameManager = GameManager.getInstance;
        TextLoader textLoader = gameManager.getTextLoader();
        // For example, a count of 2 gives the SKIP_LEVEL text followed by " (2)".
        skipText.text = textLoader.SKIP_LEVEL + " (" + gameManager.skipLevelCount + ")";
    }
}
