using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is in charge of logging in-game
/// </summary>
public class LogPanel : MonoBehaviour {

	/// <summary>
	/// A reference to the text that is displaying log
	/// </summary>
	private Text log;

	// Use this for initialization
	void Awake () {
		// Set in Awake so PostLog works from other scripts' Start.
		log = transform.GetChild (0).GetComponent<Text> ();
		Game.Manager.MenuManager.logPanel = this;
	}

	/// <summary>
	/// Use this method to post a log in game
	/// </summary>
	/// <param name="text">The text that is to be show in game</param>
	public void PostLog (string text) {
		log.text = text;
	}
}
