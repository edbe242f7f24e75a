/*
 * Lets BasePlatform move the object along world y, leaving x and z where they are.
 */
using UnityEngine;

public class PlatformVertical : BasePlatform {

    protected override float getAxisValue() {
        return transform.position.y;
    }

    protected override void setAxisValue(float value) {
        Vector3 position = transform.position;
        position.y = value;
        transform.position = position;
    }
}
