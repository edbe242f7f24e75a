/*
 * Runs a wheeled loader whose digital stick drives two hinge arms, with one sound running while
 * any stick direction is held. Motor copies cached in onAwake are edited and assigned back on each
 * change. Deactivation zeroes both motors at torque 20 and stops the sound, so the arms hold still
 * after the player leaves.
 */
using UnityEngine;

public class SkidLoader : BaseWheeledVehicle
{
    public HingeJoint2D armJoint1;
    public HingeJoint2D armJoint2;
    public AudioSource armAudioSource;

    /// <summary>
    /// Struct copies of the joint motors, which take effect only when assigned back to the joints.
    /// </summary>
    private JointMotor2D armJoint1Motor;
    private JointMotor2D armJoint2Motor;

    private bool armAudioPlaying = false;

    public override void onAwake()
    {
        this.armJoint1Motor = this.armJoint1.motor;
        this.armJoint2Motor = this.armJoint2.motor;
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.armAudioSource.mute = true;
        }
    }

    public override void onUpdate()
    {
        
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {
        // For dirY of 1 and direction of 1 the first hinge turns at 40. The second turns at -dirX
        // times 40 and does not use direction. Both use torque 20.
        this.armJoint1Motor.motorSpeed = dirY * 40 * this.direction;
        this.armJoint1Motor.maxMotorTorque = 20;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = -dirX * 40;
        this.armJoint2Motor.maxMotorTorque = 20;
        this.armJoint2.motor = this.armJoint2Motor;

        // Zero on both axes stops the sound, and any other input starts it once.
        if (dirX == 0 && dirY == 0)
        {
            if (this.armAudioPlaying)
            {
                this.armAudioSource.Stop();
                this.armAudioPlaying = false;
            }
        }
        else
        {
            if (!this.armAudioPlaying)
            {
                this.armAudioSource.Play();
                this.armAudioPlaying = true;
            }
        }
    }

    public override void onUpDownControllerChanged(float y)
    {
        
    }

    public override int setSpeed()
    {
        return 300;
    }

    public override int setMaxTorque()
    {
        return 20;
    }

    public override int setAcceleration()
    {
        return 300;
    }

    public override void onActivateVehicle()
    {
        this.gameScene.displayController(true, false, true, false);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.SKID_LOADER;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_SKID_LOADER;
    }

    // called when deactivates skid loader
    public override void onDeactivateVehicle()
    {
        base.onDeactivateVehicle();

        // Speed 0 at the same torque of 20 used while moving, so the arms are held with the same
        // strength as during control.
        this.armJoint1Motor.motorSpeed = 0;
        this.armJoint1Motor.maxMotorTorque = 20;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = 0;
        this.armJoint2Motor.maxMotorTorque = 20;
        this.armJoint2.motor = this.armJoint2Motor;

        if (this.armAudioPlaying)
        {
            this.armAudioSource.Stop();
            this.armAudioPlaying = false;
        }
    }
}
