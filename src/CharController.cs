using UnityEngine;

/// <summary>
/// The player's character. The arrow keys move it to the neighboring waypoint; the score counts
/// while it lives.
/// </summary>
public class CharController : MonoBehaviour {

    public Waypoint curWaypoint;
    private SpriteRenderer sprite;

    void Start() {
        sprite = GetComponent<SpriteRenderer>();
        LayerSetter.SetLayer(curWaypoint, sprite);
        Game.Manager.MenuManager.scorePanel.isCounting = true;
    }

    void Update() {
        // A paused game takes no moves.
        if (Game.Manager.LevelManager.gameEnded || Time.timeScale == 0)
            return;
        if (Input.GetKeyDown(KeyCode.DownArrow))
            Move(Enumerations.neighbors.down);
        else if (Input.GetKeyDown(KeyCode.UpArrow))
            Move(Enumerations.neighbors.up);
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            Move(Enumerations.neighbors.right);
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
            Move(Enumerations.neighbors.left);
    }

    /// <summary>
    /// Off the grid or onto ice the character stays where it is.
    /// </summary>
    private void Move(Enumerations.neighbors direction) {
        var next = Game.Manager.WaypointManager.GetNextPosition(curWaypoint, direction);
        if (next == null || next.HasIce())
            return;
        LayerSetter.SetLayer(next, sprite);
        curWaypoint = next;
        transform.position = next.transform.position;
        if (next.HasOrb()) {
            Game.Manager.MenuManager.scorePanel.AddTen();
            Game.Manager.LevelManager.SpawnOrb();
        }
    }

    /// <summary>
    /// Ends the round once; SpawnCharacter makes a new character for the next one.
    /// </summary>
    public void Die() {
        if (Game.Manager.LevelManager.gameEnded)
            return;
        Game.Manager.MenuManager.scorePanel.isCounting = false;
        Game.Manager.LevelManager.RestartLevel();
        Destroy(gameObject);
    }
}
