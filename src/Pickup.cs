/*
 * Describes a loadable pickup with no arm or line, so its stick and up-down handlers do nothing.
 * It returns its speed, torque and acceleration numbers and mutes the engine when sound is off. It
 * takes its driving and loading text from the game's text loader.
 */
using UnityEngine;

public class Pickup : BaseLoadableVehicle
{

    public override void onAwake()
    {
        
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
        }
    }

    public override void onUpdate()
    {
        
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {

    }

    public override void onUpDownControllerChanged(float y)
    {
        
    }

    public override int setSpeed()
    {
        return 800;
    }

    public override int setMaxTorque()
    {
        return 10;
    }

    public override int setAcceleration()
    {
        return 500;
    }

    public override void onActivateVehicle()
    {
        // Only the third controller flag is true here, the same set that Roller passes.
        this.gameScene.displayController(false, false, true, false);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.PICKUP;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_PICKUP;
    }

    public override string getLoadOnVehicleString()
    {
        return GameManager.getInstance.getTextLoader().LOAD_ON_PICKUP;
    }
}
