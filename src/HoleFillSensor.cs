/*
 * Marks a target area with a hidden sprite. When enabled, the sprite pulses between two
 * transparencies of yellow, and the class can report whether a set of objects is resting inside
 * the area. Update restarts the pulse each time a cycle finishes, as long as the looping flag
 * stays set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HoleFillSensor : MonoBehaviour {

    public BoxCollider2D boxCollider;
	public SpriteRenderer spriteRenderer;

	private Color colourFrom = new Color(1.0f, 0.931f, 0.0f, 0.3f);
	private Color colourTo = new Color(1.0f, 0.931f, 0.0f, 0.1f);
	private GameScene gameScene;
	private bool runLoopingAnimation;
	private bool animationFinished;
	private Coroutine loopingCoroutine;

	private void Awake()
	{
		spriteRenderer.enabled = false;
	}

	private void Start() {
		gameScene = GameReferencesManager.getInstance.getGameScene();
	}

	private void Update()
	{
		runAnimation();
	}

	private void startLoopingAnimation()
	{
		runLoopingAnimation = true;
		loopingCoroutine = StartCoroutine(loopingAnimation());
	}

	private void stopLoopingAnimation()
	{
		runLoopingAnimation = false;
		StopCoroutine(loopingCoroutine);
		spriteRenderer.color = Color.white;
	}

	private void runAnimation()
	{
		if (runLoopingAnimation && animationFinished)
		{
			loopingCoroutine = StartCoroutine(loopingAnimation());
		}
	}

	private IEnumerator loopingAnimation()
	{
		animationFinished = false;
		float progress = 0.0f;
		// Each step adds about 0.2, so alpha fades from 0.3 to 0.1 and back, with five or six 0.04
		// s waits per half.
		float increment = 0.19999999f;
		while (progress < 1.0f)
		{
			spriteRenderer.color = Color.Lerp(colourFrom, colourTo, progress);
			progress += increment;
			yield return new WaitForSeconds(0.04f);
		}
		progress = 0.0f;
		while (progress < 1.0f)
		{
			spriteRenderer.color = Color.Lerp(colourTo, colourFrom, progress);
			progress += increment;
			yield return new WaitForSeconds(0.04f);
		}
		animationFinished = true;
	}

	public void setEnabled(bool enabled)
	{
		spriteRenderer.enabled = enabled;
		if (enabled)
		{
			startLoopingAnimation();
		}
		else
		{
			stopLoopingAnimation();
		}
	}

	/// <summary>
	/// Checks only the first objectsCount entries. A count of zero returns true, and a count larger
	/// than the list throws when indexing. Any object that is not touching the box, or is still
	/// held by a hook, makes the result false.
	/// </summary>
	public bool objectsLoaded(List<BaseObject> objects, int objectsCount)
	{
		for (int i = 0; i < objectsCount; i++)
		{
			var baseObject = objects[i];
			if (! boxCollider.IsTouching(baseObject.mainCollider))
			{
				return false;
			}
			if (gameScene.hookedObjects.Contains(baseObject.instanceID))
			{
				return false;
			}
		}

		return true;
	}
}
