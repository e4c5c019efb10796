using UnityEngine;

/// <summary>
/// One point of the grid. Its neighbors are set in the scene and copied when it registers.
/// </summary>
public class Waypoint : MonoBehaviour {

    public Waypoint neighborDown;
    public Waypoint neighborUp;
    public Waypoint neighborLeft;
    public Waypoint neighborRight;
    public bool hasPortal;
    /// <summary>
    /// The row counted from the top; its height becomes LayerSetter's threshold for that row.
    /// </summary>
    public int row;

    /// <summary>
    /// One orb serves the whole game, so only the waypoint it was last added to holds it.
    /// </summary>
    private static Waypoint orbWaypoint;
    private bool hasIce;
    private bool willHaveIce;

    void Awake() {
        Game.Manager.WaypointManager.RegisterSelf(this);
    }

    /// <summary>
    /// Runs after ScreenFitter has scaled the grid in Awake.
    /// </summary>
    void Start() {
        LayerSetter.layers[row] = transform.position.y;
    }

    public bool HasIce() {
        return hasIce;
    }

    public void AddIce() {
        hasIce = true;
    }

    public void RemoveIce() {
        hasIce = false;
    }

    public bool WillHaveIce() {
        return willHaveIce;
    }

    public void SetWillHaveIce() {
        willHaveIce = true;
    }

    public void RemoveWillHaveIce() {
        willHaveIce = false;
    }

    public bool HasOrb() {
        return orbWaypoint == this;
    }

    public void AddOrb() {
        orbWaypoint = this;
    }

    public void RemoveOrb() {
        if (orbWaypoint == this)
            orbWaypoint = null;
    }
}
