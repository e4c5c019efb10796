using UnityEngine;

/// <summary>
/// The orb worth ten points. LevelManager moves it from waypoint to waypoint.
/// </summary>
public class Orb : MonoBehaviour {

    public SpriteRenderer GetSprite() {
        return GetComponent<SpriteRenderer>();
    }
}
