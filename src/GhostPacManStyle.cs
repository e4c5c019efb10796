/*
 * Moves a ghost one waypoint at a time toward the character on a fixed timer, and kills the
 * character when both share a waypoint.
 */
using UnityEngine;

/// <summary>
/// A ghost that walks the waypoints one step at a time, each step to the neighbor nearest the
/// character.
/// </summary>
public class GhostPacManStyle : MonoBehaviour {

    public Waypoint curWaypoint;
    public float stepTime = 0.5f;
    private SpriteRenderer sprite;

    void Start() {
        sprite = GetComponent<SpriteRenderer>();
        // The first step comes after stepTime, then one every stepTime: at 0.5 s, two steps a
        // second.
        InvokeRepeating("Step", stepTime, stepTime);
    }

    void Update() {
        var level = Game.Manager.LevelManager;
        // Checked every frame, not only on steps, so the character walking onto the ghost also
        // dies.
        if (!level.gameEnded && curWaypoint == level.Player.curWaypoint)
            level.Player.Die();
    }

    private void Step() {
        var level = Game.Manager.LevelManager;
        if (level.gameEnded)
            return;
        var target = level.Player.transform.position;
        Waypoint next = null;
        for (var direction = Enumerations.neighbors.down; direction <= Enumerations.neighbors.left; direction++) {
            if (!Game.Manager.WaypointManager.HasNeighbor(curWaypoint, direction))
                continue;
            var neighbor = Game.Manager.WaypointManager.GetNextPosition(curWaypoint, direction);
            // Compares straight-line distances to the character. On a tie the earlier direction
            // wins, since only a strictly shorter distance replaces it.
            if (next == null || Vector2.Distance(neighbor.transform.position, target) < Vector2.Distance(next.transform.position, target))
                next = neighbor;
        }
        LayerSetter.SetLayer(next, sprite);
        curWaypoint = next;
        transform.position = next.transform.position;
    }
}
