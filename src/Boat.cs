/*
 * Drives a boat by setting its body's horizontal velocity directly instead of using wheel motors,
 * and moves two arm hinges from the digital controller. BaseVehicle's Awake creates the engine
 * audio and then calls onAwake, which copies the arm motors. Update calls onUpdate to retune the
 * engine pitch, while FixedUpdate ramps currentSpeed toward the direction stored by accelerate or
 * stop. The arm sound only starts or stops when armAudioPlaying changes, so repeated controller
 * events do not restart it.
 */
using UnityEngine;

public class Boat : BaseVehicle {

	public HingeJoint2D armJoint1;
	public HingeJoint2D armJoint2;
	public AudioSource armAudioSource;

	/// <summary>
	/// JointMotor2D is a struct, so after each change these copies must be written back to the
	/// joint's motor property to take effect.
	/// </summary>
	private JointMotor2D armJoint1Motor, armJoint2Motor;
	private bool armAudioPlaying = false;

	private float accelerationDirection = 0; // 0 - no action, -1 - backward, 1 - forward

	public Rigidbody2D mainBody;

	private float maxSpeed = 1; // maximum speed that vehicle can get
	private float acceleration = 1; // speed by which vehicle gaines speed in one second

	private Vector2 tempVelocity = new Vector2 (0, 0);
	private float initialEnginePitch =  1; // initial pitch is used to determine desired pitch by charging rpm of engine

	public override void onAwake () {
		armJoint1Motor = armJoint1.motor;
		armJoint2Motor = armJoint2.motor;

	}
	public override void onStart() {
		if (GameManager.getInstance.SETTING_SOUND_ENABLED == false) {
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
			// The starting pitch is read from the engine source only when sound is off; otherwise
			// this field keeps its default of 1.
			initialEnginePitch = engineAudioSource.pitch;
		}
	}

	public override void onUpdate() {

		handleEngineSound ();
	}

	public override void onDigitalControllerChanged (float dirX, float dirY) {
		armJoint1Motor.motorSpeed = dirY * 40;
		armJoint1Motor.maxMotorTorque = 40f;
		armJoint1.motor = armJoint1Motor;

		armJoint2Motor.motorSpeed = -dirX * 40;
		armJoint2Motor.maxMotorTorque = 40f;
		armJoint2.motor = armJoint2Motor;

		// The sound plays while either axis is off centre and stops once both axes are zero.
		if (dirX == 0 && dirY == 0) {
			if (armAudioPlaying == true) {
				armAudioSource.Stop ();
				armAudioPlaying = false;
			}
		} else {
			if (armAudioPlaying == false) {
				armAudioSource.Play ();
				armAudioPlaying = true;
			}
		}
	}

	public void FixedUpdate () {
		handleAcceleration ();
	}

	/// <summary>
	/// With maxSpeed and acceleration both 1 and a fixed step of 0.02 s, holding forward adds 0.02
	/// per step and reaches 1 after about 50 steps. The less-than check lets the last step
	/// overshoot slightly. Any nonzero direction other than -1 counts as forward.
	/// </summary>
	private void handleAcceleration () { // current velocity is changed gradually by calculating it in time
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
			// On release the speed decays toward zero and is clamped there by Max or Min, so it
			// never crosses into the opposite direction.
			if (currentSpeed > 0) {
				currentSpeed = Mathf.Max(currentSpeed - acceleration * Time.deltaTime, 0);
			} else {
				currentSpeed = Mathf.Min(currentSpeed + acceleration * Time.deltaTime, 0);
			}
		}

		// The y component is never set, so every step also sets the body's vertical velocity to
		// zero.
		tempVelocity.x = currentSpeed * -1;// multiply by -1 here because horizontal axis is flipped otherwise
		mainBody.velocity = tempVelocity;
	}

	public override void onUpDownControllerChanged (float y) {

	}

	public override void onActivateVehicle () {
		gameScene.displayController (true, false, true, false);
	}


	public override void accelerate (float accelerateDirection) {
		this.accelerationDirection = accelerateDirection;
	}

	public override void stop () {
		this.accelerationDirection = 0;
	}

	public override VehicleType getVehicleType () {
		return VehicleType.BOAT;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_BOAT;
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		// Both arm motors are set to zero speed so the arms stop being driven once another vehicle
		// takes control.
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 40f;
		armJoint1.motor = armJoint1Motor;

		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 40f;
		armJoint2.motor = armJoint2Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}


	private void handleEngineSound () {
		if (engineAudioSource != null) {
			engineAudioSource.pitch = getEngineSoundPitch ();
		}
	}

	// desired engoine sound pitch
	private float getEngineSoundPitch () {
		// At full speed 1 with an initial pitch of 1 the result is 2; at rest it is the initial
		// pitch.
		return (Mathf.Abs(currentSpeed) / maxSpeed) + initialEnginePitch;
	}
}
