/*
 * Abstract MonoBehaviour whose subclasses react when a button is activated or deactivated.
 */
using UnityEngine;

public abstract class BaseActivatedFeature : MonoBehaviour {
    public abstract void onButtonActivated();
    public abstract void onButtonDeactivated();
}
