using UnityEngine;

/// <summary>
/// The one shared object that the scripts reach as Game.Manager. A newly loaded scene starts
/// from a fresh one.
/// </summary>
public class Game {

    public static Game Manager = new Game();

    public MenuManager MenuManager = new MenuManager();
    public WaypointManager WaypointManager = new WaypointManager();
    public LevelManager LevelManager;
    /// <summary>
    /// "EN" or "CN", set by LanguagePanel.
    /// </summary>
    public string Language;

    /// <summary>
    /// Keeps the round's score as the saved high score when it beats it.
    /// </summary>
    public void SetScore(int score) {
        if (score > PlayerPrefs.GetInt("HighScore", 0))
            PlayerPrefs.SetInt("HighScore", score);
    }
}
