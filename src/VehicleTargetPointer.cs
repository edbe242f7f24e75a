/*
 * Shows an arrow pointing toward a target X position when the target is more than 3 units left or
 * right of the camera, and fades it out otherwise. Update picks the direction by flipping the x
 * scale, then calls display or hide. Those two re-arm the fade modifier only when the shown state
 * changes. Modifiers keep updating even while the pointer is inactive, so a hide started by
 * deactivate can finish.
 */
using UnityEngine;

public class VehicleTargetPointer : CustomMonoBehaviour {

    public Transform cameraTransform;

    private AlphaModifier alphaModifier;
    private float targetX;
    private bool displayed;
    private bool active;
    private Vector2 pointerLocalScale;
    private SpriteRenderer spriteRenderer;
    private Color tempColor;

	private void Awake()
	{
		pointerLocalScale = transform.localScale;
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        tempColor = spriteRenderer.color;
        // Starts fully transparent, so nothing shows until display fades it in.
        Utils.setAlpha(spriteRenderer, tempColor, 0);
        alphaModifier = new AlphaModifier(gameObject.GetComponent<SpriteRenderer>(), 0.7f, 0, 1);
	}

	private void Update()
	{
		if (active)
		{
			// With the camera at x 10, a target at 14 points right, a target at 6 points left, and
			// a target at 8 hides the arrow.
			if (cameraTransform.position.x + 3.0f < targetX)
			{
				setTargetDirection(PointerDirection.RIGHT);
				display();
			}
			else if (cameraTransform.position.x - 3.0f > targetX)
			{
				setTargetDirection(PointerDirection.LEFT);
				display();
			}
			else
			{
				hide();
			}
		}
		updateModifiers();
	}

	public void display()
	{
		if (! displayed)
		{
			displayed = true;
			unregisterModifier(alphaModifier);
			alphaModifier.reset(0.7f, 0, 0.6f);
			registerModifier(alphaModifier);
		}
	}

	public void hide()
	{
		if (displayed)
		{
			displayed = false;
			unregisterModifier(alphaModifier);
			alphaModifier.reset(0.7f, 0.6f, 0);
			registerModifier(alphaModifier);
		}
	}

	public void activate()
	{
		active = true;
	}

	public void deactivate()
	{
		hide();
		active = false;
	}

	public void setTargetDirection(PointerDirection direction)
	{
		if (direction == PointerDirection.LEFT)
		{
			pointerLocalScale.x = -1;
		}
		else if (direction == PointerDirection.RIGHT)
		{
			pointerLocalScale.x = 1;
		}
		transform.localScale = pointerLocalScale;
	}

	public void setTarget(float targetX)
	{
		this.targetX = targetX;
	}

	public GameObject getGameObject()
	{
		return gameObject;
	}

	public enum PointerDirection
	{
		LEFT,
		RIGHT
	}
}
