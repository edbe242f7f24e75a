/*
 * Shows a message by setting the label text and firing the animator trigger "1".
 */
using UnityEngine;
using TMPro;

public class Popup : MonoBehaviour {

    public Animator fadeAnimator;
    public TextMeshPro text;

    public void displayMessage(string message) {
        text.text = message;
        fadeAnimator.SetTrigger("1");
    }
}
