using UnityEngine;

/// <summary>
/// A blast on one waypoint. LightningExplosion is the same blast under its own prefab.
/// </summary>
public class FireballExplosion : MonoBehaviour {

    /// <summary>
    /// Marks the slot busy from its warning until the blast is over.
    /// </summary>
    public bool toBeExploded;
    public Waypoint currentWaypoint;
    public float blastTime = 1.0f;
    private bool exploding;

    /// <summary>
    /// LevelManager leaves the blast active when it makes it, so it hides itself.
    /// </summary>
    void Awake() {
        gameObject.SetActive(false);
    }

    public void Explode() {
        exploding = true;
        Invoke("EndBlast", blastTime);
    }

    void Update() {
        var level = Game.Manager.LevelManager;
        if (exploding && !level.gameEnded && level.Player.curWaypoint == currentWaypoint)
            level.Player.Die();
    }

    private void EndBlast() {
        exploding = false;
        toBeExploded = false;
        gameObject.SetActive(false);
    }
}
