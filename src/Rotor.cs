using UnityEngine;

public class Rotor : MonoBehaviour {

    public Transform hub;

    private float rotorSpeed;

    public void setRotorSpeed(float speed) {
        rotorSpeed = speed;
    }

    // speed is in degrees per second about z.
    private void Update() {
        hub.Rotate(0, 0, rotorSpeed * Time.deltaTime);
    }
}
