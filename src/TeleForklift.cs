/*
 * Drives a telescopic forklift's boom. The digital pad tilts the first hinge and extends both
 * slider joints together, and the up/down control turns the second hinge. Each handler edits a
 * JointMotor2D copy, sets its speed and torque limit, and writes it back to its joint. A shared
 * armAudioPlaying flag makes the arm sound start once and stop once across the input handlers,
 * stopLine and onDeactivateVehicle.
 */
using UnityEngine;

public class TeleForklift : BaseWheeledVehicle {

	public HingeJoint2D armJoint1;
	public HingeJoint2D armJoint2;
	public SliderJoint2D slideJoint1;
	public SliderJoint2D slideJoint2;
	public AudioSource armAudioSource;
	
	private JointMotor2D armJoint1Motor;
	private JointMotor2D armJoint2Motor;
	private JointMotor2D armJoint3Motor;
	private JointMotor2D armJoint4Motor;
	private bool armAudioPlaying;
	
	public override void onAwake(){
		armJoint1Motor = armJoint1.motor;
		armJoint1Motor = armJoint2.motor;
		armJoint3Motor = slideJoint1.motor;
		armJoint4Motor = slideJoint2.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
		}
	}
	
	public override void onUpdate(){
	
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){
		// JointMotor2D is a struct, so the field is edited and then assigned back to the joint;
		// without that assignment the hinge keeps its old motor. A dirY of 1 gives 8 times
		// direction.
		armJoint1Motor.motorSpeed = dirY * 8 * direction;
		armJoint1Motor.maxMotorTorque = 1000;
		armJoint1.motor = armJoint1Motor;

		// Both sliders get the same speed so the two boom sections extend in step; a dirX of -1
		// gives -0.2 on each.
		armJoint3Motor.motorSpeed = dirX * 0.2f;
		armJoint3Motor.maxMotorTorque = 100;
		slideJoint1.motor = armJoint3Motor;

		armJoint4Motor.motorSpeed = dirX * 0.2f;
		armJoint4Motor.maxMotorTorque = 100;
		slideJoint2.motor = armJoint4Motor;

		// The arm sound plays while either axis is nonzero and stops when both return to zero; the
		// flag keeps a playing clip from being restarted.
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
		armJoint2Motor.motorSpeed = y * 16 * direction;
		armJoint2Motor.maxMotorTorque = 100;
		armJoint2.motor = armJoint2Motor;
		// This handler only starts the sound; stopLine zeroes this hinge's motor and stops the
		// sound.
		if(!armAudioPlaying){
			armAudioSource.Play();
			armAudioPlaying = true;
		}
	}
	
	public override void stopLine(){
		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 100;
		armJoint2.motor = armJoint2Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}

	public override int setSpeed(){
		return 150;
	}
	
	public override int setMaxTorque(){
		return 100;
	}
	
	public override int setAcceleration(){
		return 300;
	}
	
	public override void onActivateVehicle(){
		gameScene.displayController(true,true,true,false);
	}
	
	public override VehicleType getVehicleType(){
		return VehicleType.TELE_FORKLIFT;
	}

	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TELE_FORKLIFT;
	}
	
	public override void onDeactivateVehicle(){
		base.onDeactivateVehicle();
		// After the base deactivation, every motor is set to speed 0 so the boom is no longer
		// driven once the player leaves; each joint keeps its own torque limit.
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 200;
		armJoint1.motor = armJoint1Motor;
		armJoint2Motor.motorSpeed = 0;
		armJoint2Motor.maxMotorTorque = 20;
		armJoint2.motor = armJoint2Motor;
		armJoint3Motor.motorSpeed = 0;
		armJoint3Motor.maxMotorTorque = 20;
		slideJoint1.motor = armJoint3Motor;
		armJoint4Motor.motorSpeed = 0;
		armJoint4Motor.maxMotorTorque = 100;
		slideJoint2.motor = armJoint4Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}
}
