/*
 * Drives a tow truck with a hinge arm on the up/down control and a hook that hangs on a rope drawn
 * from a DistanceJoint2D. onStart builds the rope renderer and gives the hook trigger the scene
 * and this vehicle. After that, onUpdate redraws the rope each frame, and catch presses,
 * explosions and deletion are passed to the hook trigger. The arm sound starts with control input
 * and stops in stopLine or on deactivation, tracked by armAudioPlaying.
 */
using UnityEngine;

public class TowTruck : BaseWheeledVehicle {
	
	public HingeJoint2D armJoint1;
	public DistanceJoint2D distanceJoint;
	public HookTrigger hookTrigger;
	public AudioSource armAudioSource;
	
	private JointMotor2D armJoint1Motor;
	private RopeRenderer rope;
	private bool armAudioPlaying;

	public override void onAwake(){
		armJoint1Motor = armJoint1.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
		}
		rope = new RopeRenderer (distanceJoint, gameObject, 20f, "black", direction);
		hookTrigger.passGameScene (gameScene, this);
	}
	
	public override void onUpdate(){
		rope.updateRope();
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){

	}
	
	public override void onUpDownControllerChanged(float y){
		// The sign is inverted here: a y of 1 gives -10 times direction, so pushing up drives the
		// hinge the opposite way from the tipper's arm.
		armJoint1Motor.motorSpeed = -y * 10 * direction;
		armJoint1Motor.maxMotorTorque = 100;
		armJoint1.motor = armJoint1Motor;
		if(!armAudioPlaying){
			armAudioSource.Play();
			armAudioPlaying = true;
		}
	}
	
	public override void stopLine(){
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100;
		armJoint1.motor = armJoint1Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}

	/// <summary>
	/// Compared with the other vehicles, this one has low torque and high acceleration: 10 and
	/// 1000, against 100 and 300 for the telescopic crane.
	/// </summary>
	public override int setSpeed(){
		return 400;
	}
	
	public override int setMaxTorque(){
		return 10;
	}
	
	public override int setAcceleration(){
		return 1000;
	}

	public override void onActivateVehicle(){
		gameScene.displayController(false,true,true,true);
		hookTrigger.onActivateVehicle();
	}
	public override void onCatchButtonPressed(){
		hookTrigger.onCatchButtonPressed();
	}
		
	public override VehicleType getVehicleType(){
		return VehicleType.TOW_TRUCK;
	}
	
	public override void onObjectExploded(int explodedObjectID){
		hookTrigger.onObjectExploded (explodedObjectID);
	}
	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TOW_TRUCK;
	}
	
	public override void onDeactivateVehicle(){
		base.onDeactivateVehicle();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100;
		armJoint1.motor = armJoint1Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}
	
	public override void onDeleteSelf(){hookTrigger.onVehicleDeleted();}
}
