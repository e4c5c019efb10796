using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is in charge of keeping track of the score 
/// and controlling the score panel UI
/// </summary>
public class ScorePanel : MonoBehaviour {

	/// <summary>
	/// A reference to the text for score display
	/// </summary>
	private Text scoreText;

	/// <summary>
	/// A number representing the score
	/// </summary>
	private float score;

	/// <summary>
	/// Whether the score is currently counting up with time
	/// </summary>
	public bool isCounting;

	/// <summary>
	/// Starts inactive, so Update adds no time until the game turns this panel on.
	/// </summary>
	void Start () {
		// Sets the reference to the text display element
		scoreText = transform.GetChild (0).GetComponent<Text> ();
		// Sets the reference of the this script in the manager
		Game.Manager.MenuManager.scorePanel = this;
		// Turns off score panel
		gameObject.SetActive (false);
	}

	void Update () {
		// Adds the passed time to the score while counting
		if (isCounting) {
			// One point per second of unpaused play while counting; for example, 2.5 s plus one
			// AddTen gives 12.5, shown as 12.
			score += Time.deltaTime;
			PostScore (score);
		}
	}

	/// <summary>
	/// A method to post the score
	/// </summary>
	/// <param name="score">The current score to display</param>
	public void PostScore (float score) {
		// The cast truncates toward zero, so 9.99 is shown as 9.
		scoreText.text = "Score: " + ((int)score).ToString (); 
	}

	/// <summary>
	/// This method resets the score when restarting the game play.
	/// </summary>
	public void ClearScore () {
		// Does not refresh the text; it keeps its old value until the next PostScore.
		score = 0;
	}
	/// <summary>
	/// This method adds 10 points to the score count
	/// </summary>
	public void AddTen () {
		score += 10;
	}
	/// <summary>
	///  This method sets the score instance and assigns to the score component
	/// </summary>
	public void SubmitScore () {
		// Fractional seconds are dropped when submitting, in the same way as on display.
		Game.Manager.SetScore ((int)score);
	}

	/// <summary>
	/// Gets the score and returns value.
	/// </summary>
	/// <returns>The score.</returns>
	public int GetScore () {
		return (int)score;
	}
}
