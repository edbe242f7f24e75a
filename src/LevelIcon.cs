/*
 * One tile of the level grid. setup shows the level number and a sprite chosen by world ID and
 * enables the collider. setLocked hides the number and disables the collider, so
 * LevelSelectionWindow's raycasts cannot hit the tile. onPressed hands the stored IDs to
 * GameManager.
 */
using UnityEngine;
using TMPro;

public class LevelIcon : MonoBehaviour {

    public TextMeshPro number;
    public Sprite levelLocked;
    public Sprite level1;
    public Sprite level2;
    public Sprite level3;
    public Sprite level4;
    public Sprite level5;
    public Sprite level6;
    public Sprite level7;

    private int levelID;
    private int worldID;
    private SpriteRenderer spriteRenderer;
    private Sprite[] spritesArray;
    private BoxCollider2D boxCollider;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        // Index 0 is the locked sprite and worlds 1 to 7 map to level1 to level7, so setup throws
        // for a worldID outside 0 to 7.
        spritesArray = new Sprite[] { levelLocked, level1, level2, level3, level4, level5, level6, level7 };
    }

    public void setup(int levelID, int worldID) {
        this.levelID = levelID;
        this.worldID = worldID;

        //set UI
        spriteRenderer.sprite = spritesArray[worldID];
        number.gameObject.SetActive(true);
        boxCollider.enabled = true;

        number.text = levelID.ToString();
    }

    public void setLocked() {
        spriteRenderer.sprite = levelLocked;
        number.gameObject.SetActive(false);
        // With the collider off, a click on a locked tile passes through and triggers nothing.
        boxCollider.enabled = false;
    }

    public void onPressed(GameManager gameManager) {
        gameManager.setLevelWorldID(levelID, worldID);
    }

}
