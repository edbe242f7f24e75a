/*
 * Runs the level selection window. It either lays out 24 level tiles for one world or shows the
 * three bonus slots. Each frame it raycasts mouse releases and routes them by the popup's state:
 * with the popup closed, a "level" tag loads the level and a "bonus" tag goes to that
 * BonusLevelIcon; with the popup open, the "back" and "ok" objects close it or confirm the bonus.
 * clickedBonus carries the slot from the first click to the confirming one.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelSelectionWindow : MonoBehaviour {

    public List<GameObject> levelIconObjects;
    public TextMeshPro closeText;
    public GameObject layerLevels;
    public GameObject layerBonus;
    public GameObject bonusPopup;
    public GameObject popup;
    public BonusLevelIcon bonus1;
    public BonusLevelIcon bonus2;
    public BonusLevelIcon bonus3;

    private GameManager gameManager;
    private List<LevelIcon> levelIcons;
    private BonusLevelIcon clickedBonus;

    void Awake() {
        gameManager = GameManager.getInstance;
        levelIcons = new List<LevelIcon>();
        foreach (GameObject g in levelIconObjects) {
            levelIcons.Add(g.GetComponent<LevelIcon>());
        }

        initText();

    }

    void Start() {
        // Awake has already run initText, so the window starts hidden with its labels ready.
        gameObject.SetActive(false);
        bonusPopup.SetActive(false);
    }

    private void initText() {
        // Unlike BonusPopup, "ru" is grouped here with the other secondary-font languages, and no
        // font size is changed.
        if(gameManager.SETTING_LANGUAGE == "tl" || gameManager.SETTING_LANGUAGE == "sp" || gameManager.SETTING_LANGUAGE == "de" || gameManager.SETTING_LANGUAGE=="ru" || gameManager.SETTING_LANGUAGE=="tr" || gameManager.SETTING_LANGUAGE == "po") {
            closeText.font = gameManager.secondaryFont;
            closeText.fontStyle = FontStyles.Bold;
        }

        closeText.text = gameManager.getTextLoader().CLOSE_BUTTON;
    }


    /// <summary>
    /// maxEnabledLevel counts how many of this world's 24 tiles are playable.
    /// </summary>
    public void displayLevels(int maxEnabledLevel, int worldID) {
        layerLevels.SetActive(true);
        layerBonus.SetActive(false);

        int currentLevelID = 1;
        if(worldID>1) {
            // Each world holds 24 levels; for world 3, numbering starts at 1 + 24 * 2 = 49.
            currentLevelID = 1 + 24 * (worldID - 1);
        }

        // Walks exactly 24 tiles, so levelIconObjects needs at least 24 entries. With
        // maxEnabledLevel 5 in world 3, tiles 0 to 4 show 49 to 53 and the rest are locked.
        for(int i=0;i<=23;i++) {
            if(i<maxEnabledLevel) {
                levelIcons[i].setup(currentLevelID, worldID);
                currentLevelID++;

            } else {
                levelIcons[i].setLocked();
            }
        }
    }

    public void displayBonus() {
        layerLevels.SetActive(false);
        layerBonus.SetActive(true);

        bonus1.setup(gameManager.bonusLevel1Unlocked);
        bonus2.setup(gameManager.bonusLevel2Unlocked);
        bonus3.setup(gameManager.bonusLevel3Unlocked);
    }

    private void handleTouch() {
        if (Input.GetMouseButtonUp(0)) {
            //Cast a ray to get the clicked object
            Vector3 clickPosInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos = new Vector2(clickPosInWorld.x, clickPosInWorld.y);
            Vector2 direction = Vector2.zero;
            // A zero direction makes the ray return the collider under the click point.
            RaycastHit2D rayHit = Physics2D.Raycast(pos, direction);

            if (rayHit.collider != null) {
                // While the popup is open, level and bonus tiles ignore clicks and only the
                // popup's buttons respond.
                if(!popup.activeSelf) { //level selection
                    if (rayHit.collider.tag == "level") {
                        gameManager.playButtonClickSound();
                        rayHit.collider.gameObject.GetComponent<LevelIcon>().onPressed(gameManager);
                        gameManager.menuMusic.Stop();
                        SceneAnimator.loadLevel(2, 0.6f, 0.6f, Color.black);
                    } else if (rayHit.collider.tag == "bonus") {
                        gameManager.playButtonClickSound();
                        clickedBonus = rayHit.collider.gameObject.GetComponent<BonusLevelIcon>();
                        clickedBonus.onPressed(gameManager);
                    }
                } else { //bonus popup
                    if(rayHit.collider.name == "back") {
                        gameManager.playButtonClickSound();
                        popup.SetActive(false);
                    } else if (rayHit.collider.name == "ok") {
                        gameManager.playButtonClickSound();
                        // clickedBonus was stored by the bonus click that opened the popup.
                        clickedBonus.onContinuePressed();
                    }
                }
            }
        }
    }

    void Update() {
        handleTouch();
    }
}
