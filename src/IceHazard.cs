using UnityEngine;

/// <summary>
/// Ice that forms on a waypoint and stays until the round ends; the character can't walk onto it.
/// </summary>
public class IceHazard : MonoBehaviour {

    public Waypoint curWaypoint;

    public SpriteRenderer GetSprite() {
        return GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A character standing on the waypoint when the ice forms dies.
    /// </summary>
    public void Show() {
        var level = Game.Manager.LevelManager;
        if (!level.gameEnded && level.Player.curWaypoint == curWaypoint)
            level.Player.Die();
    }
}
