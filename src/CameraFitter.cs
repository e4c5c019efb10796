/*
 * Sizes the main orthographic camera once at start so its visible width equals the distance
 * between two objects.
 */
using UnityEngine;

public class CameraFitter : MonoBehaviour {

    public GameObject point1;
    public GameObject point2;
    void Start() {
        float targetCameraWidth = Vector2.Distance(point1.transform.position, point2.transform.position);
        Camera.main.orthographicSize = targetCameraWidth * Screen.height / Screen.width * .5f;
    }
}
