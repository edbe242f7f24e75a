/*
 * Interpolates a value from -> to over a duration and applies it each step.
 */
public abstract class BaseModifier {

    private float duration;
    private float from;
    private float to;
    private float elapsed;

    protected BaseModifier(float duration, float from, float to) {
        reset(duration, from, to);
    }

    public void reset(float duration, float from, float to) {
        this.duration = duration;
        this.from = from;
        this.to = to;
        elapsed = 0;
    }

    // Advances by deltaTime, applies the value and returns whether the modifier has finished.
    public bool update(float deltaTime) {
        elapsed += deltaTime;
        float t = duration > 0 ? elapsed / duration : 1;
        if (t > 1) {
            t = 1;
        }
        apply(from + (to - from) * ease(t));
        return t >= 1;
    }

    protected virtual float ease(float t) {
        return t;
    }

    protected abstract void apply(float value);
}
