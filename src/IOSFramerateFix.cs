/*
 * Sets the vSync count and a 30 fps frame-rate target on Awake.
 */
using UnityEngine;

public class IOSFramerateFix : MonoBehaviour {
    void Awake() {

        QualitySettings.vSyncCount = -1;
        Application.targetFrameRate = 30;
    }

}
