/*
 * A vehicle built on BaseLoadableVehicle with one arm hinge moved by the up-down controller; it
 * also supplies the text shown for loading onto it. The arm motor is copied once in onAwake, then
 * changed and written back on each input. Both stopLine and deactivation reset it to zero speed
 * and stop the arm sound.
 */
using UnityEngine;

public class DumpTruck : BaseLoadableVehicle {

	public HingeJoint2D armJoint1;
	public AudioSource armAudioSource;

	private JointMotor2D armJoint1Motor;
	private bool armAudioPlaying = false;

	public override void onAwake () {
		armJoint1Motor = armJoint1.motor;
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
		
	}

	public override void onUpDownControllerChanged (float y) {
		// Direction flips the arm's sense when the truck faces the other way: y 1 with direction
		// -1 gives -15.
		armJoint1Motor.motorSpeed = y * 15 * direction;
		armJoint1Motor.maxMotorTorque = 100f;
		armJoint1.motor = armJoint1Motor;

		// The flag keeps repeated up-down events from restarting the sound.
		if (armAudioPlaying == false) {
			armAudioSource.Play ();
			armAudioPlaying = true;
		}
	}

	// override this in force stop mode - necessary if there is remaining motor speed after playing animation
	public override void stopLine () {
		// The torque stays the same as while moving, so halting the arm changes only its speed.
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100f;
		armJoint1.motor = armJoint1Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

	public override int setSpeed() {
		return 210;
	}

	public override int setMaxTorque () {
		return 100;
	}

	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {

		gameScene.displayController (false, true, true, false);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.DUMP_TRUCK;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_DUMP_TRUCK;
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100f;
		armJoint1.motor = armJoint1Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

	public override string getLoadOnVehicleString () {
		return GameManager.getInstance.getTextLoader ().LOAD_ON_DUMP_TRUCK;
	}
}
