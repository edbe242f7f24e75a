using UnityEngine;
using System.Collections;

public class BaseTrailer : MonoBehaviour {

	public GameObject trailerStand; // standing stand for trailer
	public GameObject sesnor; // sensor on trailer for crane to attatch to trailer

	public Rigidbody2D mainBody;

	public WheelJoint2D joint1;
	public WheelJoint2D joint2;

	private bool connected;
	Color animationColor = new Color (0.667f, 0.667f, 0.667f);

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// function called when trailer is connected on crane
	public void onTrailerConnected () {
		trailerStand.SetActive (false);
		setWheelsEnabled (false);
		connected = true;

		StartCoroutine ("anim"); // anim coroutine shows animation that we connected trailer on crane
	}

	// function called when trailer is disconnected from crane
	public void onTrailerDisconnected () {
		trailerStand.SetActive (true);
		setWheelsEnabled (true);
		connected = false;
		StartCoroutine (anim ()); // same animation when disconnected
	}

	public bool isConnected () {
		return connected;
	}

	public Rigidbody2D getMainBody () {
		return mainBody;
	}

	public Vector3 getSensorLocalPos () {
		return sesnor.transform.localPosition;
	}

	public void setWheelsEnabled (bool enabled) { // lock or unlock wheels
		joint1.useMotor = enabled;
		joint2.useMotor = enabled;
	}

	public virtual void deleteSelf () {
		Destroy (gameObject);
	}

	public SpriteRenderer mainRenderer;
	public SpriteRenderer wheelRenderer1;
	public SpriteRenderer wheelRenderer2;

	// coroutine that shows animation when some events happen
	IEnumerator anim () {

		float progress = 0;
		float increment = 0.19999999f;

	
		while (progress < 1) {
			mainRenderer.color = Color.Lerp (Color.white, animationColor, progress);
			wheelRenderer1.color = Color.Lerp (Color.white, animationColor, progress);
			wheelRenderer2.color = Color.Lerp (Color.white, animationColor, progress);

			progress += increment;				
			yield return new WaitForSeconds (0.02f);
		}

		progress = 0;

		while (progress < 1) {
			mainRenderer.color = Color.Lerp (animationColor, Color.white, progress);
			wheelRenderer1.color = Color.Lerp (animationColor, Color.white, progress);
			wheelRenderer2.color = Color.Lerp (animationColor, Color.white, progress);

			progress += increment;					
			yield return new WaitForSeconds (0.02f);
		}
	}
}
