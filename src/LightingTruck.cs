/*
 * Moves a two-joint arm from stick input. dirY drives a slider at 0.5 per unit with torque 100,
 * and dirX turns a hinge at -160 per unit with torque 5. The motor values are set in the two
 * struct fields and assigned to the joints on each call.
 */
using UnityEngine;

public class LightingTruck : MonoBehaviour
{
    public SliderJoint2D armJoint1;
    public HingeJoint2D armJoint2;

    private JointMotor2D armJoint1Motor;
    private JointMotor2D armJoint2Motor;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void onDigitalControllerChanged(float dirX, float dirY)
    {
        this.armJoint1Motor.motorSpeed = dirY * 0.5f;
        this.armJoint1Motor.maxMotorTorque = 100;
        this.armJoint1.motor = this.armJoint1Motor;

        this.armJoint2Motor.motorSpeed = -dirX * 160;
        this.armJoint2Motor.maxMotorTorque = 5;
        this.armJoint2.motor = this.armJoint2Motor;
    }
}
