/*
 * Shows a see-through ghost of the bridge sprite at a target spot and locks the bridge there once
 * it is moved close enough. Awake builds the ghost and a hidden status marker, and
 * setGhostPosition puts both at the destination. Update checks each frame until the position and
 * angle match, then snaps the bridge into place, freezes it and disables itself.
 */
using UnityEngine;

public class Bridge : MonoBehaviour {

	public AudioSource audioSource;
	public Sprite statusSprite;
	private GameObject ghost;
	private GameObject status;
	private SpriteRenderer spriteRenderer;
	private SpriteRenderer ghostRenderer;
	private SpriteRenderer statusRenderer;
	private Rigidbody2D body;
	private Vector2 destination;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		body = GetComponent<Rigidbody2D>();
		// Runs after GetComponent because the ghost copies its sprite from spriteRenderer.
		// setGhostPosition also needs the objects created here.
		createGhost();
	}

	private void Start()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
	}

	private void Update()
	{
		if (meetPositionRequirements())
		{
			status.SetActive(true);
			ghost.SetActive(false);
			body.isKinematic = true;
			body.position = destination;
			body.rotation = 0.0f;
			audioSource.Play();
			// Disabling the component stops Update, so the snap and the sound happen only once.
			enabled =false;
		}
	}

	private void createGhost()
	{
		status = new GameObject("status");
		status.AddComponent<SpriteRenderer>();
		statusRenderer = status.GetComponent<SpriteRenderer>();
		statusRenderer.sprite = statusSprite;
		statusRenderer.sortingLayerName = "outlines";
		// Order 1 in the same sorting layer draws the status marker above the ghost, which keeps
		// the default order.
		statusRenderer.sortingOrder = 1;
		setAlpha(statusRenderer, 0.4f, Color.green);
		status.SetActive(false);

		ghost = new GameObject("ghost");
		ghost.AddComponent<SpriteRenderer>();
		ghostRenderer = ghost.GetComponent<SpriteRenderer>();
		ghostRenderer.sprite = spriteRenderer.sprite;
		ghostRenderer.sortingLayerName = "outlines";
		setAlpha(ghostRenderer, 0.4f, Color.white);
	}

	private bool meetPositionRequirements()
	{
		if (Mathf.Abs(destination.x - transform.position.x) <= 0.05f)
		{
			if (Mathf.Abs(destination.y - transform.position.y) <= 0.05f)
			{
				// DeltaAngle wraps the angle, so a z rotation of 357 degrees counts as 3 degrees
				// off and passes.
				if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, 0.0f)) <= 5.0f)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void setGhostPosition(float x, float y)
	{
		destination.x = x;
		destination.y = y;
		ghost.transform.position = destination;
		status.transform.position = destination;
	}

	private void setAlpha(SpriteRenderer renderer, float alpha, Color color)
	{
		Color tempColor = color;
		tempColor.a = 0.4f;
		renderer.color = tempColor;
	}
}
