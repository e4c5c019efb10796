using UnityEngine;

/// <summary>
/// A portal on a waypoint. A character arriving on an active portal is put on its partner's
/// waypoint, and both portals rest for a while.
/// </summary>
public class TeleportationPortal : MonoBehaviour {

    public Waypoint waypoint;
    public TeleportationPortal partner;
    public bool isActive = true;
    public float restTime = 3.0f;
    /// <summary>
    /// The character's waypoint when last seen, so that only an arrival counts.
    /// </summary>
    private Waypoint seen;

    void Start() {
        waypoint.hasPortal = true;
        Game.Manager.LevelManager.RegisterTeleporter(this);
    }

    void Update() {
        var level = Game.Manager.LevelManager;
        if (level.gameEnded)
            return;
        var player = level.Player;
        bool arrived = player.curWaypoint == waypoint && seen != waypoint;
        seen = player.curWaypoint;
        if (!arrived || !isActive)
            return;
        player.curWaypoint = partner.waypoint;
        player.transform.position = partner.waypoint.transform.position;
        LayerSetter.SetLayer(partner.waypoint, player.GetComponent<SpriteRenderer>());
        Rest();
        partner.Rest();
    }

    private void Rest() {
        isActive = false;
        Invoke("Activate", restTime);
    }

    private void Activate() {
        isActive = true;
    }
}
