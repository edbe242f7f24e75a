/*
 * Flashes the loadable part between white and grey in a repeating coroutine while a flag is set,
 * and gives callers the vehicle's load sensor. Each frame, Update runs the inherited per-frame
 * hooks and then restarts the flash whenever the last cycle has finished. startLoopingAnimation
 * must be called once to begin the first cycle, because animationFinished stays false until a
 * cycle completes; after that the loop keeps itself going.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseLoadableVehicle : BaseWheeledVehicle {

	public VehicleLoadSensor loadSensor;
    public SpriteRenderer loadablePartRenderer;

	private bool runLoopingAnimation;
	private bool animationFinished;
	private Coroutine loopingCoroutine;
	private Color animationColor = new Color(0.667f, 0.667f, 0.667f);

    private void Update()
	{
		handleAcceleration();
		handleEngineSound();
		onUpdate();
		runAnimation();
	}

	public void startLoopingAnimation()
	{
		runLoopingAnimation = true;
		loopingCoroutine = StartCoroutine(loopingAnimation());
	}

	public void stopLoopingAnimation()
	{
		runLoopingAnimation = false;
		// Assumes startLoopingAnimation has run. The renderer is reset to white so a stopped flash
		// never leaves the part grey.
		StopCoroutine(loopingCoroutine);
		loadablePartRenderer.color = Color.white;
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
		// Progress rises by about 0.2 per step, so each half of the cycle takes five or six waits
		// of 0.04 s.
		float increment = 0.19999999f;
		while (progress < 1.0f)
		{
			loadablePartRenderer.color = Color.Lerp(Color.white, animationColor, progress);
			progress += increment;
			yield return new WaitForSeconds(0.04f);
		}
		progress = 0.0f;
		while (progress < 1.0f)
		{
			loadablePartRenderer.color = Color.Lerp(animationColor, Color.white, progress);
			progress += increment;
			yield return new WaitForSeconds(0.04f);
		}
		animationFinished = true;
	}

	public abstract string getLoadOnVehicleString();

	public VehicleLoadSensor getLoadSensor()
	{
		return loadSensor;
	}
}
