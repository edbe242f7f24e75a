/*
 * Lets BasePlatform move the object along world x, leaving y and z where they are.
 */
using UnityEngine;

public class PlatformHorizontal : BasePlatform {

    protected override float getAxisValue() {
        return transform.position.x;
    }

    protected override void setAxisValue(float value) {
        Vector3 position = transform.position;
        position.x = value;
        transform.position = position;
    }
}
