/*
 * A wheeled truck that pours cement while the catch button is held. Activation switches the catch
 * controller to pressing mode. Pressing and releasing turn particle emission on and off, and
 * deactivation restores the controller and stops the flow.
 */
using UnityEngine;

public class CementTruck : BaseWheeledVehicle {
	
	bool audioPlaying = false;
	public ParticleSystem cementParticles;

	public override void onAwake () {
		
		// Emission starts off so the truck does not pour before the button is first pressed.
		setCementParticleEnabled (false);
	}

	public override void onStart() {
		if (GameManager.getInstance.SETTING_SOUND_ENABLED == false) {
			engineAudioSource.mute = true;
		}
	}

	public override void onUpdate() {
	}

	public override void onDigitalControllerChanged (float dirX, float dirY) {
		
	}

	public override void onUpDownControllerChanged (float y) {
		
	}

	public override void onCatchButtonPressed () {
		
		setCementParticleEnabled (true);
	}

	public override void onCatchButtonUp () {
		setCementParticleEnabled (false);
	}

	private void setCementParticleEnabled (bool enabled) {
		// The emission module is a struct that writes through to the particle system, so setting
		// the flag on this local copy is enough.
		var em = cementParticles.emission;
		em.enabled = enabled;
	}

	public override int setSpeed() {
		return 450;
	}

	public override int setMaxTorque () {
		return 100;
	}

	/// <summary>
	/// At 300 per second, the truck needs about 1.5 s to reach its max speed of 450.
	/// </summary>
	public override int setAcceleration () {
		return 300;
	}

	public override void onActivateVehicle () {

		gameScene.displayController (false, false, true, true);
		gameScene.catchControllerSetPressingMode (true);
	}

	public override void onDeactivateVehicle () {
		base.onDeactivateVehicle ();
		gameScene.catchControllerSetPressingMode (false);
		setCementParticleEnabled (false);
	}

	public override VehicleType getVehicleType () {
		return VehicleType.CEMENT_TRUCK;
	}

	public override string getDriveVehicleString () {
		return GameManager.getInstance.getTextLoader ().VEHICLE_CEMENT_TRUCK;
	}

}
