using UnityEngine;

/// <summary>
/// A mushroom that stays at its place and blasts the waypoints around it.
/// </summary>
public class Mushroom : MonoBehaviour {

    public bool toBeExploded;
    public float blastTime = 1.0f;
    /// <summary>
    /// In grid units: the waypoints stand 2 apart, so 2 reaches one grid step.
    /// </summary>
    public float blastRange = 2.0f;
    private bool exploding;

    void Awake() {
        Hide();
    }

    public void Explode() {
        exploding = true;
        Invoke("Hide", blastTime);
    }

    void Update() {
        var level = Game.Manager.LevelManager;
        if (exploding && !level.gameEnded
            && Vector2.Distance(transform.position, level.Player.transform.position) <= blastRange * level.waypointScale.localScale.x)
            level.Player.Die();
    }

    /// <summary>
    /// Hides the mushroom and frees its slot.
    /// </summary>
    public void Hide() {
        CancelInvoke();
        exploding = false;
        toBeExploded = false;
        gameObject.SetActive(false);
    }
}
