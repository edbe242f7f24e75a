/*
 * Localizes the exit window by picking a font and button font size from the language code, then
 * filling its four labels from the TextLoader. A code outside all three groups keeps the fonts and
 * sizes set in the scene but still receives the texts.
 */
using UnityEngine;
using TMPro;

public class ExitWindow : MonoBehaviour {

    public MenuScene menuScene;
    public TextMeshPro exitText;
    public TextMeshPro exitButtonText;
    public TextMeshPro rateButtonText;
    public TextMeshPro continueButtonText;

    /// <summary>
    /// Called by the owning scene, since no Unity callback here runs it; menuScene is needed only
    /// for the default-font group.
    /// </summary>
    public void initText() {
        var gameManager = GameManager.getInstance;
        var textLoader = gameManager.getTextLoader();

        if ( gameManager.SETTING_LANGUAGE == "sp" || gameManager.SETTING_LANGUAGE == "de" || gameManager.SETTING_LANGUAGE == "tr" || gameManager.SETTING_LANGUAGE == "po" || gameManager.SETTING_LANGUAGE == "tl" ) {
            var font = gameManager.secondaryFont;
            exitText.font = font;
            exitButtonText.font = font;
            rateButtonText.font = font;
            continueButtonText.font = font;
            // These languages use size 3 for the two wider buttons, and "ru" below drops them to
            // 2.
            rateButtonText.fontSize = 3;
            continueButtonText.fontSize = 3;
        }

        if (gameManager.SETTING_LANGUAGE == "ru") {
            var font = gameManager.secondaryFont;
            exitText.font = font;
            exitButtonText.font = font;
            rateButtonText.font = font;
            continueButtonText.font = font;
            rateButtonText.fontSize = 2;
            continueButtonText.fontSize = 2;
        }

        if (gameManager.SETTING_LANGUAGE == "gb" || gameManager.SETTING_LANGUAGE == "pl" || gameManager.SETTING_LANGUAGE == "it" || gameManager.SETTING_LANGUAGE=="fr") { //display default-alpha
            // This group takes its font from MenuScene instead of GameManager.
            var font = menuScene.defaultFont;
            exitText.font = font;
            exitButtonText.font = font;
            rateButtonText.font = font;
            continueButtonText.font = font;
            rateButtonText.fontSize = 3;
            continueButtonText.fontSize = 3;
        }
        exitText.text = textLoader.EXIT_TEXT;
        exitButtonText.text = textLoader.BUTTON_EXIT;
        rateButtonText.text = textLoader.BUTTON_RATE;
        continueButtonText.text = textLoader.BUTTON_CONTINUE;
    }
}
