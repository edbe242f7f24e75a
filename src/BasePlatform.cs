/*
 * Moves back and forth on one axis between the start position and destination (a world
 * coordinate) at speed units per second, waiting delay seconds at each end. The fields are set
 * right after Instantiate, so they are read from Start on.
 */
using UnityEngine;

public abstract class BasePlatform : MonoBehaviour {

    public float destination;
    public float delay;
    public float speed;

    private float start;
    private float target;
    private float waitLeft;

    private void Start() {
        start = getAxisValue();
        target = destination;
        waitLeft = delay;
    }

    private void Update() {
        if (waitLeft > 0) {
            waitLeft -= Time.deltaTime;
            return;
        }

        float position = getAxisValue();
        float step = speed * Time.deltaTime;
        bool arrived = Mathf.Abs(target - position) <= step;
        setAxisValue(arrived ? target : position + (target > position ? step : -step));

        if (arrived) {
            target = target == destination ? start : destination;
            waitLeft = delay;
        }
    }

    protected abstract float getAxisValue();

    protected abstract void setAxisValue(float value);
}
