/*
 * Plays the level's sound effects from AudioSources set in the inspector, each through one check
 * of GameManager's sound setting, so nothing starts while sound is off.
 */
using UnityEngine;

public class GlobalGameAudioManager : MonoBehaviour {

    public AudioSource wooshSound;
    public AudioSource levelCompleteSound;
    public AudioSource levelFailedSound;
    public AudioSource objectiveCompleteSound;
    public AudioSource failureSound;

    public void playWooshSound() {
        play(wooshSound);
    }

    public void playLevelCompleteSound() {
        play(levelCompleteSound);
    }

    public void playLevelFailedSound() {
        play(levelFailedSound);
    }

    public void playObjectiveCompleteSound() {
        play(objectiveCompleteSound);
    }

    public void playFailureSound() {
        play(failureSound);
    }

    /// <summary>
    /// The setting is read only when a sound is asked to play, so turning sound off does not stop
    /// one already playing.
    /// </summary>
    private void play(AudioSource sound) {
        if (GameManager.getInstance.SETTING_SOUND_ENABLED) {
            sound.Play();
        }
    }
}
