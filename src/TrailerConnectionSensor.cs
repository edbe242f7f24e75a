/*
 * Hitches the level's trailer to a truck with a hinge joint, and unhitches it, when the catch
 * button is pressed. The trigger tracks whether a trailer-tagged collider is in reach. The button
 * disconnects if the trailer reports itself connected, and otherwise connects when in reach.
 * Either way it updates the button texture, the trailer and the sound.
 */
using UnityEngine;

public class TrailerConnectionSensor : MonoBehaviour {

    public BaseVehicle truck;
    public AudioSource audioSource;

    private GameScene gameScene;
	private BaseTrailer trailer;
	private HingeJoint2D tempJoint;
	private bool canBeConnected;
	private bool connected;

	private void Start()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
		gameScene = truck.getGameScene();
		// trailer is only looked up when the truck has a scene, and the button handler needs it to
		// be set.
		if (gameScene != null)
		{
			trailer = gameScene.getTrailer();
		}
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "trailer")
		{
			canBeConnected = true;
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "trailer")
		{
			canBeConnected = false;
		}
	}

	public void onCatchButtonPressed()
	{
		if (trailer.isConnected())
		{
			disconnectTrailer();
		}
		else if (canBeConnected)
		{
			connectTrailer();
		}
	}

	private void connectTrailer()
	{
		tempJoint = truck.getMainGameObject().AddComponent<HingeJoint2D>();
		tempJoint.connectedBody = trailer.getMainBody();
		tempJoint.anchor = transform.localPosition;
		tempJoint.connectedAnchor = trailer.getSensorLocalPos();
		connected = true;
		gameScene.setCatchControllerTexturePressed(true);
		trailer.onTrailerConnected();
		audioSource.Play();
	}

	private void disconnectTrailer()
	{
		Destroy(tempJoint);
		tempJoint = null;
		connected = false;
		gameScene.setCatchControllerTexturePressed(false);
		trailer.onTrailerDisconnected();
		audioSource.Play();
	}

	public bool isConnected()
	{
		return connected;
	}

	public void onDeleteTruck()
	{
		if (connected)
		{
			// A connected trailer is deleted along with the truck.
			trailer.deleteSelf();
		}
	}
}
