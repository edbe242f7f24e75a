/*
 * Drives a wheeled wrecking crane whose digital pad swings the boom hinge with dirX and pays out
 * or reels in the ball rope with dirY. onStart builds the rope renderer from the DistanceJoint2D,
 * and onUpdate redraws it every frame. The arm sound follows only dirX, so rope changes alone make
 * no sound.
 */
using UnityEngine;

public class WreckingCrane : BaseWheeledVehicle {
	
	public HingeJoint2D armJoint1;
	public DistanceJoint2D distanceJoint;
	public AudioSource armAudioSource;
	
	private JointMotor2D armJoint1Motor;
	private RopeRenderer rope;
	private bool armAudioPlaying;
	private float initialRopeDistance = 0.5f;
	
	public override void onAwake(){
		armJoint1Motor = armJoint1.motor;
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			armAudioSource.mute = true;
		}
		rope = new RopeRenderer (distanceJoint, gameObject, -60f, "black", direction);
	}
	
	public override void onUpdate(){
		rope.updateRope();
	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){
		// Unlike the other hinge arms, this speed ignores direction: a dirX of 1 always gives -20,
		// with a torque limit of 1000.
		armJoint1Motor.motorSpeed = -dirX * 20f;
		armJoint1Motor.maxMotorTorque = 1000;
		armJoint1.motor = armJoint1Motor;
		// Reeling in with a dirY of exactly 1 is allowed only above 0.5. Each call moves the
		// length by 0.0105, so 0.505 becomes 0.4945 and reeling then stops. Any other dirY passes,
		// including negative values, which lengthen the rope.
		if(dirY!=1 || distanceJoint.distance>initialRopeDistance){
			distanceJoint.distance += 0.0105f*-dirY;
		}
		if(dirX==0){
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
	
	public override void onUpDownControllerChanged(float y){}
	
	public override int setSpeed(){
		return 200;
	}
	
	public override int setMaxTorque(){
		return 300;
	}
	
	public override int setAcceleration(){
		return 300;
	}
	
	public override void onActivateVehicle(){
		gameScene.displayController(true,false,true,false);
	}
		
	public override VehicleType getVehicleType(){
		return VehicleType.WRECKING_CRANE;
	}
	
	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_WRECKING_CRANE;
	}
	
	public override void onDeactivateVehicle(){
		base.onDeactivateVehicle();
		armJoint1Motor.motorSpeed = 0;
		armJoint1Motor.maxMotorTorque = 200;
		armJoint1.motor = armJoint1Motor;
		if(armAudioPlaying){
			armAudioSource.Stop();
			armAudioPlaying = false;
		}
	}
}
