/*
 * Sets the bonus popup's close label from the text loader and, for some language codes, gives all
 * three labels GameManager's secondary font, with Russian also shrinking them. BonusLevelIcon
 * calls setTexts to fill the continue and description labels before it shows the popup.
 */
using UnityEngine;
using TMPro;

public class BonusPopup : MonoBehaviour {

    public TextMeshPro continueText;
    public TextMeshPro closeText;
    public TextMeshPro descriptionText;

    private TextLoader textLoader;

    void Awake() {
        textLoader = GameManager.getInstance.getTextLoader();
        closeText.text = textLoader.CLOSE_BUTTON;

        var gameManager = GameManager.getInstance;
        if (gameManager.SETTING_LANGUAGE == "tl" || gameManager.SETTING_LANGUAGE == "sp" || gameManager.SETTING_LANGUAGE == "de" || gameManager.SETTING_LANGUAGE == "tr" || gameManager.SETTING_LANGUAGE == "po") {
            var newFont = gameManager.secondaryFont;

            closeText.font = newFont;
            continueText.font = newFont;
            descriptionText.font = newFont;
        }

        if(gameManager.SETTING_LANGUAGE == "ru") {
            var newFont = gameManager.secondaryFont;
            closeText.font = newFont;
            continueText.font = newFont;
            descriptionText.font = newFont;

            // Only "ru" gets size 3; the other secondary-font languages keep the sizes set in the
            // scene.
            closeText.fontSize = 3;
            continueText.fontSize = 3;
            descriptionText.fontSize = 3;
        }

    }

    public void setTexts(string continueText, string descriptionText) {
        // The parameters share the fields' names, so this. is needed to reach the labels.
        this.continueText.text = continueText;
        this.descriptionText.text = descriptionText;
    }
}
