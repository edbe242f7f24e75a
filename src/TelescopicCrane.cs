/*
 * Runs a wheeled telescopic crane. The digital pad tilts the boom hinge and extends two slider
 * joints together, the up/down control pays the rope out or reels it in through a DistanceJoint2D,
 * and catch presses go to a HookTrigger. onStart builds the RopeRenderer, records the starting
 * rope length and hands the scene to the hook trigger, and onUpdate then redraws the rope every
 * frame. Two flags keep the arm and line sounds from being started or stopped twice. Attaching a
 * load lowers maxSpeed to 300, and detaching restores 500, the value setSpeed returns.
 */
using UnityEngine;

public class TelescopicCrane : BaseWheeledVehicle {
	
	public HingeJoint2D armJoint1;
	public SliderJoint2D slideJoint1;
	public SliderJoint2D slideJoint2;
	public DistanceJoint2D distanceJoint;
	public HookTrigger hookTrigger;
	public AudioSource armAudioSource;
	public AudioSource lineAudioSource;
	
	private JointMotor2D armJoint1Motor;
	private JointMotor2D armJoint2Motor;
	private JointMotor2D armJoint3Motor;
	private RopeRenderer rope;
	private float initialRopeDistance;
	private bool armAudioPlaying;
	private bool lineAudioPlaying;

	public override void onAwake(){
		armJoint1Motor = armJoint1.motor;
		armJoint2Motor = slideJoint1.motor;
		armJoint3Motor = slideJoint2.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
			lineAudioSource.mute = true;
		}
		rope = new RopeRenderer (distanceJoint, gameObject, 0f, "black", direction);
		// This length is captured once and becomes the floor for reeling in.
		initialRopeDistance = distanceJoint.distance;
		hookTrigger.passGameScene (gameScene, this);
	}
	
	public override void onUpdate(){
		rope.updateRope();
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){
		armJoint1Motor.motorSpeed = dirY * 8 * direction;
		armJoint1Motor.maxMotorTorque = 200;
		armJoint1.motor = armJoint1Motor;

		// Both sliders share one speed so the boom sections telescope together; a dirX of 1 gives
		// 0.4 on each.
		armJoint2Motor.motorSpeed = dirX * 0.4f;
		armJoint2Motor.maxMotorTorque = 20;
		slideJoint1.motor = armJoint2Motor;

		armJoint3Motor.motorSpeed = dirX * 0.4f;
		armJoint3Motor.maxMotorTorque = 20;
		slideJoint2.motor = armJoint3Motor;

		if(dirX==0 && dirY==0){
			if(armAudioPlaying){
				armAudioSource.Stop();
				armAudioPlaying = false;
			}
		}else{
			if(!armAudioPlaying){
				armAudioSource.Play();
				armAudioPlaying = true;
			}
		}
	}
	
	public override void onUpDownControllerChanged(float y){
		// Positive y shortens the rope but is blocked once the length is below the starting
		// length. The check runs before the step, so the rope can end one step short: with a start
		// of 2.0, a length of 2.005 and y of 1 gives 1.995, and further reeling then stops.
		// Negative y lengthens the rope with no limit here.
		if(y>0 && distanceJoint.distance<initialRopeDistance){
			return;
		}
		distanceJoint.distance += 0.01f*-y;
		// The line sound starts here and is stopped only by stopLine or onDeactivateVehicle.
		if(!lineAudioPlaying){
			lineAudioSource.Play();
			lineAudioPlaying = true;
		}
	}
	
	public override int setSpeed(){
		return 500;
	}
	
	public override int setMaxTorque(){
		return 100;
	}

	public override int setAcceleration(){
		return 300;
	}
	
	public override void onActivateVehicle(){
		gameScene.displayController(true,true,true,true);
		hookTrigger.onActivateVehicle();
	}
	public override void onCatchButtonPressed(){
		hookTrigger.onCatchButtonPressed();
	}
		
	public override VehicleType getVehicleType(){
		return VehicleType.TELE_CRANE;
	}
	
	public override void onObjectExploded(int explodedObjectID){
		hookTrigger.onObjectExploded (explodedObjectID);
	}
	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TELE_CRANE;
	}
	
	/// <summary>
	/// Zero-speed motors halt the boom when the player leaves, and both sounds are stopped so
	/// neither keeps playing on an idle crane.
	/// </summary>
	public override void onDeactivateVehicle(){
		base.onDeactivateVehicle();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 200;
		armJoint1.motor = armJoint1Motor;
		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 20;
		slideJoint1.motor = armJoint2Motor;
		armJoint3Motor.motorSpeed = 0;
		armJoint3Motor.maxMotorTorque = 20;
		slideJoint2.motor = armJoint3Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
		if(lineAudioPlaying){
			lineAudioSource.Stop();
			lineAudioPlaying = false;
		}
	}
	
	/// <summary>
	/// Tells the hook trigger that this vehicle is being removed.
	/// </summary>
	public override void onDeleteSelf(){hookTrigger.onVehicleDeleted();}

	public override void stopLine(){
		if(lineAudioPlaying){
			lineAudioSource.Stop();
			lineAudioPlaying = false;
		}
	}

	public override void onObjectAttached(){maxSpeed = 300;}
	public override void onObjectDetached(){maxSpeed = 500;}
}
