using UnityEngine;
using System.Collections.Generic;

public class BasePositionedObject : MonoBehaviour, IGameObject {

	//status shit
	[HideInInspector]
	public bool						meetObjective = false;		// meet/doesn't meet objective

	//object can be hooked, we need others instanceid's too
	[HideInInspector]
	public BaseObject.ObjectType	objectType;
	[HideInInspector]	
	public int						instanceID;

	//
	//	grid required shite
	//

	//objects of same type - possible grid points
	private List<BasePositionedObject>	objectsOfSameType;
	private int 						objectsOfSameTypeCount;
	private bool						positionCheck = false;

	private float 						destinationX;
	private float 						destinationY;

	//possible dest shite
	private GameObject					ghost;
	private GameObject					status;
	private SpriteRenderer				spriteRenderer;
	private SpriteRenderer				ghostRenderer;
	private SpriteRenderer				statusRenderer;
	private BaseObject					baseObject;
	private float 						tolerationDistance;

	//statuses width and height
	private float 						statusWidth;
	private float 						statusHeight;

	private void 						Awake() {

		baseObject = GetComponent<BaseObject>();
		objectsOfSameType = new List<BasePositionedObject>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		tolerationDistance = 0.05f;
		statusWidth = baseObject.statusWidth;
		statusHeight = baseObject.statusHeight;

		//set real ids
		objectType = baseObject.objectType;
		instanceID = transform.GetInstanceID();
		
		//create ghost
		createGhost();
	}

	private void 						Update() {

		//if position check is needed
		if (positionCheck) {
			
			if (meetPositionRequirements(destinationX, destinationY)) {

				meetObjective = true;
				status.SetActive(true);
				ghost.SetActive(false);

			} else {

				meetObjective = false;
				status.SetActive(false);
				ghost.SetActive(true);
			}
		}
	}

	private void 						OnDestroy() {

		Destroy(ghost);
		Destroy(status);
	}

	private void 						createGhost() {

		//create status
		status = new GameObject();
		status.AddComponent<SpriteRenderer>();
		statusRenderer = status.GetComponent<SpriteRenderer>();

		statusRenderer.sprite = GameReferencesManager.getInstance.getGameScene().statusSprite;
		statusRenderer.sortingLayerName = "outlines";
		statusRenderer.sortingOrder = 1;
		status.transform.localScale = new Vector2(statusWidth + tolerationDistance, statusHeight + tolerationDistance);
		setAlpha(statusRenderer, 0.5f, Color.green);
		status.SetActive(false);

		//create ghost
		ghost = new GameObject();
		ghost.AddComponent<SpriteRenderer>();
		ghostRenderer = ghost.GetComponent<SpriteRenderer>();

		ghostRenderer.sprite = spriteRenderer.sprite;
		ghostRenderer.sortingLayerName = "outlines";
		ghost.transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y);
		setAlpha(ghostRenderer, 0.5f, Color.white);
		ghost.SetActive(false);

		//set animator
		Animator anim = ghost.AddComponent<Animator>();
		anim.runtimeAnimatorController = 
			(RuntimeAnimatorController)Resources.Load("animations/ghostCont");
	}


	/// <summary>
	/// Sets possible placements for object called for every object of same type.
	/// </summary>
	/// <param name="objectsOfSameType">List of objects of same type.</param>
	/// <param name="objectsOfSameTypeCount">Count of objcts of same type.</param>
	public void 						setPossibleObjects(List<BasePositionedObject> objectsOfSameType, int objectsOfSameTypeCount) {

		this.objectsOfSameType = objectsOfSameType;
		this.objectsOfSameTypeCount = objectsOfSameTypeCount;
	}

	/// <summary>
	/// Check if object has current position.
	/// </summary>
	/// <returns><c>true</c>, if position requirements are meet, <c>false</c> otherwise.</returns>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public bool							meetPositionRequirements(float x, float y) {

		for (int i = 0; i < objectsOfSameTypeCount; i++) {

			BasePositionedObject o = objectsOfSameType[i];

			//we are searching for the same destinations as our
			if (Mathf.Abs(x - o.transform.position.x) <= tolerationDistance) {
				
				if (Mathf.Abs(y - o.transform.position.y) <= tolerationDistance) {
					
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Activates the position check enabling ghost and checking position requirements every fram
	/// </summary>
	/// <param name="activate">If set to <c>true</c> then activate.</param>
	public void 						activatePositionCheck(bool activate) {

		if (activate) {

			ghost.SetActive(true);
			positionCheck = true;
			ghost.transform.position = new Vector3(destinationX, destinationY, 0F);
			status.transform.position = new Vector3(destinationX, destinationY, 0F);

		} else {

			positionCheck = false;
			status.SetActive(false);
			ghost.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the destination on what to check on when eg. FillTheHole objective logic
	/// </summary>
	/// <param name="destinationX">Destination x.</param>
	/// <param name="destinationY">Destination y.</param>
	public void 						setDestination(float destinationX, float destinationY) {

		this.destinationX = destinationX;
		this.destinationY = destinationY;
	}

	private void 						setAlpha(SpriteRenderer renderer, float alpha, Color color) {
		
		Color c = color;
		c.a = alpha;
		renderer.color = c;
	}

	//interface methods
	public int 		getInstanceID() {
		return GetInstanceID();
	}
}
