using System.Collections.Generic;
using UnityEngine;

public abstract class BaseScene : MonoBehaviour {

    protected AudioSource musicClip;
    protected List<AudioSource> soundClips = new List<AudioSource>();


    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            onBackButtonPressed();
        }
        onUpdate();
    }

    void Start() {
        muteAudioIfNeeded();
        onStart();
    }

    //actions taken when the back button is pressed
    public abstract void onBackButtonPressed();

    //actions taken when the scene spawns / starts
    public abstract void onStart();

    //actions taken on every update frame
    public abstract void onUpdate();

    private void muteAudioIfNeeded() {
        GameManager gameManager = GameManager.getInstance;

        //mute music
        if(!gameManager.SETTING_MUSIC_ENABLED && musicClip!=null) {
            musicClip.mute = true;
        }

        //mute sound
        if(!gameManager.SETTING_SOUND_ENABLED) {
            foreach(AudioSource s in soundClips) {
                s.mute = true;
            }
        }
    }
}
