/*
 * Runs a stationary tower crane. The digital pad moves a trolley along a slider joint with dirX
 * and raises or lowers the hook rope with dirY; accelerate and stop are empty, so the crane never
 * drives. hookSpeed is shared state: it is 1.5 with no load and drops to 1 while an object is
 * attached, scaling both trolley speed and rope step. The hook trigger receives null in place of a
 * vehicle in onStart.
 */
using UnityEngine;

public class TowerCrane : BaseVehicle {
	
	public SliderJoint2D slideJoint1;
	public DistanceJoint2D distanceJoint;
	public HookTrigger hookTrigger;
	public AudioSource armAudioSource;
	
	private JointMotor2D armJoint1Motor;
	private RopeRenderer rope;
	private bool armAudioPlaying;
	private float initialRopeDistance = 0.5f;
	private float hookSpeed = 1.5f;
	
	public override void onAwake(){
		armJoint1Motor = slideJoint1.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			armAudioSource.mute = true;
		}
		rope = new RopeRenderer (distanceJoint, gameObject, 0f, "black", direction);
		hookTrigger.passGameScene (gameScene, null);
	}
	
	public override void onUpdate(){
		rope.updateRope();
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){
		// Trolley speed for a dirX of 1 is 1.2 unloaded and 0.8 loaded.
		armJoint1Motor.motorSpeed = dirX * 0.8f * hookSpeed;
		armJoint1Motor.maxMotorTorque = 5;
		slideJoint1.motor = armJoint1Motor;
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
		// Reeling in stops at 0.5, but only for a dirY of exactly 1. The motor and sound above are
		// already updated, so the trolley still moves. Each call changes the length by 0.01575
		// unloaded or 0.0105 loaded, so the rope can end up to one step below 0.5.
		if(dirY==1 && distanceJoint.distance<=initialRopeDistance){
			return;
		}
		distanceJoint.distance += 0.0105f*-dirY * hookSpeed;
	}
	public override void onUpDownControllerChanged(float y){

	}
	
	public override void onActivateVehicle(){
		gameScene.displayController(true,false,false,true);
		hookTrigger.onActivateVehicle();
	}
	public override void accelerate(float direction){}
	public override void stop(){}
	public override void onCatchButtonPressed(){
		hookTrigger.onCatchButtonPressed();
	}
		
	public override VehicleType getVehicleType(){
		return VehicleType.TOWER_CRANE;
	}
	
	public override void onObjectExploded(int explodedObjectID){
		hookTrigger.onObjectExploded (explodedObjectID);
	}
	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TOWER_CRANE;
	}
	
	public override void onDeactivateVehicle(){
		base.onDeactivateVehicle();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 5;
		slideJoint1.motor = armJoint1Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}
	
	public override void onDeleteSelf(){hookTrigger.onVehicleDeleted();}

	public override void onObjectAttached(){hookSpeed = 1f;}
	public override void onObjectDetached(){hookSpeed = 1.5f;}
}
