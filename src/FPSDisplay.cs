/*
 * Shows a smoothed frame time and frame rate, refreshed each frame, in the Text on this object's
 * first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour {
    float deltaTime = 0.0f;
    Text FPSText;

    void Start() {
        FPSText = transform.GetChild(0).GetComponent<Text>();
    }

    void Update() {
        if (Time.time > 0) {
            // This is an exponential moving average: each frame moves the estimate 10% of the way
            // toward the latest frame time.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            FPSText.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
    }
}
