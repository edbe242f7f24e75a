using UnityEngine;

public abstract class BaseWheeledVehicle : BaseVehicle {

	public WheelJoint2D wheel1;
	public WheelJoint2D wheel2;

	private JointMotor2D jointMotor1, jointMotor2;

	private float accelerationDirection = 0; // 0 - no action, -1 - backward, 1 - forward

	protected float maxSpeed; // maximum speed that vehicle can get
	protected float acceleration; // speed by which vehicle gaines speed in one second
	private float initialEnginePitch; // initial pitch is used to determine desired pitch by charging rpm of engine

	void Awake () {
		jointMotor1 = wheel1.motor;
		jointMotor2 = wheel2.motor;

		maxSpeed = setSpeed ();
		acceleration = setAcceleration ();

		createEngineAudio();

		jointMotor1.maxMotorTorque = setMaxTorque();
		wheel1.motor = jointMotor1;
		jointMotor2.maxMotorTorque = setMaxTorque();
		wheel2.motor = jointMotor2;

		onAwake ();
	}

	void Update () {
		
		handleAcceleration ();

		handleEngineSound ();

		onUpdate ();
	}

	private void createEngineAudio() {
		if (engineAudioClip != null) {
			engineAudioSource = gameObject.AddComponent<AudioSource> ();
			engineAudioSource.clip = engineAudioClip;
			engineAudioSource.playOnAwake = false;
			engineAudioSource.loop = true;
			initialEnginePitch = engineAudioSource.pitch;
		}
	}

	protected void handleAcceleration () { // current velocity is changed gradually by calculating it in time
		if (accelerationDirection != 0) {
			if (accelerationDirection == -1) {
				if (currentSpeed > -maxSpeed) {
					currentSpeed -= acceleration * Time.deltaTime;
				}
			} else {
				if (currentSpeed < maxSpeed) {
					currentSpeed += acceleration * Time.deltaTime;
				}
			}
		} else {
			if (currentSpeed > 0) {
				currentSpeed = Mathf.Max(currentSpeed - acceleration * Time.deltaTime, 0);
			} else {
				currentSpeed = Mathf.Min(currentSpeed + acceleration * Time.deltaTime, 0);
			}
		}
		onReverse (direction, accelerationDirection);

		applyAcceleration ();
	}

	// applies acceleration to vehicle, override if there is more tahn 2 wheels
	protected virtual void applyAcceleration () {
		jointMotor1.motorSpeed = currentSpeed;
		wheel1.motor = jointMotor1;

		jointMotor2.motorSpeed = currentSpeed;
		wheel2.motor = jointMotor2;
	}

	protected void handleEngineSound () {
		if (engineAudioSource != null) {
			engineAudioSource.pitch = getEngineSoundPitch ();
		}
	} 

	public override void accelerate (float accelerateDirection) {
		this.accelerationDirection = accelerateDirection;
	}

	public override void stop () {
		this.accelerationDirection = 0;
	}

	public bool isMoving () {
		if (accelerationDirection == 0) {
			return false;
		} else {
			return true;
		}
	}

	// desired engoine sound pitch
	private float getEngineSoundPitch () {
		return (Mathf.Abs(currentSpeed) / maxSpeed) + initialEnginePitch;
	}

	// handles reverse animations
	protected virtual void onReverse (float direction, float accelerationDirection) {

	}

	public abstract int setAcceleration ();
	public abstract int setSpeed ();
	public abstract int setMaxTorque ();
}
