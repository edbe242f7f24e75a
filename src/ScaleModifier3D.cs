/*
 * BaseModifier supplies linear progress, the EaseElasticOut passed in reshapes it, and apply
 * writes it as local scale; tweening 0 to 1 briefly passes 1 before settling.
 */
using UnityEngine;

// Uniform scale (v, v, v) through an elastic ease.
public class ScaleModifier3D : BaseModifier {

    private Transform transform;
    private EaseElasticOut easing;

    public ScaleModifier3D(Transform transform, float duration, float from, float to, EaseElasticOut easing) : base(duration, from, to) {
        this.transform = transform;
        this.easing = easing;
    }

    /// <summary>
    /// Replaces the linear default, so values may overshoot the end value mid-way but equal it
    /// exactly once t reaches 1.
    /// </summary>
    protected override float ease(float t) {
        return easing.ease(t);
    }

    protected override void apply(float value) {
        transform.localScale = new Vector3(value, value, value);
    }
}
