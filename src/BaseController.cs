/*
 * Shared base for the touch controllers; it stores which finger each one listens to, -1 for none.
 */
using UnityEngine;

public class BaseController {
    //holds which finger the controller is listening for
    private int fingerID = -1;

    public BaseController() {}

    public int getFingerID() {
        return fingerID;
    }

    public void setFingerID(int fingerID) {
        this.fingerID = fingerID;
    }
}
