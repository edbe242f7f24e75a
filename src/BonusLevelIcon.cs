/*
 * Shows one bonus level slot on the level selection screen as locked or unlocked, and unlocks it
 * on request. When the slot is unlocked, a press stores its level and world IDs on GameManager and
 * loads scene 2. When it is locked, a press fills the shared BonusPopup with texts chosen by
 * levelID and opens the window's popup. Confirming that popup calls onContinuePressed: 1001 and
 * 1003 open a URL and unlock at once, while 1002 shows a rewarded ad and unlocks only when the ad
 * reports Finished.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Advertisements;

public class BonusLevelIcon : MonoBehaviour {

    public TextMeshPro number;
    public Sprite levelLocked;
    public Sprite level1;
    public int levelID;
    public int worldID;
    public LevelSelectionWindow levelSelectionWindow;
    public BonusPopup bonusPopup;

    /// <summary>
    /// Set by setup and unlock, and read by onPressed to choose between loading the level and
    /// opening the popup.
    /// </summary>
    private bool locked;
    private SpriteRenderer spriteRenderer;
    private TextLoader textLoader;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // GameManager's instance has to exist by the time Awake runs, or this line fails.
        textLoader = GameManager.getInstance.getTextLoader();
    }

    //Setup LEVEL or LOCKED UI
    public void setup(bool unlocked) {
        if (!unlocked) {
            spriteRenderer.sprite = levelLocked;
            number.gameObject.SetActive(false);
            locked = true;

        } else {
            unlock();
        }
    }

    private void unlock() {
        spriteRenderer.sprite = level1;
        number.gameObject.SetActive(true);
        locked = false;
    }

    public void onPressed(GameManager gameManager) {
        if (!locked) {
            gameManager.setLevelWorldID(levelID, worldID);
            gameManager.menuMusic.Stop();
            SceneAnimator.loadLevel(2, 0.6f, 0.6f, Color.black);

        } else {
            // A locked levelID other than 1001 to 1003 leaves the popup texts as they were, but
            // the popup below still opens.
            switch (levelID) {
                case 1001:
                    bonusPopup.setTexts(textLoader.BONUS_LIKE, textLoader.BONUS_FOLLOW_INSTAGRAM_INFO);
                    break;
                case 1002:
                    bonusPopup.setTexts(textLoader.BONUS_WATCH, textLoader.BONUS_WATCH_ADD_INFO);
                    break;
                case 1003:
                    bonusPopup.setTexts(textLoader.BONUS_LIKE, textLoader.BONUS_LIKE_FB_INFO);
                    break;
            }

            levelSelectionWindow.popup.SetActive(true);
        }
    }

    public void onContinuePressed() {
        switch (levelID) {
            case 1001: //bonus link to instagram
                Application.OpenURL("instagram://user?username=example.studio");
                // The slot unlocks right after the URL call, whether or not the link actually
                // opened.
                unlock();
                levelSelectionWindow.popup.SetActive(false);
                GameManager.getInstance.unlockBonus1();
                break;
            case 1002: //video ad
                ShowRewardedAd();
                break;
            case 1003: //bonus link to facebook
                Application.OpenURL("fb://page/FACEBOOK_PAGE_ID");
                unlock();
                levelSelectionWindow.popup.SetActive(false);
                GameManager.getInstance.unlockBonus3();
                break;
        }
    }

    public void ShowRewardedAd() {
        // If no ad is ready, nothing happens and the popup stays open.
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult2 };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult2(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                unlock();
                // Only the GameManager flag is set here, so displayBonus shows the slot unlocked
                // the next time it runs.
                GameManager.getInstance.bonusLevel2Unlocked = true;

                levelSelectionWindow.popup.SetActive(false);
                break;
            // Skipped and Failed leave the slot locked and the popup open.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
