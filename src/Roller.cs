/*
 * Defines a plain wheeled roller whose arm and stick handlers are empty, leaving only driving. It
 * mutes the engine when sound is disabled. It returns speed 100, the lowest setSpeed value in
 * these files, with torque 10 and acceleration 300.
 */
using UnityEngine;

public class Roller : BaseWheeledVehicle
{
    public Rigidbody2D rollerBody;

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
        return 100;
    }

    public override int setMaxTorque()
    {
        return 10;
    }

    public override int setAcceleration()
    {
        return 300;
    }

    public override void onActivateVehicle()
    {
        this.gameScene.displayController(false, false, true, false);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.ROLLER;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_ROLLER;
    }
}
