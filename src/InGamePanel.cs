using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is to be put on the UI in-game panel. It shows 
/// the in-game panel.
/// </summary>
public class InGamePanel : MonoBehaviour {

	/// <summary>
	/// Start runs after every Awake, so both mainMenuPanel and endGamePanel are already registered
	/// here.
	/// </summary>
	void Start () {
		// Assigns this script in the manager to put in references in other scripts
		Game.Manager.MenuManager.mainMenuPanel.menuPanel = this;
		Game.Manager.MenuManager.endGamePanel.menuPanel = this;
		// Turns off this panel
		gameObject.SetActive (false);
	}

	/// <summary>
	/// This method toggles a paused game and an unpaused game
	/// </summary>
	public void TogglePause () {
		// Gets the method on the main menu script
		Game.Manager.MenuManager.mainMenuPanel.Pause ();
	}
}
