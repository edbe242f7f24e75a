/*
 * Runs a loadable truck with a crane. The digital stick turns a hinge boom and extends two sliders
 * together, and the up-down control winds a distance-joint rope whose hook is handled by
 * HookTrigger. onStart builds the rope renderer, records the rope's starting length as the reel-in
 * limit, and gives the game scene and this vehicle to the hook trigger. onUpdate then redraws the
 * rope each frame. Carrying an object slows every arm motor through armSpeed, and deactivation
 * holds all three joints and stops both sounds.
 */
using UnityEngine;


public class SelfLoader : BaseLoadableVehicle
{
    public HingeJoint2D armJoint1;
    public SliderJoint2D slideJoint1;
    public SliderJoint2D slideJoint2;
    public DistanceJoint2D distanceJoint;
    public HookTrigger hookTrigger;
    public AudioSource armAudioSource;
    public AudioSource lineAudioSource;

    private JointMotor2D armJoint1Motor;
    private JointMotor2D armJoint2Motor;
    private JointMotor2D armJoint3Motor;

    private RopeRenderer rope;

    /// <summary>
    /// Set from the distance joint in onStart, so the rope cannot be reeled in much shorter than
    /// its starting length.
    /// </summary>
    private float initialRopeDistance;

    private bool armAudioPlaying;
    private bool lineAudioPlaying;

    /// <summary>
    /// Multiplier on every arm motor speed: 2.0 when empty and 1.5 while an object is attached.
    /// </summary>
    private float armSpeed = 2.0f;

    public override void onAwake()
    {
        this.armJoint1Motor = this.armJoint1.motor;
        this.armJoint2Motor = this.slideJoint1.motor;
        this.armJoint3Motor = this.slideJoint2.motor;
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.armAudioSource.mute = true;
            this.lineAudioSource.mute = true;
        }

        this.rope = new RopeRenderer(this.distanceJoint, this.gameObject, 0, "black", this.direction);

        // Read before any input has changed the joint, so this captures the rope's starting
        // length.
        this.initialRopeDistance = this.distanceJoint.distance;
        this.hookTrigger.passGameScene(this.gameScene, this);
    }

    public override void onUpdate()
    {
        this.rope.updateRope();
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {
        // For dirY of 1, direction of 1 and armSpeed 2 the hinge turns at -20, or -15 while
        // loaded. Torque 1000 on every joint means that zero input holds them firmly.
        this.armJoint1Motor.motorSpeed = -dirY * 10 * this.direction * this.armSpeed;
        this.armJoint1Motor.maxMotorTorque = 1000;
        this.armJoint1.motor = this.armJoint1Motor;

        // Both sliders share the same speed, so the boom extends evenly: dirX of 1 gives 0.4, or
        // 0.3 while loaded.
        this.armJoint2Motor.motorSpeed = dirX * 0.2f * this.armSpeed;
        this.armJoint2Motor.maxMotorTorque = 1000;
        this.slideJoint1.motor = this.armJoint2Motor;

        this.armJoint3Motor.motorSpeed = dirX * 0.2f * this.armSpeed;
        this.armJoint3Motor.maxMotorTorque = 1000;
        this.slideJoint2.motor = this.armJoint3Motor;

        // The arm sound stops only when both axes are zero, and any other input starts it once.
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
        // Any positive y is checked, and the strict less-than lets the rope end one step short.
        // With a start of 1.0, a length of 1.005 is shortened to 0.995, and the next reel-in is
        // refused.
        if (y > 0)
        {
            if (this.distanceJoint.distance < this.initialRopeDistance)
            {
                return;
            }
        }
        
        // Steps by 0.01 per call, and negative y lets out rope with no upper limit.
        this.distanceJoint.distance += 0.01f * -y;

        if (!this.lineAudioPlaying)
        {
            this.lineAudioSource.Play();
            this.lineAudioPlaying = true;
        }
    }

    public override int setSpeed()
    {
        return 400;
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
        this.hookTrigger.onActivateVehicle();
    }

    public override void onCatchButtonPressed()
    {
        this.hookTrigger.onCatchButtonPressed();
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.SELF_LOADER;
    }

    public override void onObjectExploded(int explodedObjectID)
    {
        this.hookTrigger.onObjectExploded(explodedObjectID);
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_SELF_LOADER;
    }

    // called when deactivates self loader
    public override void onDeactivateVehicle()
    {
        base.onDeactivateVehicle();

        // All three motors get speed 0 with torque 1000, so the boom stays where it is after the
        // player leaves.
        this.armJoint1Motor.motorSpeed = 0;
        this.armJoint1Motor.maxMotorTorque = 1000;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = 0;
        this.armJoint2Motor.maxMotorTorque = 1000;
        this.slideJoint1.motor = this.armJoint2Motor;

        this.armJoint3Motor.motorSpeed = 0;
        this.armJoint3Motor.maxMotorTorque = 1000;
        this.slideJoint2.motor = this.armJoint3Motor;

        if (this.armAudioPlaying)
        {
            this.armAudioSource.Stop();
            this.armAudioPlaying = false;
        }

        if (this.lineAudioPlaying)
        {
            this.lineAudioSource.Stop();
            this.lineAudioPlaying = false;
        }
    }

    public override void onDeleteSelf()
    {
        this.hookTrigger.onVehicleDeleted();
    }

    public override void stopLine()
    {
        if (this.lineAudioPlaying)
        {
            this.lineAudioSource.Stop();
            this.lineAudioPlaying = false;
        }
    }

    public override void onObjectAttached()
    {
        // Lowers every arm motor speed by a quarter while something is carried.
        this.armSpeed = 1.5f;
    }

    public override void onObjectDetached()
    {
        this.armSpeed = 2.0f;
    }

    public override string getLoadOnVehicleString()
    {
        return GameManager.getInstance.getTextLoader().LOAD_ON_SELF_LOADER;
    }
}
