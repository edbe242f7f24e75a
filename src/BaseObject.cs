/*
 * Gives game props a type tag and a grey-pulse highlight, and leaves per-frame hooks for
 * subclasses. Awake, Start and Update call the virtual hooks onAwake, onStart and onUpdate, so
 * subclasses override those instead of the Unity methods. Two animation paths share the sprite
 * renderer's colour. onCatched plays one flash. startLoopingAnimation starts a cycle that the
 * Update poll restarts each time one finishes. stopLoopingAnimation ends the loop and resets the
 * colour to white.
 */
using System.Collections;
using UnityEngine;

public class BaseObject : MonoBehaviour, IGameObject {

	public enum ObjectType {
		TYPE_CONTAINER_BIG,
		TYPE_CONTAINER_SMALL,
		TYPE_WOOD,
		TYPE_STEEL,
		TYPE_CEMENT_PALLETE,
		TYPE_PALLETE,
		TYPE_EXPLOSIVE_BARREL,
		TYPE_OIL_BARREL,
		TYPE_STONE,
		TYPE_BOX,
		TYPE_TNT_BOX,
		TYPE_BIN,
		TYPE_NONE					//no specific type
	}

	public Collider2D				mainCollider;

	public ObjectType				objectType;
	public float 					statusWidth = 0F;					//pallete/object width and height, for drawing highlight(green rectangle) (if needed)
	public float 					statusHeight = 0F;					//pallete/object width and height, for drawing highlight(green rectangle) (if needed)

	protected SpriteRenderer		spriteRenderer;

	//id shite
	[HideInInspector]
	public int						instanceID;			

	//required for object drag action and position checks (if needed)
	[HideInInspector]
	public BasePositionedObject		positionedObject;				

	///
	//	ANIMATION NEEDED VARIABLES
	///
	private bool 					runLoopingAnimation = false;
	private bool 					animationFinished = false;
	private Coroutine 				loopingCoroutine;
	
	/// <summary>
	/// Mid grey that the pulse fades to and back from; white leaves the sprite untinted.
	/// </summary>
	private Color 					animationColor = new Color(0.667f, 0.667f, 0.667f);

	///
    //  LIFE SYCLE METHODS
    ///
	private void 					Awake() {
		
		// Both values are cached before onAwake so subclass hooks can already use them.
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Holds the transform's instance id, not this component's, so it differs from what
		// getInstanceID returns.
		instanceID = transform.GetInstanceID();

		onAwake();
	}

	private void 					Start() {
		onStart();
	}

	private void 					Update() {

		onUpdate();
		// Runs after the subclass hook each frame so a finished loop cycle is restarted in the
		// same frame.
		runAnimation();
	}

	public void						startLoopingAnimation() {

		// The guard keeps a second call from starting a parallel coroutine that would overwrite
		// loopingCoroutine.
		if (!runLoopingAnimation) {

			runLoopingAnimation = true;
			loopingCoroutine = StartCoroutine(loopingAnimation());
		}
	}

	public void						stopLoopingAnimation() {

		if (runLoopingAnimation) {

			runLoopingAnimation = false;
			StopCoroutine(loopingCoroutine);

			// Stopping can cut a cycle mid-fade, so the tint is reset to plain white.
			spriteRenderer.color = Color.white;
		}
	}

	public void						onCatched() {

		// A one-shot flash is skipped while the loop runs, so the two coroutines never fight over
		// the colour.
		if (!runLoopingAnimation) {
			StartCoroutine(anim());
		}


	}
    
	//
	//	CHILD METHODS
	//

	//unity methods
	public virtual void 			onAwake() {}
	public virtual void 			onStart() {}
	public virtual void 			onUpdate() {}

	private void				runAnimation() {

		// animationFinished is set only at the end of loopingAnimation, so a new cycle begins only
		// after the previous one completes.
		if (runLoopingAnimation && animationFinished) {
			loopingCoroutine = StartCoroutine(loopingAnimation());
		}
	}

	private IEnumerator anim() {

		float progress = 0F;
		// Progress rises by about 0.2 per step, so each half takes five or six 0.02 s waits,
		// roughly 0.1 s each way.
		float increment = 0.19999999f;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(Color.white, animationColor, progress);
			progress += increment;

			yield return new WaitForSeconds(0.02F);
		}

		progress = 0F;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(animationColor, Color.white, progress);
			progress += increment;

			yield return new WaitForSeconds(0.02F);
		}
	}

	IEnumerator loopingAnimation() {

		animationFinished = false;

		float progress = 0F;
		float increment = 0.19999999f;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(Color.white, animationColor, progress);
			progress += increment;

			// The looping cycle waits 0.04 s per step, twice as long as the single flash, so the
			// pulse is slower.
			yield return new WaitForSeconds(0.04F);
		}

		progress = 0F;

		while (progress < 1F) {

			spriteRenderer.color = Color.Lerp(animationColor, Color.white, progress);
			progress += increment;

			yield return new WaitForSeconds(0.04F);
		}

		animationFinished = true;
	}

	public void 					setPositionedObjectRef(BasePositionedObject positionedObject) {
		
		this.positionedObject = positionedObject;
	}

	// interface methods
	public int 						getInstanceID() {
		// Returns this component's own id, not the transform id stored in instanceID.
		return GetInstanceID();
	}
}
