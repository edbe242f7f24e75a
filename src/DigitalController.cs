/*
 * Eight-way touch pad: while a finger is held, the touch position relative to the pad center is
 * snapped to one of eight 45-degree sectors, the stick sprite is moved to the matching point on
 * the pad's rim, and a direction of -1, 0 or 1 per axis is sent to the game scene. Releasing
 * recenters the stick and sends (0, 0).
 */
using UnityEngine;

public class DigitalController : BaseController {
    private float diagonalOffset;
    private float radius;
    private bool clicked;
    private GameObject padStick;
    private GameObject padBase;
    private GameScene gameScene;
    private float dirX;
    private float dirY;

    private Color padBaseTempColor;
    private Color padStickTempColor;
    private SpriteRenderer padBaseSpriteRenderer;
    private SpriteRenderer padStickSpriteRenderer;

    public DigitalController(GameObject padBase, GameObject padStick, GameScene gameScene) {
        this.padBase = padBase;
        this.padStick = padStick;
        this.gameScene = gameScene;

        padBaseSpriteRenderer = padBase.GetComponent<SpriteRenderer>();
        padStickSpriteRenderer = padStick.GetComponent<SpriteRenderer>();

        padBaseTempColor = padBaseSpriteRenderer.color;
        padStickTempColor = padStickSpriteRenderer.color;

        Utils.setAlpha(padBaseSpriteRenderer, padBaseTempColor, 0.7f);
        Utils.setAlpha(padStickSpriteRenderer, padStickTempColor, 0.7f);

        radius = padBase.GetComponentInChildren<CircleCollider2D>().radius;
        // Diagonal positions use radius divided by √2 on both axes so the stick stays on the same
        // circle; with radius 1 that is about 0.707.
        diagonalOffset = radius / Mathf.Sqrt (2.0f);
    }

    public void onGetMouseButtonDown() {
        clicked = true;

        Utils.setAlpha(padBaseSpriteRenderer, padBaseTempColor, 1f);
        Utils.setAlpha(padStickSpriteRenderer, padStickTempColor, 1f);
    }

    public void onGetMouseButtonUp() {
        clicked = false;

        padStick.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);

        Utils.setAlpha(padBaseSpriteRenderer, padBaseTempColor, 0.7f);
        Utils.setAlpha(padStickSpriteRenderer, padStickTempColor, 0.7f);

        dirX = 0;
        dirY = 0;

        // Sends (0, 0) once on release, after the held updates have sent the last direction.
        applyForced();
    }

    public void onGetMouseButton(Vector2 mousePos2D) {
        if(clicked) {
            float vertical = mousePos2D.y - padBase.transform.position.y;
            float horizontal = mousePos2D.x - padBase.transform.position.x;
            // Atan only spans -PI/2..PI/2, so the quadrant fixes below map the result into 0..2PI.
            // For example, offset (-1, 1) gives atan(-1) = -PI/4, and adding PI gives 3PI/4, the
            // up-left sector. A touch straight above or below divides by zero, Atan returns ±PI/2,
            // and the downward case becomes 3PI/2.
            float angle = Mathf.Atan (vertical / horizontal);

            //estas son las correcciones de los ejes angulares para que el vector de direccion 
            //se ubique en su posicion correcta del GET_MOUSE_BUTTON
            if(horizontal < 0) {
                angle += Mathf.PI;
            }
            else if(vertical < 0) {
                angle += (Mathf.PI * 2);
            }

            float PI = Mathf.PI;
            float x = 0;
            float y = 0;

            // Each sector is PI/4 wide and centered on one direction; right wraps around 0,
            // covering above 15PI/8 and up to PI/8. A touch exactly on the center gives 0/0, so no
            // branch matches, the stick is drawn at the center and the previous direction is sent
            // again.
            if((angle > 15 * (PI/8) && angle < 2 * PI) || (angle >= 0 && angle <= PI/8)) {
                x = radius;
                y = 0;

                dirX = 1;
                dirY = 0;
            }
            else if(angle > PI/8 && angle <= 3 * (PI/8)) {
                x = diagonalOffset;
                y = diagonalOffset;

                dirX = 1;
                dirY = 1;
            }
            else if(angle > 3 * (PI/8) && angle <= 5 * (PI/8)) {
                x = 0;
                y = radius;

                dirX = 0;
                dirY = 1;
            }
            else if(angle > 5 * (PI/8) && angle <= 7 * (PI/8)) {
                x = -diagonalOffset;
                y = diagonalOffset;

                dirX = -1;
                dirY = 1;
            }
            else if(angle > 7*(PI/8) && angle <= 9 * (PI/8)) {
                x = -radius;
                y = 0;

                dirX = -1;
                dirY = 0;
            }
            else if(angle > 9*(PI/8) && angle <= 11 * (PI/8)) {
                x = -diagonalOffset;
                y = -diagonalOffset;

                dirX = -1;
                dirY = -1;
            }
            else if(angle > 11*(PI/8) && angle <= 13 * (PI/8)) {
                x = 0;
                y = -radius;

                dirX = 0;
                dirY = -1;
            }
            else if(angle > 13*(PI/8) && angle <= 15 * (PI/8)) {
                x = diagonalOffset;
                y = -diagonalOffset;

                dirX = 1;
                dirY = -1;
            }

            // z stays 1, as it does when the stick is recentered on release.
            padStick.transform.localPosition = new Vector3(x, y, 1.0f);

            applyForced();
        }
    }

    private void applyForced() {
        gameScene.handleDigitalController(dirX, dirY);
    }
}
