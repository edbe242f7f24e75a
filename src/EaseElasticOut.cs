/*
 * Elastic ease-out curve with one lazily created shared instance, which ScaleModifier3D takes to
 * overshoot and settle.
 */
using UnityEngine;

public class EaseElasticOut {

    private static EaseElasticOut instance;

    public static EaseElasticOut getInstance {
        get {
            if (instance == null) {
                instance = new EaseElasticOut();
            }
            return instance;
        }
    }

    public float ease(float t) {
        if (t <= 0) {
            return 0;
        }
        if (t >= 1) {
            return 1;
        }
        // At t = 0.5 this gives 2^-5 × sin(0.425 × 2π / 0.3) ≈ 0.031 × 0.5, plus 1, which is about
        // 1.016, just past the end value.
        return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
    }
}
