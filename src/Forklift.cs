/*
 * Runs a wheeled lift whose digital stick moves two slider joints together and tilts a hinge. One
 * arm sound plays while any stick direction is held. Motor settings are cached as struct copies in
 * onAwake and written back to their joints on every change. stopLine zeroes the sliders and stops
 * the arm sound.
 */
using UnityEngine;

public class Forklift : BaseWheeledVehicle
{
    public SliderJoint2D slideJoint1;
    public SliderJoint2D slideJoint2;
    public HingeJoint2D hingeJoint1;
    public AudioSource armAudioSource;

    /// <summary>
    /// These are three struct copies, one per joint, and edits take effect only when assigned back
    /// to the matching joint's motor property.
    /// </summary>
    private JointMotor2D armJoint1Motor;
    private JointMotor2D armJoint2Motor;
    private JointMotor2D armJoint3Motor;

    private bool armAudioPlaying = false;

    public override void onAwake()
    {
        this.armJoint1Motor = this.slideJoint1.motor;
        this.armJoint2Motor = this.slideJoint2.motor;
        this.armJoint3Motor = this.hingeJoint1.motor;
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
        // With no horizontal input the hinge is held at speed 0 with torque 1000, so the tilt
        // stays put. While tilting, torque drops to 2: for dirX of 1 the hinge turns at -20, but
        // only gently against load.
        if (dirX == 0)
        {
            this.armJoint3Motor.motorSpeed = 0;
            this.armJoint3Motor.maxMotorTorque = 1000;
            this.hingeJoint1.motor = this.armJoint3Motor;
        }
        else
        {
            this.armJoint3Motor.motorSpeed = -dirX * 20;
            this.armJoint3Motor.maxMotorTorque = 2;
            this.hingeJoint1.motor = this.armJoint3Motor;
        }

        // Both sliders get the same speed, dirY times 0.2, so the two rails move as one. For dirY
        // of -1 each moves at -0.2, and dirY of 0 holds them with torque 1000.
        this.armJoint1Motor.motorSpeed = dirY * 0.2f;
        this.armJoint1Motor.maxMotorTorque = 1000;
        this.slideJoint1.motor = this.armJoint1Motor;
        this.armJoint2Motor.motorSpeed = dirY * 0.2f;
        this.armJoint2Motor.maxMotorTorque = 1000;
        this.slideJoint2.motor = this.armJoint2Motor;

        // The sound follows the whole stick: it stops only when both axes are zero, and it is
        // started once when either axis becomes nonzero.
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

    public override void stopLine()
    {
        // The sliders are held here with torque 100, lower than the 1000 used while the stick is
        // being handled.
        this.armJoint1Motor.motorSpeed = 0;
        this.armJoint1Motor.maxMotorTorque = 100;
        this.slideJoint1.motor = this.armJoint1Motor;
        this.armJoint2Motor.motorSpeed = 0;
        this.armJoint2Motor.maxMotorTorque = 100;
        this.slideJoint2.motor = this.armJoint2Motor;

        if (this.armAudioPlaying)
        {
            this.armAudioSource.Stop();
            this.armAudioPlaying = false;
        }
    }

    public override int setSpeed()
    {
        return 300;
    }

    public override int setMaxTorque()
    {
        return 100;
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
        return VehicleType.FORKLIFT;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_FORKLIFT;
    }
}
