/*
 * A wheeled container stacker with a tilting hinge, a sliding boom and two grip sliders driven in
 * opposite directions. The digital controller moves the hinge and the boom, and the up-down
 * controller moves the grips. stopLine halts only the grips, while deactivation zeroes every arm
 * motor. FixedUpdate damps the swing of arm3Body on each physics step.
 */
using UnityEngine;

public class ContainerStacker : BaseWheeledVehicle {

	public HingeJoint2D armJoint1;
	public HingeJoint2D armJoint2;
	public SliderJoint2D slideJoint1;
	public SliderJoint2D armLeftJoint;
	public SliderJoint2D armRightJoint;
	public AudioSource armAudioSource;
	public Rigidbody2D arm3Body;

	private JointMotor2D armJoint1Motor, armJoint2Motor;
	private JointMotor2D armLeftMotor, armRightMotor;
	private bool armAudioPlaying = false;

	private void FixedUpdate () {
		// Applies torque opposite to the current spin at a tenth of its size: spinning at 50 gives
		// -5, so swinging dies down without being stopped outright.
		arm3Body.AddTorque (-arm3Body.angularVelocity * 0.1f);
	}

	public override void onAwake () {
		armJoint1Motor = armJoint1.motor;
		// This motor is copied from the slider joint, not from armJoint2, and is written back to
		// slideJoint1 below.
		armJoint2Motor = slideJoint1.motor;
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
		// The two negations cancel, so the speed is dirY * 10 * direction; dirY 1 with direction
		// -1 gives -10.
		armJoint1Motor.motorSpeed = -dirY * 10 * -direction;
		armJoint1Motor.maxMotorTorque = 1000f;
		armJoint1.motor = armJoint1Motor;

		armJoint2Motor.motorSpeed = dirX * 0.6f;
		armJoint2Motor.maxMotorTorque = 100f;
		slideJoint1.motor = armJoint2Motor;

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
		// The left and right grips get opposite speeds: y 1 with direction 1 gives 0.5 and -0.5,
		// so they move as a mirrored pair.
		armLeftMotor.motorSpeed = y * direction * 0.5f;
		armLeftMotor.maxMotorTorque = 100f;
		armLeftJoint.motor = armLeftMotor;

		armRightMotor.motorSpeed = -y * direction * 0.5f;
		armRightMotor.maxMotorTorque = 100f;
		armRightJoint.motor = armRightMotor;

		// The sound starts on every call, even when y is zero; only stopLine or deactivation stop
		// it.
		if (armAudioPlaying == false) {
			armAudioSource.Play ();
			armAudioPlaying = true;
		}
	}

	// override this in force stop mode - necessary if there is remaining motor speed after playing animation
	public override void stopLine () {
		armLeftMotor.motorSpeed = 0;
		armLeftMotor.maxMotorTorque = 100f;
		armLeftJoint.motor = armLeftMotor;

		armRightMotor.motorSpeed = 0;
		armRightMotor.maxMotorTorque = 100f;
		armRightJoint.motor = armRightMotor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}


	public override int setSpeed () {
		return 200;
	}

	public override int setMaxTorque () {
		// A wheel torque of 10 limits how hard the drive motors can push.
		return 10;
	}

	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {

		gameScene.displayController (true, true, true, false);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.CONTAINER_STACKER;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_CONTAINER_STACKER;
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 1000f;
		armJoint1.motor = armJoint1Motor;

		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 100f;
		slideJoint1.motor = armJoint2Motor;

		armLeftMotor.motorSpeed = 0;
		armLeftMotor.maxMotorTorque = 100f;
		armLeftJoint.motor = armLeftMotor;

		armRightMotor.motorSpeed = 0;
		armRightMotor.maxMotorTorque = 100f;
		armRightJoint.motor = armRightMotor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

}
