/*
 * On Awake, scales this sprite and the waypoints object by one uniform factor so the sprite's
 * width matches the camera's visible world width.
 */
using UnityEngine;

public class ScreenFitter : MonoBehaviour {
    public GameObject waypoints;
    void Awake() {
        Resize();
    }

    private void Resize() {
        var sr = GetComponent<SpriteRenderer>();
        if (sr == null) {
            return;
        }

        transform.localScale = new Vector3(1, 1, 1);

        var width = sr.sprite.bounds.size.x;
        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // For example, orthographicSize 5 gives a height of 10, and at 1920x1080 the width is 10 /
        // 1080 * 1920 ≈ 17.8.
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        var v3 = transform.localScale;
        v3.x = worldScreenWidth / width;
        // y reuses the x factor so proportions hold, and z stays 1.
        v3.y = worldScreenWidth / width;

        transform.localScale = v3;
        waypoints.transform.localScale = v3;
    }
}
