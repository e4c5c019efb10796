using UnityEngine;

/// <summary>
/// A ghost that floats straight toward the character across the board.
/// </summary>
public class GhostController : MonoBehaviour {

    /// <summary>
    /// In grid units a second.
    /// </summary>
    public float speed = 1.5f;
    private SpriteRenderer sprite;

    void Start() {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update() {
        var level = Game.Manager.LevelManager;
        if (level.gameEnded)
            return;
        var scale = level.waypointScale.localScale.x;
        var target = level.Player.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * scale * Time.deltaTime);
        LayerSetter.SetLayer(sprite);
        // Half a grid step: the waypoints stand 2 grid units apart.
        if (Vector2.Distance(transform.position, target) < scale)
            level.Player.Die();
    }
}
