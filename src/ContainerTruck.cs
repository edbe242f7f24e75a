/*
 * A wheeled truck with one arm hinge on the up-down controller and a HookTrigger that handles
 * catching. In onStart the truck passes the trigger the game scene and itself. It then forwards
 * catch presses, explosion events and its own deletion to the trigger.
 */
using UnityEngine;

public class ContainerTruck : BaseWheeledVehicle {

	public HingeJoint2D armJoint1;
	public AudioSource armAudioSource;
	public HookTrigger hookTrigger;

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
		hookTrigger.passGameScene (gameScene, this);
		hookTrigger.setCollideConnected (false);
	}

	public override void onUpdate() {
	}

	public override void onDigitalControllerChanged (float dirX, float dirY) {
		
	}

	public override void onUpDownControllerChanged (float y) {
		// With y 1 and direction -1 the motor speed is -16, so the arm's sense flips with the
		// truck's facing.
		armJoint1Motor.motorSpeed = y * 16 * direction;
		armJoint1Motor.maxMotorTorque = 100f;
		armJoint1.motor = armJoint1Motor;

		// The sound starts on any up-down event and is stopped only by stopLine or deactivation.
		if (armAudioPlaying == false) {
			armAudioSource.Play ();
			armAudioPlaying = true;
		}
	}

	// override this in force stop mode - necessary if there is remaining motor speed after playing animation
	public override void stopLine () {
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100f;
		armJoint1.motor = armJoint1Motor;

		if (armAudioPlaying == true) {
			armAudioSource.Stop ();
			armAudioPlaying = false;
		}
	}

	public override int setSpeed() {
		return 500;
	}

	public override int setMaxTorque () {
		return 500;
	}

	/// <summary>
	/// At 300 per second, the truck needs about 1.7 s to reach its max speed of 500.
	/// </summary>
	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {

		gameScene.displayController (false, true, true, true);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.CONTAINER_TRUCK;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_CONTAINER_TRUCK;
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

	public override void onCatchButtonPressed () {
		hookTrigger.onCatchButtonPressed ();
	}

	public override void onObjectExploded (int explodedObjectID) {
		hookTrigger.onObjectExploded (explodedObjectID);
	}

	/// <summary>
	/// BaseVehicle.deleteSelf calls this before destroying the parent object, so the trigger is
	/// told while it still exists.
	/// </summary>
	public override void onDeleteSelf () {
		hookTrigger.onVehicleDeleted ();
	}

}
