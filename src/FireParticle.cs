/*
 * Slows its particle system to 0.4 times normal playback speed when the object starts.
 */
using UnityEngine;

public class FireParticle : MonoBehaviour {

    public ParticleSystem partSystem;

    void Start () {
        partSystem.playbackSpeed = 0.4f;
    }
	
}
