using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is used in the main menu. It is in charge of keeping track of in-game state,
/// the menu buttons, and high score.
/// </summary>
public class MainMenuPanel : MonoBehaviour
{
	/// <summary>
	/// Child indices follow a fixed hierarchy: child 1 holds the score displays, child 2 the pause
	/// message and the button group.
	/// </summary>
	private Text highScore;							// A reference to the high score text from menu
	private Text currentScore;						// A reference to the current score text from menu
	public InGamePanel menuPanel;						// A reference to the info panel in game in menu
	private GameObject currentScoreGO;				// A reference to the current score display
	private Blur blur;								// A reference to the camera's blur effect
	private GameObject pauseMessage;				// Pause display
	private GameObject resumeButton;				// A reference to the resume button
	private GameObject playButton;	  				// A reference to the play button

	//Images for International Release
	private Image pauseMessageImage; 
	private Image resumeButtonImage;
	private Image playButtonImage;
	private Image howToButtonImage;
	private Image exitButtonImage;
	private Image highScoreImage;
	private Image currentScoreImage;

	//sprites that are loaded for each language 
	private Sprite pauseMessageSpriteEN; 
	private Sprite resumeButtonSpriteEN;
	private Sprite playButtonSpriteEN;
	private Sprite exitButtonSpriteEN;
	private Sprite howToButtonSpriteEN; 
	private Sprite highScoreSpriteEN; 
	private Sprite currentScoreSpriteEN; 

	private Sprite pauseMessageSpriteCN; 
	private Sprite resumeButtonSpriteCN;
	private Sprite playButtonSpriteCN;
	private Sprite exitButtonSpriteCN;
	private Sprite howToButtonSpriteCN; 
	private Sprite highScoreSpriteCN; 
	private Sprite currentScoreSpriteCN; 

	private GameObject background;					// A reference to the Background under MenuUI


	/// <summary>
	/// Sets up the game panel, sets high score on the main menu, 
	/// </summary>
	void Awake ()
	{
		// Sets the reference of this script in the manager to put in other instances
		Game.Manager.MenuManager.mainMenuPanel = this;
		// Sets the reference of the background under the menu
		background = transform.parent.gameObject;

		// Sets the high score text by getting the text data variable in the panel
		highScore = transform.GetChild (1).GetChild (0).GetChild (1).GetComponent<Text> ();
		// Sets the reference of the current score display in game
		currentScoreGO = transform.GetChild (1).GetChild (1).gameObject;
		// Sets the current score text variable by getting the text data variable in the panel in game
		currentScore = currentScoreGO.transform.GetChild (1).GetComponent<Text> ();
		// Sets the pause message display
		pauseMessage = transform.GetChild (2).GetChild (1).gameObject;
		// Sets the play button display
		playButton = transform.GetChild (2).GetChild (2).GetChild (1).gameObject;
		// Sets the resume button pause message
		resumeButton = transform.GetChild (2).GetChild (2).GetChild (0).gameObject;

		//sets up the images for international release 
		currentScoreImage = currentScoreGO.transform.GetChild (0).GetComponent<Image> ();
		// These images belong to objects that are set inactive below, so they are fetched first.
		pauseMessageImage = pauseMessage.transform.GetComponent<Image> (); 
		playButtonImage = playButton.transform.GetComponent<Image> (); 
		resumeButtonImage = resumeButton.transform.GetComponent<Image> ();
		howToButtonImage = transform.GetChild (2).GetChild (2).GetChild (2).GetComponent <Image> (); 
		exitButtonImage = transform.GetChild (2).GetChild (2).GetChild (3).GetComponent <Image> (); 
		highScoreImage = transform.GetChild (1).GetChild (0).GetChild (0).GetComponent <Image> (); 

		// Turns off the current score
		currentScoreGO.SetActive (false);
		// Turns off the resume due to game not started
		resumeButton.SetActive (false);
		// Turns of the pause message
		pauseMessage.SetActive (false);
		// Sets current high score
		SetCurrentHighScore ();
		// Gets the blurring component
		blur = Camera.main.GetComponent<Blur> ();

		//load sprites 
		LoadSprites();
	}

	/// <summary>
	/// Each EN and CN pair uses the same file name under UI/EN and UI/CN.
	/// </summary>
	private void LoadSprites()
	{
		// Load images for international release 
        	pauseMessageSpriteEN = Resources.Load<Sprite>("UI/EN/pause");
        	resumeButtonSpriteEN = Resources.Load<Sprite>("UI/EN/resume");
        	playButtonSpriteEN = Resources.Load<Sprite>("UI/EN/playi");
        	exitButtonSpriteEN = Resources.Load<Sprite>("UI/EN/quiti");
		howToButtonSpriteEN = Resources.Load<Sprite>("UI/EN/howtoi");
		highScoreSpriteEN = Resources.Load<Sprite>("UI/EN/scorehigh");
		currentScoreSpriteEN = Resources.Load<Sprite>("UI/EN/scorecurrent");
		
		pauseMessageSpriteCN = Resources.Load<Sprite>("UI/CN/pause");
       		resumeButtonSpriteCN = Resources.Load<Sprite>("UI/CN/resume");
        	playButtonSpriteCN = Resources.Load<Sprite>("UI/CN/playi");
        	exitButtonSpriteCN = Resources.Load<Sprite>("UI/CN/quiti");
		howToButtonSpriteCN = Resources.Load<Sprite>("UI/CN/howtoi");
		highScoreSpriteCN = Resources.Load<Sprite>("UI/CN/scorehigh");
		currentScoreSpriteCN = Resources.Load<Sprite>("UI/CN/scorecurrent");

	}

	 /// <summary>
	 /// Language values other than "EN" or "CN" leave every sprite unchanged.
	 /// </summary>
	 public void ChangeLanguage()
	{
		if (Game.Manager.Language == "EN")
		{
			pauseMessageImage.sprite = pauseMessageSpriteEN; 
			resumeButtonImage.sprite = resumeButtonSpriteEN;
        		playButtonImage.sprite = playButtonSpriteEN;
			exitButtonImage.sprite = exitButtonSpriteEN;  
       			howToButtonImage.sprite = howToButtonSpriteEN;
			highScoreImage.sprite = highScoreSpriteEN; 
			currentScoreImage.sprite = currentScoreSpriteEN; 
		}
		else if (Game.Manager.Language == "CN")
		{
			pauseMessageImage.sprite = pauseMessageSpriteCN; 
			resumeButtonImage.sprite = resumeButtonSpriteCN;
        		playButtonImage.sprite = playButtonSpriteCN;
			exitButtonImage.sprite = exitButtonSpriteCN;  
       			howToButtonImage.sprite = howToButtonSpriteCN;
			highScoreImage.sprite = highScoreSpriteCN; 
			currentScoreImage.sprite = currentScoreSpriteCN; 
		}
	}

	// Sets the current high score in menu
	private void SetCurrentHighScore ()
	{
		highScore.text = PlayerPrefs.GetInt ("HighScore", 0).ToString ();
	}

	/// <summary>
	/// This method pauses the game during game play.
	/// It is triggered by clicking a HUD button that is not displayed during menu
	/// </summary>
	public void Pause ()
	{
		// Updates the high score
		SetCurrentHighScore ();
		// Pauses the game
		Game.Manager.LevelManager.PauseGame();
		// Turns off the HUD
		Game.Manager.MenuManager.scorePanel.gameObject.SetActive (false);
		// Turns on background
		background.SetActive (true);
		// Turns on this object
		gameObject.SetActive (true);
		// Turns off the in game panel in menu
		menuPanel.gameObject.SetActive (false);
		// Sets the current score
		currentScore.text = Game.Manager.MenuManager.scorePanel.GetScore ().ToString();
		// Turns on the current score in game
		currentScoreGO.SetActive (true);
		// Turns on blurring when in pause
		blur.enabled = true;
	}
	/// <summary>
	/// This method starts the game from menu
	/// </summary>
	public void StartGame ()
	{
		// After the first start, play is swapped for resume, so opening this panel later shows the
		// pause layout.
		playButton.SetActive (false);
		resumeButton.SetActive (true);
		pauseMessage.SetActive (true);
		// Sets the game to be unpaused
		Game.Manager.LevelManager.UnpauseGame();
		// Turns on the in game panel
		menuPanel.gameObject.SetActive (true);
		// Turns on score
		Game.Manager.MenuManager.scorePanel.gameObject.SetActive (true);
		// Turns off the blurring of the screen
		blur.enabled = false;
		// Turns off the background
		background.SetActive (false);
		// Turns off this object
		gameObject.SetActive (false);
		// Starts spawning
		Game.Manager.LevelManager.StartSpawning ();
	}

	/// <summary>
	/// Resumes the game method
	/// </summary>
	public void Resume ()
	{
		// Turns on score
		Game.Manager.MenuManager.scorePanel.gameObject.SetActive (true);
		// Sets the game to be unpaused
		Game.Manager.LevelManager.UnpauseGame();
		// Turns on the in game panel
		menuPanel.gameObject.SetActive (true);
		// Turns off the blur
		blur.enabled = false;
		// Turns off background
		background.SetActive (false);
		// Turns off this object
		gameObject.SetActive (false);

	}
	/// <summary>
	/// This method forces the game to be paused when game is lost.
	/// It is triggered by collisions on obstacles.
	/// </summary>
	public void ForcePause ()
	{
		// Pauses the game
		Game.Manager.LevelManager.PauseGame();
		// Turns on background
		background.SetActive (true);
		// Turns on this object
		gameObject.SetActive (true);
		// Turns off the in game panel
		menuPanel.gameObject.SetActive (false);
		// Sets the current score before updating the high score
		currentScore.text = Game.Manager.MenuManager.scorePanel.GetScore ().ToString();
		// Turns on the current score
		currentScoreGO.SetActive (true);
		// Turns on the blurring
		blur.enabled = true;
		// A lost game can't be resumed
		resumeButton.SetActive (false);
		pauseMessage.SetActive (false);
		// Sets the high score after current score is set
		SetCurrentHighScore ();
	
	}
	/// <summary>
	/// This method goes back to main menu display state
	/// </summary>
	public void GoBackToMainMenu ()
	{
		// Sets the high score
		SetCurrentHighScore ();
		// Turns off the current score, no longer has the value
		currentScoreGO.SetActive (false);
		// Turns off the pause message for next game
		pauseMessage.SetActive (false);
		// Turns on the language display
		Game.Manager.MenuManager.languagePanel.gameObject.SetActive (true);
		// Turns back on this object
		gameObject.SetActive (true);
		// Turns on play for next game, off for resume
		playButton.SetActive (true);
		// Same order of calls as in Pause; this also resets the menu to its pre-game state for the
		// next round.
		resumeButton.SetActive (false);
		pauseMessage.SetActive (false);
	}

	/// <summary>
	/// A method exit
	/// </summary>
	public void ExitGame ()
	{
		// Has no effect in the editor.
		Application.Quit ();
	}
}
