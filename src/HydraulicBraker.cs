/*
 * Runs a wheeled breaker with four driven wheels, two hinge arm joints moved by the digital stick,
 * and a slider tool that the up-down control drives back and forth. onAwake caches the arm and
 * slider motors and the slider's lower limit, which decides the slider's direction. The arm sound
 * follows the stick. The drill sound plays while the up-down control is used, until stopLine halts
 * both the slider and that sound.
 */
using UnityEngine;

public class HydraulicBraker : BaseWheeledVehicle
{
    public HingeJoint2D armJoint1;
    public HingeJoint2D armJoint2;
    public SliderJoint2D armJoint3;
    public WheelJoint2D wheel3;
    public WheelJoint2D wheel4;
    public AudioSource armAudioSource;
    public AudioSource drillAudioSource;

    private JointMotor2D armJoint1Motor;
    private JointMotor2D armJoint2Motor;
    private JointMotor2D armJoint3Motor;
    private JointMotor2D jointMotor3;
    private JointMotor2D jointMotor4;
    /// <summary>
    /// Lower limit of the slider, read once in onAwake. The tool is driven at -3 while at or above
    /// it and at 3 once below it.
    /// </summary>
    private float sliderJointLowerTranslation;

    private bool armAudioPlaying = false;
    private bool drillAudioPlaying = false;

    /// <summary>
    /// Counts up-down calls between slider direction updates.
    /// </summary>
    private int updates = 0;

    // Use this for initialization
    public override void onAwake()
    {
        this.armJoint1Motor = this.armJoint1.motor;
        this.armJoint2Motor = this.armJoint2.motor;
        this.armJoint3Motor = this.armJoint3.motor;
        this.sliderJointLowerTranslation = this.armJoint3.limits.min;

        this.jointMotor3 = this.wheel3.motor;
        this.jointMotor4 = this.wheel4.motor;
    }

    protected override void applyAcceleration()
    {
        base.applyAcceleration();

        // After the base step, the same currentSpeed is copied onto the third and fourth wheel
        // motors, so these two wheels follow currentSpeed as it then stands.
        this.jointMotor3.motorSpeed = this.currentSpeed;
        this.wheel3.motor = this.jointMotor3;
        this.jointMotor4.motorSpeed = this.currentSpeed;
        this.wheel4.motor = this.jointMotor4;
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.armAudioSource.mute = true;
            this.drillAudioSource.mute = true;
        }
    }

    public override void onUpdate()
    {
        
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {
        // For dirY of 1 and direction of 1 the first hinge turns at 20. The second hinge uses dirX
        // without the direction factor, so its sign does not follow direction.
        this.armJoint1Motor.motorSpeed = dirY * 20 * this.direction;
        this.armJoint1Motor.maxMotorTorque = 20;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = dirX * 20;
        this.armJoint2Motor.maxMotorTorque = 20;
        this.armJoint2.motor = this.armJoint2Motor;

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
        // The direction is set on the third call and then on every second call. The counter passes
        // 0 and 1; at 2 the motor is set, the counter resets to 0 and is raised to 1 right after.
        // The value of y is not used, so either input direction moves the tool the same way.
        if (this.updates > 1)
        {
            // At or above the lower limit the slider is driven at -3, and below it at 3, so it
            // keeps swinging around that limit while input lasts. The torque stays at whatever was
            // last set.
            if (this.armJoint3.jointTranslation >= this.sliderJointLowerTranslation)
            {
                this.armJoint3Motor.motorSpeed = -3;
                this.armJoint3.motor = this.armJoint3Motor;
            }
            else
            {
                this.armJoint3Motor.motorSpeed = 3;
                this.armJoint3.motor = this.armJoint3Motor;
            }
            this.updates = 0;
        }
        

        this.updates++;

        if (!this.drillAudioPlaying)
        {
            this.drillAudioSource.Play();
            this.drillAudioPlaying = true;
        }
    }

    public override void stopLine()
    {
        // Speed 0 with torque 100 holds the slider where it is when input stops.
        this.armJoint3Motor.motorSpeed = 0;
        this.armJoint3Motor.maxMotorTorque = 100;
        this.armJoint3.motor = this.armJoint3Motor;

        if (this.drillAudioPlaying)
        {
            this.drillAudioSource.Stop();
            this.drillAudioPlaying = false;
        }
    }

    public override int setSpeed()
    {
        return 250;
    }

    public override int setMaxTorque()
    {
        return 500;
    }

    public override int setAcceleration()
    {
        return 300;
    }

    public override void onActivateVehicle()
    {
        this.gameScene.displayController(true, true, true, false);
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.HYDRAULIC_BRAKER;
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_HYDRAULIC_BRAKER;
    }
}
