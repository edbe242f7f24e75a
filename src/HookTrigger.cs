/*
 * Lets a vehicle's hook grab and release tagged objects using a hinge joint. Trigger events
 * remember the latest obj or tnt object in reach. The catch button toggles between catching that
 * object and dropping the one already held. While an object is held, its ID sits in the scene's
 * hookedObjects, which makes objectsLoaded checks fail for it. passGameScene must be called before
 * catching or dropping, since both use the scene.
 */
using UnityEngine;

public class HookTrigger : MonoBehaviour {

    public float anchorDifference;
    public AudioSource audioSource;
	public bool useLimits;

	/// <summary>
	/// Zero means nothing is held.
	/// </summary>
	public int connectedObjectID;
	private GameScene gameScene;
	private GameObject tempObject;
	private HingeJoint2D tempJoint;
	private BaseWheeledVehicle baseVehicle;
	private bool collideConnected = true;

	private void Start()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if ((coll.gameObject.tag == "obj") || (coll.gameObject.tag == "tnt"))
		{
			tempObject = coll.gameObject;
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		// Any tagged exit clears the candidate, so only the most recent entry is remembered.
		if ((coll.gameObject.tag == "obj") || (coll.gameObject.tag == "tnt"))
		{
			tempObject = null;
		}
	}

	public void catchObject()
	{
		tempJoint = gameObject.transform.parent.gameObject.AddComponent<HingeJoint2D>();
		tempJoint.connectedBody = tempObject.GetComponent<Rigidbody2D>();
		tempJoint.anchor = new Vector2(0, anchorDifference);
		// This is the hook's origin expressed in the object's local space, so the joint pins the
		// object where it touches the hook instead of pulling it to another point.
		Vector3 converted = tempObject.transform.InverseTransformPoint(gameObject.transform.TransformPoint(0.0f, 0.0f, 0.0f));
		tempJoint.connectedAnchor = new Vector2(converted.x, converted.y);
		tempJoint.useLimits = useLimits;
		tempJoint.enableCollision = collideConnected;
		BaseObject baseObject = tempObject.GetComponent<BaseObject>();
		baseObject.onCatched();
		audioSource.Play();
		connectedObjectID = tempObject.transform.GetInstanceID();
		gameScene.hookedObjects.Add(connectedObjectID);
		if (baseVehicle != null)
		{
			baseVehicle.onObjectAttached();
		}
	}

	public void dropObject()
	{
		Destroy(tempJoint);
		tempJoint = null;
		gameScene.hookedObjects.Remove(connectedObjectID);
		connectedObjectID = 0;
		audioSource.Play();
		if (baseVehicle != null)
		{
			baseVehicle.onObjectDetached();
		}
	}

	public void onCatchButtonPressed()
	{
		GameObject temp = new GameObject();
		temp.transform.parent = gameObject.transform;
		temp.transform.position = gameObject.transform.position;
		// Catches only when something is in reach and nothing is held. Otherwise a held object is
		// dropped, and if neither is true the press does nothing.
		if ((tempObject != null) && (tempJoint == null))
		{
			catchObject();
			gameScene.setCatchControllerTexturePressed(true);
		}
		else if (tempJoint != null)
		{
			dropObject();
			gameScene.setCatchControllerTexturePressed(false);
		}
		Destroy(temp);
	}

	public void onObjectExploded(int explodedObjectID)
	{
		if (connectedObjectID == explodedObjectID)
		{
			Destroy(tempJoint);
			tempJoint = null;
			tempObject = null;
			connectedObjectID = 0;
			gameScene.setCatchControllerTexturePressed(false);
			if (baseVehicle != null)
			{
				baseVehicle.onObjectDetached();
			}
		}
	}

	public void onActivateVehicle()
	{
		if (gameScene != null)
		{
			gameScene.setCatchControllerTexturePressed(tempJoint != null);
		}
	}

	public void passGameScene(GameScene gameScene, BaseWheeledVehicle baseVehicle)
	{
		this.gameScene = gameScene;
		this.baseVehicle = baseVehicle;
	}

	public void setCollideConnected(bool collideConnected)
	{
		this.collideConnected = collideConnected;
	}

	public void onVehicleDeleted()
	{
		// Removing the ID means the object no longer fails objectsLoaded checks once its vehicle
		// is gone.
		if (connectedObjectID != 0)
		{
			gameScene.hookedObjects.Remove(connectedObjectID);
		}
	}
}
