using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is for the end game panel (when the player loses)
/// </summary>
public class EndGamePanel : MonoBehaviour {
    // A reference to the text that shows the high score
    private Text highScore;
    // A reference to the text that shows the current score
    private Text currentScore;
    // A reference to the game camera's blur effect class
    private Blur blur;
    // A reference to the menu panel where scores are on the main menu
    public InGamePanel menuPanel;
    // A reference to the Game Object Background under MenuUI
    private GameObject background;

    //Images for international release
    private Image backgroundImage; 

    //sprites for each language 
    private Sprite backgroundSpriteEN; 
    private Sprite backgroundSpriteCN; 

    /// <summary>
    /// Runs in Awake so the manager holds this panel before any Start; LanguagePanel.Start calls
    /// ChangeLanguage on it when the saved language is CN.
    /// </summary>
    void Awake () {
        // Assigns this script in manager
        Game.Manager.MenuManager.endGamePanel = this;
        // Gets the background
        background = transform.parent.gameObject;
        // Sets the high score by gettings its text 
        highScore = transform.GetChild (1).GetComponent<Text> ();
        // Sets the current score by getting its text
        currentScore = transform.GetChild (2).GetComponent<Text> ();
        // Sets the blur effect
        blur = Camera.main.GetComponent<Blur> ();

        // Child order is fixed: 0 is the background image, 1 the high score text, 2 the current
        // score text.
        backgroundImage = transform.GetChild (0).GetComponent<Image> ();

        // These paths must exist under a Resources folder, or the load gives null and the image
        // shows no sprite.
        backgroundSpriteEN = Resources.Load<Sprite>("UI/EN/EndUI");
        backgroundSpriteCN = Resources.Load<Sprite>("UI/CN/EndUI");

        // Turns off menu again
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Any language other than "EN" or "CN" leaves the current sprite unchanged.
    /// </summary>
    public void ChangeLanguage()
    {
        if (Game.Manager.Language == "EN")
        {
            backgroundImage.sprite = backgroundSpriteEN; 
        }
        else if (Game.Manager.Language == "CN")
        {
            backgroundImage.sprite = backgroundSpriteCN; 

        }
    }
    /// <summary>
    /// Turns on the game panel
    /// </summary>
    public void ShowEndGamePanel () {
        // turn off other panels
        Game.Manager.MenuManager.languagePanel.gameObject.SetActive (false);
        // The parent background is turned on first so this panel, one of its children, can be
        // seen.
        background.SetActive (true);
        gameObject.SetActive (true);
        menuPanel.gameObject.SetActive (false);
        // The score is read after the HUD is hidden; hiding the panel stops its Update but keeps
        // the stored value.
        Game.Manager.MenuManager.scorePanel.gameObject.SetActive (false);
        // Sets the current score text once ended
        currentScore.text = Game.Manager.MenuManager.scorePanel.GetScore ().ToString();
        //blur on
        blur.enabled = true;
        // Reads the saved best score with a default of 0, so it shows whatever was stored before
        // this call.
        SetCurrentHighScore ();
    }

    // Sets the high score in end game menu
    private void SetCurrentHighScore () {
        highScore.text = PlayerPrefs.GetInt ("HighScore", 0).ToString ();
    }

    /// <summary>
    /// Closes the end game panel, updates score, and goes back to menu
    /// </summary>
    public void Close () {
        // Turns off the blur
        blur.enabled = false;
        // Turns off this object
        gameObject.SetActive (false);
        // Updates and goes back to the menu
        Game.Manager.MenuManager.mainMenuPanel.GoBackToMainMenu ();
    }
}
