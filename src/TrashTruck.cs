/*
 * Drives a loadable trash truck with one hinge arm on the up/down control and a hook trigger that
 * receives catch presses, explosion notices and deletion. onStart mutes the sounds when sound is
 * disabled and passes the scene and this vehicle to the hook trigger; the digital pad and onUpdate
 * do nothing. The arm motor and sound start on input and are stopped by stopLine or deactivation,
 * with armAudioPlaying preventing a repeated Play or Stop.
 */
using UnityEngine;

public class TrashTruck : BaseLoadableVehicle {
	
	public HingeJoint2D armJoint1;
	public AudioSource armAudioSource;
	public HookTrigger hookTrigger;
	
	private JointMotor2D armJoint1Motor;
	private bool armAudioPlaying;

	public override void onAwake(){
		armJoint1Motor = armJoint1.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
		}
		hookTrigger.passGameScene(gameScene, this);
	}
	
	public override void onUpdate(){
	
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){

	}
	
	public override void onUpDownControllerChanged(float y){
		// This is the largest arm gain among these vehicles: a y of 1 gives -60 times direction,
		// inverted like the tow truck's arm.
		armJoint1Motor.motorSpeed = y * -60 * direction;
		armJoint1Motor.maxMotorTorque = 100;
		armJoint1.motor = armJoint1Motor;
		if(!armAudioPlaying){
			armAudioSource.Play();
			armAudioPlaying = true;
		}
	}
	
	public override void stopLine(){
		// Speed 0 stops driving the arm when input ends; the joint otherwise keeps the last speed
		// written to it.
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 100;
		armJoint1.motor = armJoint1Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}
	
	public override int setSpeed(){
		return 500;
	}
	
	public override int setMaxTorque(){
		return 100;
	}
	
	public override int setAcceleration(){
		return 500;
	}

	public override void onActivateVehicle(){
		gameScene.displayController(false,true,true,true);
	}
		
	public override VehicleType getVehicleType(){
		return VehicleType.TRASH_TRUCK;
	}

	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TRASH_TRUCK;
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
	public override void onCatchButtonPressed(){
		hookTrigger.onCatchButtonPressed();
	}
	public override void onObjectExploded(int explodedObjectID){
		hookTrigger.onObjectExploded (explodedObjectID);
	}
	public override void onDeleteSelf(){hookTrigger.onVehicleDeleted();}

	public override string getLoadOnVehicleString(){
		return GameManager.getInstance.getTextLoader().LOAD_ON_TRASH_TRUCK;
	}
}
