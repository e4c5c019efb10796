using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script for showing how to controlls in menu
/// </summary>
public class HowToPanel : MonoBehaviour {
	// Keeps current page number
	private int curPage;
	// An array of 2 images to hold 2 tutorial pictures
	private Image[] pages = new Image[2];
	//set the how to panel pages 
	private Sprite[] pagesEN = new Sprite[2];
	private Sprite[] pagesCN = new Sprite[2];

	/// <summary>
	/// Runs in Awake so the manager holds this panel before any Start; LanguagePanel.Start calls
	/// ChangeLanguage on it when the saved language is CN.
	/// </summary>
	void Awake () {
		// Assigns this script in the manager
		Game.Manager.MenuManager.howToPanel = this;
		// Gets the two pictures for assigning in array
		pages [0] = transform.GetChild (0).GetComponent<Image> ();
		pages [1] = transform.GetChild (1).GetComponent<Image> ();

        	// Load the tutorial images
       		pagesEN[0] = Resources.Load<Sprite>("UI/EN/tut1");
       		// Index i of each sprite array pairs with child i of this object.
       		pagesEN[1] = Resources.Load<Sprite>("UI/EN/tut2");
		
		pagesCN[0] = Resources.Load<Sprite>("UI/CN/tut1");
		pagesCN[1] = Resources.Load<Sprite>("UI/CN/tut2");

		// Sets both pictures to not active
		pages [0].gameObject.SetActive (false);
		pages [1].gameObject.SetActive (false);
		// Turns off this object
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Leaves the sprites unchanged for any language other than "EN" or "CN".
	/// </summary>
	public void ChangeLanguage()
	{
		for (int i = 0; i < pages.Length; i++)
		{
			if (Game.Manager.Language == "EN")
			{
				pages[i].sprite = pagesEN[i];
			}
			else if (Game.Manager.Language == "CN")
			{
				pages[i].sprite = pagesCN[i];
			}
		}
	}

	/// <summary>
	/// Shows the how to panel 
	/// </summary>
	public void ShowHowTo () {
		// Shows the first picture
		Game.Manager.MenuManager.mainMenuPanel.gameObject.SetActive (false);
		// The language button is hidden while the tutorial pages are shown and turned back on
		// after the last page.
		Game.Manager.MenuManager.languagePanel.gameObject.SetActive (false);
		gameObject.SetActive (true);

		// Always opens on page 0, so curPage must already be 0; NextPage resets it after the last
		// page.
		pages [0].gameObject.SetActive (true);
		pages [1].gameObject.SetActive (false);
	}

	/// <summary>
	/// This is binded to a button. It will constantly go to the next page and 
	/// once it reaches past the maximum page, it will return to the menu.
	/// </summary>
	public void NextPage () {
		// Turns off the current page being shown
		pages [curPage].gameObject.SetActive (false);
		// Adds 1 to keep track of pages
		curPage++;
		// When it reaches all the post the length of the array
		if (curPage == pages.Length) {
			// It turns on the main menu panel
			Game.Manager.MenuManager.mainMenuPanel.gameObject.SetActive (true);
            		// Going past page 1 (curPage == 2) returns to the menu and restores both
            		// panels hidden in ShowHowTo.
            		Game.Manager.MenuManager.languagePanel.gameObject.SetActive(true);

			// Turns off this object
			gameObject.SetActive (false);
			// Resets the page to its first image
			curPage = 0;
		} else {
			// Turns on the next page
			pages [curPage].gameObject.SetActive (true);
		}
	}
}
