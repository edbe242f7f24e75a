/*
 * A four-wheeled excavator with a three-joint arm: the digital controller drives the first two
 * hinges and the up-down controller drives the third. BaseWheeledVehicle sets torque only on
 * wheels 1 and 2 and drives them in applyAcceleration. This class copies the motors of wheels 3
 * and 4 in onAwake and extends applyAcceleration so that all four wheels turn at the same
 * currentSpeed. stopLine halts only the third hinge, while deactivation halts all three.
 */
using UnityEngine;

public class Excavator : BaseWheeledVehicle {
	public HingeJoint2D armJoint1;
	public HingeJoint2D armJoint2;
	public HingeJoint2D armJoint3;
	public AudioSource armAudioSource;
	public WheelJoint2D wheel3;
	public WheelJoint2D wheel4;

	private JointMotor2D jointMotor3;
	private JointMotor2D jointMotor4;
	private JointMotor2D armJoint1Motor, armJoint2Motor, armJoint3Motor;
	private bool armAudioPlaying = false;

	public override void onAwake () {
		armJoint1Motor = armJoint1.motor;
		armJoint2Motor = armJoint2.motor;
		armJoint3Motor = armJoint3.motor;

		jointMotor3 = wheel3.motor;
		// These motors keep whatever torque the joints were set up with, since the base Awake
		// raises only wheels 1 and 2 to the setMaxTorque value.
		jointMotor4 = wheel4.motor;

	}

	/// <summary>
	/// Runs every frame from handleAcceleration. The motors are already copied by then, because the
	/// base Awake calls onAwake.
	/// </summary>
	protected override void applyAcceleration () {
		base.applyAcceleration ();

		jointMotor3.motorSpeed = currentSpeed;
		wheel3.motor = jointMotor3;

		jointMotor4.motorSpeed = currentSpeed;
		wheel4.motor = jointMotor4;
	}

	public override void onStart() {
		if (GameManager.getInstance.SETTING_SOUND_ENABLED == false) {
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
		}
	}

	public override void onUpdate() {
	}

	public override void onDigitalControllerChanged (float dirX, float dirY) {
		armJoint1Motor.motorSpeed = dirY * 20 * direction;
		armJoint1Motor.maxMotorTorque = 200f;
		armJoint1.motor = armJoint1Motor;

		// The second hinge is not multiplied by direction, so its sense stays the same whichever
		// way the excavator faces.
		armJoint2Motor.motorSpeed = dirX * 20;
		armJoint2Motor.maxMotorTorque = 200f;
		armJoint2.motor = armJoint2Motor;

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

	public override void onUpDownControllerChanged (float y) {
		// With y 1 and direction 1 the third hinge turns at 50; direction -1 reverses it.
		armJoint3Motor.motorSpeed = y * 50 * direction;
		armJoint3Motor.maxMotorTorque = 50f;
		armJoint3.motor = armJoint3Motor;

		if (armAudioPlaying == false) {
			armAudioSource.Play ();
			armAudioPlaying = true;
		}
	}

	// override this in force stop mode - necessary if there is remaining motor speed after playing animation
	public override void stopLine () {
		armJoint3Motor.motorSpeed = 0;
		// The hinge is held here with torque 100, twice the 50 used while it moves.
		armJoint3Motor.maxMotorTorque = 100f;
		armJoint3.motor = armJoint3Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

	public override int setSpeed() {
		return 220;
	}

	public override int setMaxTorque () {
		return 500;
	}

	/// <summary>
	/// At 300 per second, the excavator reaches its max speed of 220 in about 0.73 s.
	/// </summary>
	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {

		gameScene.displayController (true, true, true, false);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.EXCAVATOR;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_EXCAVATOR;
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 200f;
		armJoint1.motor = armJoint1Motor;

		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 200f;
		armJoint2.motor = armJoint2Motor;

		armJoint3Motor.motorSpeed = 0;
		armJoint3Motor.maxMotorTorque = 100f;
		armJoint3.motor = armJoint3Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

}
