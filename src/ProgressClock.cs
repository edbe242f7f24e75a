/*
 * Countdown shown while an objective's condition holds. When it runs out the current objective
 * is finished.
 */
using UnityEngine;

public class ProgressClock : MonoBehaviour {

    public float countdownSeconds = 3;

    private ObjectivesManager objectivesManager;
    private float secondsLeft;
    private bool running;

    public void passObjectivesManager(ObjectivesManager objectivesManager, GlobalGameAudioManager globalGameAudioManager) {
        this.objectivesManager = objectivesManager;
    }

    public void open() {
        secondsLeft = countdownSeconds;
        running = true;
        gameObject.SetActive(true);
        updateText();
    }

    public void close() {
        running = false;
        gameObject.SetActive(false);
    }

    // Scaled time, so pausing the game stops the countdown.
    private void Update() {
        if (!running) {
            return;
        }

        secondsLeft -= Time.deltaTime;
        if (secondsLeft <= 0) {
            secondsLeft = 0;
            close();
            objectivesManager.setCurrentObjectiveFinished();
        } else {
            updateText();
        }
    }

    private void updateText() {
        GameReferencesManager.getInstance.getGameScene().countdownText.text = Mathf.CeilToInt(secondsLeft).ToString();
    }
}
