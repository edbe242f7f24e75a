/*
 * Pops the button up with an elastic ease when a finger presses it and brings it back when the
 * finger lifts. It does this through one ScaleModifier3D registered with the base class, which
 * updateModifiers advances every frame.
 */
using UnityEngine;

public class WorldTextButton : CustomMonoBehaviour {

    private ScaleModifier3D mScaleModifier;
    private bool clicked;


    void Awake() {
        mScaleModifier = new ScaleModifier3D(transform, 0.8f, 1f, 1.2f, EaseElasticOut.getInstance);
    }

    void Update() {
        updateModifiers();
    }

    public void onSelected() {
        // Unregistering, resetting from the current x scale and registering again restarts the
        // animation from wherever the last one stopped.
        unregisterModifier(mScaleModifier);
        mScaleModifier.reset(0.8f, transform.localScale.x, 1.2f);
        registerModifier(mScaleModifier);
        clicked = true;
    }

    public void onUnselected() {
        unregisterModifier(mScaleModifier);
        mScaleModifier.reset(0.8f, transform.localScale.x, 1f);
        registerModifier(mScaleModifier);
        clicked = false;
    }

    public void onFingerPressed() {
        onSelected();
    }

    public void onFingerMoved() {
    }

    public void onFingerReleased() {
        // clicked makes a release without an earlier press leave the scale alone.
        if (clicked) {
            onUnselected();
        }
    }
}
