/*
 * MonoBehaviour with a list of tween modifiers; subclasses call updateModifiers once per Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomMonoBehaviour : MonoBehaviour {

    private List<BaseModifier> modifiers = new List<BaseModifier>();

    protected void registerModifier(BaseModifier modifier) {
        if (!modifiers.Contains(modifier)) {
            modifiers.Add(modifier);
        }
    }

    protected void unregisterModifier(BaseModifier modifier) {
        modifiers.Remove(modifier);
    }

    // Advances every registered modifier and drops the finished ones.
    protected void updateModifiers() {
        float deltaTime = Time.deltaTime;
        for (int i = modifiers.Count - 1; i >= 0; i--) {
            if (modifiers[i].update(deltaTime)) {
                modifiers.RemoveAt(i);
            }
        }
    }
}
