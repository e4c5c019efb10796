using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script that shows the the language panel and can change languages
/// </summary>
public class LanguagePanel : MonoBehaviour {

    // A reference to the language button
    private Button languageButton;
    // The english sprite
    public Sprite enSprite;
    // The chinese sprite
    public Sprite cnSprite;
    
    // Use this for initialization
    void Start ()
    {
        // Assigns this script into the menu manager
        Game.Manager.MenuManager.languagePanel = this;

        // Gets the button
        languageButton = transform.GetChild(0).GetComponent<Button>();
        //Gets current laguage from player prefs, by default set to english
        Game.Manager.Language = PlayerPrefs.GetString("Language", "EN");

        //turns things on if language is set to chinese
        if (Game.Manager.Language == "CN")
        {
            // Only CN needs changes at start; the scene is built with the English sprites.
            languageButton.image.sprite = cnSprite;
            ChangeLanguage();
        }
    }

    /// <summary>
    /// A method that is binded to the button; it changes the languages
    /// and saves it in the player prefs
    /// </summary>
    public void ToggleLanguages()
    {
        // When the language is english
        if (Game.Manager.Language == "EN")
        {
            // Change sprites 
            Game.Manager.Language = "CN";
            // The choice is saved so Start restores it in the next session.
            PlayerPrefs.SetString("Language", "CN");
            languageButton.image.sprite = cnSprite;
        }

        // When the language is chinese
        else if (Game.Manager.Language == "CN")
        {
            // Change sprites
            Game.Manager.Language = "EN";
            PlayerPrefs.SetString("Language", "EN");
            languageButton.image.sprite = enSprite;
        }

        // Runs after Language is updated, so every panel reads the new value.
        ChangeLanguage();
   }

    //methods called when the language is changed in the language panel 
    private void ChangeLanguage()
    {
        // All three panels must be registered in the manager before the button is used, or these
        // calls fail on null.
        Game.Manager.MenuManager.mainMenuPanel.ChangeLanguage();
        Game.Manager.MenuManager.howToPanel.ChangeLanguage();
        Game.Manager.MenuManager.endGamePanel.ChangeLanguage();
    }
}
