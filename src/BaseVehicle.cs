using UnityEngine;

public abstract class BaseVehicle : MonoBehaviour {


	protected int activeObjectivesCount; // number of objectives that vehicle can see and use to finish
	protected GameScene gameScene; // main gamescene
	public Transform chaseTarget; // transform that camera follows when we drive vehicle
	protected int direction; // direction of vehicle 1 or -1
	protected int vehicleID; // ID of vehicle used to determine which sound it should hear based on event
	protected bool active = false; // determines if vehicle is active
	protected float currentSpeed = 0;
	protected AudioSource engineAudioSource; // audio source that we use to play engine sounds
	public AudioClip engineAudioClip; // audio clip that is played as engine sound

	void Awake () {
		createEngineAudio ();
		onAwake ();
	}

	void Start() {

		onStart ();
	}

	void Update () {
	
		onUpdate ();
	}
	// called in awake
	public abstract void onAwake ();
	// called in start
	public abstract void onStart ();
	// called every frame
	public abstract void onUpdate ();

	public virtual void stopLine(){
	}
	// called when horizontal position of digital controller is changed
	public abstract void onDigitalControllerChanged (float x, float y);
	// called when up down controller position is changed
	public abstract void onUpDownControllerChanged (float y);

	public virtual void onCatchButtonPressed () {

	}

	public virtual void onCatchButtonUp(){
		
	}

	public virtual void onObjectExploded (int explodedObjectID) {

	}
	// called when player switches vehicle and this becomes current vehicle
	public virtual void onVehicleActivated () {
		onActivateVehicle ();

		if (engineAudioSource != null) {
			if (engineAudioSource.isPlaying == false) {
				engineAudioSource.volume = 0.6f;
				engineAudioSource.Play ();
			}
		}
	}

	public virtual void onDeactivateVehicle () {
		if (engineAudioSource != null) {
			engineAudioSource.Stop ();
		}
	}
	// override this and add here everything required to be done in the case of selfDelete action
	public virtual void onDeleteSelf () {

	}

	public virtual void deleteSelf () {

		onDeleteSelf ();
		Destroy (gameObject.transform.parent.gameObject);
	}

	// called when object is attached to this vehicle
	public virtual void onObjectAttached () {
	}

	// called when object is detached from this vehicle
	public virtual void onObjectDetached () {
	}

	public abstract void onActivateVehicle ();

	// control vehicle with press and release mode
	public abstract void accelerate (float direction);

	public abstract void stop ();

	public abstract VehicleType getVehicleType ();

	private void createEngineAudio () {
		if (engineAudioClip != null) {
			engineAudioSource = gameObject.AddComponent<AudioSource> ();
			engineAudioSource.clip = engineAudioClip;
			engineAudioSource.playOnAwake = false;
			engineAudioSource.loop = true;
		}
	}

	public Transform getChaseTarget () {
		return chaseTarget;
	}

	public void passGameScene (GameScene gameScene) {
		this.gameScene = gameScene;
	}

	public void setDirection (int direction) {
		this.direction = direction;
	}

	public GameScene getGameScene () {
		return gameScene;
	}

	public GameObject getMainGameObject () {
		return this.gameObject;
	}

	public Transform getMainTransform () {
		return this.gameObject.transform;
	}

	public bool isActive () {
		return active;
	}

	public void setActive (bool active) {
		this.active = active;
	}

	public abstract string getDriveVehicleString ();

	public float getCurrentSpeed () {
		return currentSpeed;
	}

	public int getVehicleID () {
		return vehicleID;
	}

	public void setVehicleID (int vehicleID) {
		this.vehicleID = vehicleID;
	}

	public void setEngineSoundEnabled (bool soundEnabled) {
		if (engineAudioSource != null) {
			if (soundEnabled == true) {
				engineAudioSource.Play ();
			} else {
				engineAudioSource.Stop ();
			}
		}
	}

	public void addObjective () {
		activeObjectivesCount += 1;
	}

	public void removeObjective () {
		activeObjectivesCount -= 1;
	}

	public int getActiveObjectivesCount () {
		return activeObjectivesCount;
	}
}
