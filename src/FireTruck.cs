/*
 * Drives a wheeled truck whose arm hinge is turned by the up-down control and whose catch button
 * sprays water. A cached copy of the arm motor is edited and written back to the hinge in
 * onUpDownControllerChanged and stopLine. The catch press and release handlers switch particle
 * emission and the water sound on and off together. Activation puts the catch control into
 * pressing mode. Deactivation takes it out again and also silences the water and the particles.
 */
using UnityEngine;

public class FireTruck : BaseWheeledVehicle
{
    public HingeJoint2D armJoint1;
    public ParticleSystem waterParticles;
    public AudioSource waterAudio;

    /// <summary>
    /// JointMotor2D is a struct, so this is a copy, and changes reach the hinge only when it is
    /// assigned back through armJoint1.motor.
    /// </summary>
    private JointMotor2D armJoint1Motor;

    /// <summary>
    /// Tracks whether the water sound was started here, so repeated press events call Play only
    /// once and a release calls Stop only when needed.
    /// </summary>
    private bool waterAudioPlaying = false;

    public override void onAwake()
    {
        this.armJoint1Motor = this.armJoint1.motor;
        // Emission starts off, so the truck does not spray until the catch button is pressed.
        setWaterParticleEnabled(false);
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.waterAudio.mute = true;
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
        // For y of 1 and direction of 1 the motor turns at 120 with a weak torque of 10, and y of
        // -1 reverses it.
        this.armJoint1Motor.motorSpeed = y * 120 * this.direction;
        this.armJoint1Motor.maxMotorTorque = 10;
        this.armJoint1.motor = this.armJoint1Motor;
    }

    public override void stopLine()
    {
        // Holding at speed 0 with a higher torque of 100 keeps the arm where it is once the line
        // input stops.
        this.armJoint1Motor.motorSpeed = 0;
        this.armJoint1Motor.maxMotorTorque = 100;
        this.armJoint1.motor = this.armJoint1Motor;
    }

    public override int setSpeed()
    {
        return 600;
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
        this.gameScene.displayController(false, true, true, true);

        this.gameScene.catchControllerSetPressingMode(true);
    }

    public override void onDeactivateVehicle()
    {
        base.onDeactivateVehicle();

        this.gameScene.catchControllerSetPressingMode(false);

        this.waterAudio.Stop();
        this.waterAudioPlaying = false;

        setWaterParticleEnabled(false);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.FIRE_TRUCK;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_FIRE_TRUCK;
    }

    private void setWaterParticleEnabled(bool enabled)
    {
        // The emission module is returned as a struct, but setting enabled on it still changes the
        // live particle system.
        ParticleSystem.EmissionModule em = this.waterParticles.emission;
        em.enabled = enabled;
    }

    public override void onCatchButtonPressed()
    {
        setWaterParticleEnabled(true);

        if (!this.waterAudioPlaying)
        {
            this.waterAudio.Play();
            this.waterAudioPlaying = true;
        }
    }

    public override void onCatchButtonUp()
    {
        setWaterParticleEnabled(false);

        if (this.waterAudioPlaying)
        {
            this.waterAudio.Stop();
            this.waterAudioPlaying = false;
        }
    }
}
