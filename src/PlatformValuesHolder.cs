/*
 * Unity component holding two inspector-settable floats, maxValue and delay.
 */
using UnityEngine;

public class PlatformValuesHolder : MonoBehaviour {

    public float maxValue;
    public float delay;

}
