/*
 * Unity component with an empty Awake and no fields of its own.
 */
using UnityEngine;

public class ObjectivesLayer : MonoBehaviour {

    void Awake() {

    }
}
