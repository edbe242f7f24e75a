/*
 * The main menu. World buttons open the level selection window for their world or for the bonus
 * levels; the language window opens at the first start and from the language button, and a chosen
 * language reloads the menu so that every text in it is read again. Music and sound buttons toggle
 * the settings, the settings button opens the controller settings, and the back key closes what is
 * open or else asks to leave through the exit window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MenuScene : BaseScene {

    /// <summary>
    /// Used for languages that are not in usesSecondaryFont's list.
    /// </summary>
    public TextMeshProFont defaultFont;

    public LevelSelectionWindow levelSelectionWindow;
    public ExitWindow exitWindow;
    public GameObject languageWindow;
    public TextMeshPro languageTitle;

    public WorldTextButton world1Button;
    public WorldTextButton world2Button;
    public WorldTextButton bonusButton;
    public TextMeshPro world1Text;
    public TextMeshPro world2Text;
    public TextMeshPro bonusText;

    public SpriteRenderer musicRenderer;
    public SpriteRenderer soundRenderer;

    private GameManager gameManager;
    /// <summary>
    /// The world button touched at TouchPhase.Began; null while no press is being followed.
    /// </summary>
    private WorldTextButton pressedButton;

    /// <summary>
    /// Fills BaseScene's musicClip and soundClips from GameManager; toggleMusic and toggleSound
    /// later mute these same sources.
    /// </summary>
    void Awake() {
        gameManager = GameManager.getInstance;
        musicClip = gameManager.menuMusic;
        soundClips.Add(gameManager.clickSound);
    }

    public override void onStart() {
        initText();
        showAudioSettings();
        exitWindow.gameObject.SetActive(false);
        // The language window opens by itself only until a language has been selected.
        languageWindow.SetActive(!gameManager.languageSelected);
    }

    public override void onUpdate() {
        // Only the first touch is read; with no touch the frame does nothing.
        if (Input.touchCount == 0) {
            return;
        }

        Touch touch = Input.GetTouch(0);
        Vector3 wp = Camera.main.ScreenToWorldPoint(touch.position);
        // A ray with zero direction tests just the touched point, giving the collider under the
        // finger or a null transform.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(wp.x, wp.y), Vector2.zero);

        // A world button acts when the finger is lifted over it; the other buttons on touch.
        if (touch.phase == TouchPhase.Began) {
            WorldTextButton button = hit.transform != null ? hit.transform.GetComponent<WorldTextButton>() : null;

            // While any window is open a world button is not tracked; its touch falls through to
            // handleButton by its object name like any other collider.
            if (button != null && !anyWindowOpen()) {
                pressedButton = button;
                button.onFingerPressed();
            } else if (hit.transform != null) {
                handleButton(hit.transform.gameObject.name);
            }
        } else if (pressedButton != null && touch.phase == TouchPhase.Moved) {
            pressedButton.onFingerMoved();
        } else if (pressedButton != null && touch.phase == TouchPhase.Ended) {
            pressedButton.onFingerReleased();

            // A world opens only if the finger is lifted over the same button it pressed; lifting
            // elsewhere just releases it, and the tracked button is cleared either way.
            if (hit.transform == pressedButton.transform) {
                openWorld(pressedButton);
            }
            pressedButton = null;
        }
    }

    /// <summary>
    /// Each press closes one layer, innermost first: exit window, level popup, level selection,
    /// then language window; with nothing open it shows the exit window.
    /// </summary>
    public override void onBackButtonPressed() {
        if (exitWindow.gameObject.activeSelf) {
            exitWindow.gameObject.SetActive(false);
        } else if (levelSelectionWindow.popup.activeSelf) {
            levelSelectionWindow.popup.SetActive(false);
        } else if (levelSelectionWindow.gameObject.activeSelf) {
            levelSelectionWindow.gameObject.SetActive(false);
        } else if (languageWindow.activeSelf) {
            languageWindow.SetActive(false);
        } else {
            exitWindow.initText();
            exitWindow.gameObject.SetActive(true);
        }
    }

    private bool anyWindowOpen() {
        return levelSelectionWindow.gameObject.activeSelf || exitWindow.gameObject.activeSelf || languageWindow.activeSelf;
    }

    /// <summary>
    /// Only the topmost open window's buttons respond, checked as exit, language, then level
    /// selection; the main buttons work only when none of these is open, and unknown names are
    /// ignored.
    /// </summary>
    private void handleButton(string name) {
        if (exitWindow.gameObject.activeSelf) {
            switch (name) {
                case "exitButton": Application.Quit(); break;
                // Opens the Android store page through the market scheme for this app's own
                // identifier.
                case "rateButton": gameManager.playButtonClickSound(); Application.OpenURL("market://details?id=" + Application.identifier); break;
                case "continueButton": gameManager.playButtonClickSound(); exitWindow.gameObject.SetActive(false); break;
            }
        } else if (languageWindow.activeSelf) {
            switch (name) {
                case "gb":
                case "pl":
                // The button names are the language codes handed to chooseLanguage.
                case "ru": chooseLanguage(name); break;
            }
        } else if (levelSelectionWindow.gameObject.activeSelf) {
            // Close is ignored while the popup is open, so the popup has to be dismissed first,
            // for example with the back key.
            if (name == "close" && !levelSelectionWindow.popup.activeSelf) {
                gameManager.playButtonClickSound();
                levelSelectionWindow.gameObject.SetActive(false);
            }
        } else {
            switch (name) {
                case "language": gameManager.playButtonClickSound(); languageWindow.SetActive(true); break;
                case "music": toggleMusic(); break;
                case "sound": toggleSound(); break;
                // Scene 3 holds the controller settings; it loads after a half-second fade to
                // black and fades back in over another half second.
                case "settings": gameManager.playButtonClickSound(); SceneAnimator.loadLevel(3, 0.5f, 0.5f, Color.black); break;
            }
        }
    }

    private void openWorld(WorldTextButton button) {
        gameManager.playButtonClickSound();
        levelSelectionWindow.gameObject.SetActive(true);

        // World buttons are told apart by reference; any other tracked button opens the bonus
        // levels.
        if (button == world1Button) {
            // Passes the highest unlocked level of world 1 along with the world number.
            levelSelectionWindow.displayLevels(gameManager.world1MaxUnlockedLevel, 1);
        } else if (button == world2Button) {
            levelSelectionWindow.displayLevels(gameManager.world2MaxUnlockedLevel, 2);
        } else {
            levelSelectionWindow.displayBonus();
        }
    }

    /// <summary>
    /// The languages that the level scene writes with the secondary font load it here; the menu is
    /// then loaded again, so that every window reads its texts in the new language.
    /// </summary>
    private void chooseLanguage(string language) {
        gameManager.playButtonClickSound();
        gameManager.reloadLanguage(language);

        if (usesSecondaryFont(language)) {
            gameManager.loadSecondaryFont(language);
        }

        // The reload is immediate, with no SceneAnimator fade, unlike the settings button.
        SceneManager.LoadScene(1);
    }

    private bool usesSecondaryFont(string language) {
        // Codes in this list get GameManager's secondary font in initText; any other code, such as
        // gb, keeps defaultFont.
        return language == "tl" || language == "sp" || language == "de" || language == "ru" || language == "tr" || language == "po";
    }

    private void initText() {
        TextLoader textLoader = gameManager.getTextLoader();
        // One font, picked from the stored language setting, is applied to all four texts below.
        TextMeshProFont font = usesSecondaryFont(gameManager.SETTING_LANGUAGE) ? gameManager.secondaryFont : defaultFont;

        world1Text.text = textLoader.WORLD_MOUNTAINS;
        world2Text.text = textLoader.WORLD_DOCKS;
        bonusText.text = textLoader.WORLD_BONUS;
        languageTitle.text = textLoader.SELECT_LANGUAGE;

        world1Text.font = font;
        world2Text.font = font;
        bonusText.font = font;
        languageTitle.font = font;
    }

    private void toggleMusic() {
        // The new state is the inverse of the stored setting and is saved before the music is
        // touched.
        bool enabled = !gameManager.SETTING_MUSIC_ENABLED;
        gameManager.setMusicEnabled(enabled);

        // Music is muted rather than stopped, and started only if it is enabled and was not
        // already playing.
        musicClip.mute = !enabled;
        if (enabled && !musicClip.isPlaying) {
            musicClip.Play();
        }
        gameManager.playButtonClickSound();
        showAudioSettings();
    }

    private void toggleSound() {
        bool enabled = !gameManager.SETTING_SOUND_ENABLED;
        gameManager.setSoundEnabled(enabled);

        // Mutes every source in soundClips, which holds the click sound added in Awake, so later
        // clicks are silent while sound is off.
        foreach (AudioSource s in soundClips) {
            s.mute = !enabled;
        }
        gameManager.playButtonClickSound();
        showAudioSettings();
    }

    // A setting that is off shows its button dimmed.
    private void showAudioSettings() {
        // Alpha 1 when a setting is on, 0.5 when off; called in onStart and after each toggle.
        Utils.setAlpha(musicRenderer, musicRenderer.color, gameManager.SETTING_MUSIC_ENABLED ? 1f : 0.5f);
        Utils.setAlpha(soundRenderer, soundRenderer.color, gameManager.SETTING_SOUND_ENABLED ? 1f : 0.5f);
    }
}
