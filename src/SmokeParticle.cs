/*
 * Slows its particle system to 0.2 times normal playback speed when the object starts.
 */
using UnityEngine;

public class SmokeParticle : MonoBehaviour {

    public ParticleSystem partSystem;

    void Start() {
        partSystem.playbackSpeed = 0.2f;
    }

}
