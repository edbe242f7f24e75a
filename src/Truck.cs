/*
 * Drives a truck that can couple a trailer through a TrailerConnectionSensor. Catch presses and
 * deletion go to the sensor, and activation shows the catch control only once the scene reports a
 * trailer. onReverse plays a reversing sound while its condition holds and stops it otherwise,
 * with reverseSoundPlaying preventing repeated calls.
 */
using UnityEngine;

public class Truck : BaseWheeledVehicle {
	
	public TrailerConnectionSensor sensor;
	public AudioSource reverseAudioSource;
	
	private bool reverseSoundPlaying;
	private bool needsCatch = false;
	
	public override void onAwake(){
		
	}
	
	public override void onStart(){
		if(!GameManager.getInstance.SETTING_SOUND_ENABLED){
			engineAudioSource.mute = true;
			reverseAudioSource.mute = true;
		}
	}
	
	public override void onUpdate(){

	}
	
	public override void onDigitalControllerChanged(float dirX, float dirY){

	}
	
	public override void onUpDownControllerChanged(float y){

	}
	
	public override void onCatchButtonPressed(){
		sensor.onCatchButtonPressed();
	}
	
	public override int setSpeed(){
		return 400;
	}
	
	public override int setMaxTorque(){
		return 10;
	}
	
	public override int setAcceleration(){
		return 300;
	}
	
	public override void onActivateVehicle(){
		// needsCatch is never cleared in this class, so once a trailer has been seen, later
		// activations keep showing the catch control.
		if(gameScene.getTrailer()!=null){
			needsCatch = true;
		}
		gameScene.displayController(false,false,true,needsCatch);
		// The catch control is drawn pressed when the sensor already reports a connection.
		gameScene.setCatchControllerTexturePressed(sensor.isConnected());
	}
	
	public override VehicleType getVehicleType(){
		return VehicleType.TRUCK;
	}
	
	public override void deleteSelf(){
		// The sensor is notified before the base class deletes the truck.
		sensor.onDeleteTruck();
		base.deleteSelf();
	}

	public override string getDriveVehicleString(){
		return GameManager.getInstance.getTextLoader().VEHICLE_TRUCK;
	}
	protected override void onReverse(float direction, float accelerationDirection){
		// The sound plays only when the product is exactly 1, as with 1 and 1 or -1 and -1;
		// opposite signs or a zero give any other value and stop it.
		if(direction*accelerationDirection==1){
			if(!reverseSoundPlaying){
				reverseAudioSource.Play();
				reverseSoundPlaying = true;
			}
		}else{
			if(reverseSoundPlaying){
				reverseAudioSource.Stop();
				reverseSoundPlaying = false;
			}
		}
	}
}
