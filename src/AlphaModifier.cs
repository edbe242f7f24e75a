/*
 * Fades a sprite by setting its colour's alpha to each value BaseModifier interpolates, keeping
 * red, green and blue.
 */
using UnityEngine;

public class AlphaModifier : BaseModifier {

    private SpriteRenderer renderer;

    public AlphaModifier(SpriteRenderer renderer, float duration, float from, float to) : base(duration, from, to) {
        this.renderer = renderer;
    }

    protected override void apply(float value) {
        // Color is a value type, so the edited copy has to be assigned back.
        Color colour = renderer.color;
        colour.a = value;
        renderer.color = colour;
    }
}
