/*
 * Flies a hook-carrying aircraft from the digital stick, which stores the direction for
 * FixedUpdate and adds a push on each change. The up-down control lengthens or shortens a
 * distance-joint rope. The first nonzero stick input cuts gravity to 0.02, starts the engine sound
 * with a rising-pitch coroutine and enables the propeller animation, and the started flag keeps
 * this from repeating. FixedUpdate then tilts the body and moves the engine pitch toward targets
 * picked by the stored horizontal direction. Catch, explosion and deletion events are handed to
 * the hook trigger, which receives the game scene in onStart.
 */
using UnityEngine;
using System.Collections;

public class Helicopter : BaseVehicle
{
    public Transform backPropeller;
    public Rigidbody2D body;
    public DistanceJoint2D distanceJoint;
    public HookTrigger hookTrigger;
    public Animator propellerAnimator;
    public AudioSource lineAudioSource;

    private RopeRenderer rope;

    /// <summary>
    /// Stays false until the first stick input. It gates the back propeller spin and the engine
    /// restart on reactivation.
    /// </summary>
    private bool started = false;
    /// <summary>
    /// Shortest rope length allowed when reeling in.
    /// </summary>
    private float initialRopeDistance = 0.5f;

    private bool lineAudioPlaying;
    /// <summary>
    /// These hold the last stick values, which FixedUpdate reads on every physics step.
    /// </summary>
    private float controllerDirX = 0;
    private float controllerDirY = 0;

    public override void onAwake()
    {
        GameObject point = new GameObject();
        point.transform.parent = this.gameObject.transform;
        point.transform.localPosition = this.body.centerOfMass;
    }

    public override void onStart()
    {
        if (!GameManager.getInstance.SETTING_SOUND_ENABLED)
        {
            this.engineAudioSource.mute = true;
            this.lineAudioSource.mute = true;
        }

        // onUpdate calls updateRope on this renderer every frame, so it relies on this step having
        // already run.
        this.rope = new RopeRenderer(this.distanceJoint, this.gameObject, 0, "black", this.direction);
        // Passes null as the second argument, where SelfLoader passes itself.
        this.hookTrigger.passGameScene(this.gameScene, null);
    }

    public override void onVehicleActivated()
    {
        this.onActivateVehicle();

        // Before the first stick input the engine stays silent, even when the vehicle is
        // activated.
        if (this.started)
        {
            startEngineSound();
        }
    }

    public void FixedUpdate()
    {
        // With no vertical input, an upward force of 3 is added on each physics step while
        // falling. This slows the descent rather than holding altitude.
        if (this.controllerDirY == 0)
        {
            if (this.body.velocity.y < 0)
            {
                this.body.AddForce(new Vector2(0, 3));
            }
        }

        

        // Only the exact values -1, 0 and 1 pick a target, so any other dirX leaves rotation and
        // pitch as they are. Inside FixedUpdate Time.deltaTime equals the fixed step. With a 0.02
        // step the blend factor is 0.04, so from rotation 0 toward 10 the body turns to 0.4 in one
        // step.
        if (this.controllerDirX == -1)
        {

            this.body.rotation = Mathf.Lerp(this.body.rotation, 10, Time.deltaTime * 2.0f);


            this.engineAudioSource.pitch = Mathf.Lerp(this.engineAudioSource.pitch, 1.5f, Time.deltaTime * 2.0f);
        }
        else if (this.controllerDirX == 0)
        {
            // Returning to level uses a factor of 3 instead of 2, so the body settles faster than
            // it tilts.
            this.body.rotation = Mathf.Lerp(this.body.rotation, 0, Time.deltaTime * 3.0f);

            this.engineAudioSource.pitch = Mathf.Lerp(this.engineAudioSource.pitch, 1, Time.deltaTime * 2.0f);
        }
        else if (this.controllerDirX == 1)
        {
            this.body.rotation = Mathf.Lerp(this.body.rotation, -15, Time.deltaTime * 2.0f);

            this.engineAudioSource.pitch = Mathf.Lerp(this.engineAudioSource.pitch, 0.7f, Time.deltaTime * 2.0f);
        }
    }

    private void startEngineSound()
    {
        if (this.engineAudioSource != null)
        {
            // Skipped when the source is already playing, so repeated calls do not restart the
            // sound. Otherwise the pitch starts at 0.5 and engineStartPitch raises it toward 1.
            if (!this.engineAudioSource.isPlaying)
            {
                this.engineAudioSource.pitch = 0.5f;
                this.engineAudioSource.Play();

                StartCoroutine(engineStartPitch());
            }
        }
    }

    public override void onUpdate()
    {
        if (this.started)
        {
            this.backPropeller.Rotate(0, 0, 500 * Time.deltaTime);
        }

        this.rope.updateRope();
    }

    public override void onDigitalControllerChanged(float dirX, float dirY)
    {
        this.controllerDirX = dirX;
        this.controllerDirY = dirY;

        // Zero input on both axes adds no force and only updates the stored direction for
        // FixedUpdate.
        if (dirX != 0 || dirY != 0)
        {
            if (!this.started)
            {
                this.body.gravityScale = 0.02f;
                startEngineSound();
                this.propellerAnimator.enabled = true;

                this.started = true;
            }
            // The vertical push is 5 per unit against 2 horizontally, so climbing reacts more
            // strongly than drifting sideways.
            this.body.AddForce(new Vector2(dirX * 2, dirY * 5));
        }
        

    }

    public override void onUpDownControllerChanged(float y)
    {
        // Only a y of exactly 1 is checked against the minimum. Because the check comes before the
        // step, the rope can end one step below the limit: 0.505 becomes 0.4945, and further
        // reeling in is then refused.
        if (y == 1)
        {
            if (this.distanceJoint.distance <= this.initialRopeDistance)
            {
                return;
            }
        }
        // Positive y shortens the rope by 0.0105 per call and negative y lengthens it by the same
        // amount, with no upper limit.
        this.distanceJoint.distance += 0.0105f * -y;

        if (!this.lineAudioPlaying)
        {
            this.lineAudioSource.Play();
            this.lineAudioPlaying = true;
        }
    }

    public override void onActivateVehicle()
    {
        this.gameScene.displayController(true, true, false, true);
        this.hookTrigger.onActivateVehicle();
    }

    public override void accelerate(float direction)
    {
        
    }

    public override void stop()
    {
        
    }

    public override void stopLine()
    {
        if (this.lineAudioPlaying)
        {
            this.lineAudioSource.Stop();
            this.lineAudioPlaying = false;
        }
    }

    private IEnumerator engineStartPitch()
    {
        float elapsedTime = 0;

        while (elapsedTime < 3.0f)
        {
            // The blend factor grows with elapsed time and is applied to the already changed
            // pitch, so the climb speeds up. At 1.5 seconds, each frame covers half of what
            // remains toward 1.
            this.engineAudioSource.pitch = Mathf.Lerp(this.engineAudioSource.pitch, 1, (elapsedTime / 3.0f));

            elapsedTime += Time.deltaTime;

            // Waits one frame between steps, so elapsed time adds up frame deltas until it reaches
            // 3.
            yield return new WaitForEndOfFrame();
        }
    }

    public override void onCatchButtonPressed()
    {
        this.hookTrigger.onCatchButtonPressed();
    }

    public override VehicleType getVehicleType()
    {
        return VehicleType.HELICOPTER;
    }

    public override void onObjectExploded(int explodedObjectID)
    {
        this.hookTrigger.onObjectExploded(explodedObjectID);
    }

    public override string getDriveVehicleString()
    {
        return GameManager.getInstance.getTextLoader().VEHICLE_HELICOPTER;
    }

    public override void onDeleteSelf()
    {
        this.hookTrigger.onVehicleDeleted();
    }

    public override void onDeactivateVehicle()
    {
        base.onDeactivateVehicle();

        if (this.lineAudioPlaying)
        {
            this.lineAudioSource.Stop();
            this.lineAudioPlaying = false;
        }
    }
}
