/*
 * Runs a wheeled ladder vehicle. The digital stick raises the ladder hinge and extends its slider,
 * the up-down control turns a second hinge, and the catch button sprays water with its own sound.
 * Motor structs are cached in onAwake and written back on every change. Deactivation stops both
 * stick-driven motors at their usual torques, ends the catch pressing mode set on activation, and
 * silences the water, particles and arm sound. Attaching an object lowers maxSpeed to 300, and
 * detaching restores 500, the value setSpeed returns.
 */
using UnityEngine;

public class Ladder : BaseWheeledVehicle
{
    public HingeJoint2D armJoint1;
    public HingeJoint2D armJoint3;
    public SliderJoint2D slideJoint1;
    public AudioSource armAudioSource;
    public AudioSource waterAudio;
    public ParticleSystem waterParticles;

    private JointMotor2D armJoint1Motor;
    /// <summary>
    /// This motor copy belongs to slideJoint1 and is written back only to that slider.
    /// </summary>
    private JointMotor2D armJoint2Motor;
    private JointMotor2D armJoint3Motor;

    private bool armAudioPlaying = false;
    private bool waterAudioPlaying = false;


    // Use this for initialization
    public override void onAwake()
    {
        this.armJoint1Motor = this.armJoint1.motor;
        this.armJoint2Motor = this.slideJoint1.motor;
        this.armJoint3Motor = this.armJoint3.motor;

        setWaterParticleEnabled(false);
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.armAudioSource.mute = true;
            this.waterAudio.mute = true;
        }
    }

    public override void onUpdate()
    {
        
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {
        // For dirY of 1 and direction of 1 the hinge turns at 8 with torque 200. The slider moves
        // at dirX times 0.4 with torque 20.
        this.armJoint1Motor.motorSpeed = dirY * 8 * this.direction;
        this.armJoint1Motor.maxMotorTorque = 200;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = dirX * 0.4f;
        this.armJoint2Motor.maxMotorTorque = 20;
        this.slideJoint1.motor = this.armJoint2Motor;

        // The arm sound runs while either axis is nonzero and stops once both return to zero.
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
        // Speed is y times 120 times direction with a weak torque of 10, so y of -1 reverses the
        // turn.
        this.armJoint3Motor.motorSpeed = y * 120 * this.direction;
        this.armJoint3Motor.maxMotorTorque = 10;
        this.armJoint3.motor = this.armJoint3Motor;
    }

    public override int setSpeed()
    {
        return 500;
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
        this.gameScene.displayController(true, true, true, true);

        this.gameScene.catchControllerSetPressingMode(true);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.TELE_CRANE;
    }

    public override void onObjectExploded(int explodedObjectID)
    {
        
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_FIRE_TRUCK;
    }

    // called when deactivates ladder
    public override void onDeactivateVehicle()
    {
        base.onDeactivateVehicle();

        // Motors are stopped at their usual torques, so the ladder and slider hold their position
        // after the player leaves.
        this.armJoint1Motor.motorSpeed = 0;
        this.armJoint1Motor.maxMotorTorque = 200;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = 0;
        this.armJoint2Motor.maxMotorTorque = 20;
        this.slideJoint1.motor = this.armJoint2Motor;

        this.gameScene.catchControllerSetPressingMode(false);

        // The water sound is stopped without checking the flag. Resetting the flag lets the next
        // press start the sound again.
        this.waterAudio.Stop();
        this.waterAudioPlaying = false;

        setWaterParticleEnabled(false);

        if (this.armAudioPlaying)
        {
            this.armAudioSource.Stop();
            this.armAudioPlaying = false;
        }
    }

    public override void onDeleteSelf()
    {
        
    }

    public override void stopLine()
    {
        // Holding at 0 with torque 100 keeps the turning joint from drifting when the up-down
        // input ends.
        this.armJoint3Motor.motorSpeed = 0;
        this.armJoint3Motor.maxMotorTorque = 100;
        this.armJoint3.motor = this.armJoint3Motor;
    }

    public override void onObjectAttached()
    {
        // Lower limit while an object is carried; onObjectDetached restores 500.
        this.maxSpeed = 300;
    }

    public override void onObjectDetached()
    {
        this.maxSpeed = 500;
    }

    private void setWaterParticleEnabled(bool enabled)
    {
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
