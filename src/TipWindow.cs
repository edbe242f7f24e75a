using System.Collections.Generic;
using UnityEngine;

public class TipWindow : MonoBehaviour {

    public GameObject panel;
    public SpriteRenderer tipRenderer;
    public List<Sprite> tips;

    public void setTip(int id) {
        tipRenderer.sprite = tips[id];
    }

    public void handleShow() {
        panel.SetActive(true);
    }

    public void close() {
        panel.SetActive(false);
    }

    // Shows or hides the whole window; the panel keeps its own state.
    public void setActive(bool value) {
        gameObject.SetActive(value);
    }
}
