using UnityEngine;

public class HealthBar : MonoBehaviour {

    // Shrinks the bar's x scale by amount, not below 0.
    public void reduceHealthPercentage(float amount) {
        Vector3 scale = transform.localScale;
        scale.x -= amount;
        if (scale.x < 0) {
            scale.x = 0;
        }
        transform.localScale = scale;
    }
}
