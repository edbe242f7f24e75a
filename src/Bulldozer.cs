/*
 * A wheeled vehicle whose single arm hinge follows the vertical axis of the digital controller.
 * Driving is left to BaseWheeledVehicle, which reads the speed, torque and acceleration returned
 * here once, in its Awake.
 */
using UnityEngine;

public class Bulldozer : BaseWheeledVehicle {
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
		// Multiplying by direction mirrors the arm when the vehicle faces the other way: dirY 1
		// with direction -1 gives -40.
		armJoint1Motor.motorSpeed = dirY * 40 * direction;
		armJoint1Motor.maxMotorTorque = 20f;
		armJoint1.motor = armJoint1Motor;

		// Horizontal input does not move the arm, but it still counts as input for starting the
		// sound.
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
		
	}


	public override int setSpeed() {
		return 150;
	}

	public override int setMaxTorque () {
		return 200;
	}

	/// <summary>
	/// With acceleration 300 and max speed 150, the wheels reach full motor speed in about half a
	/// second.
	/// </summary>
	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {
		gameScene.displayController (true, false, true, false);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.SKID_LOADER;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_BULLDOZER;
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 20f;
		armJoint1.motor = armJoint1Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}
}
