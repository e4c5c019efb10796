/*
 * A plain holder of references to the UI panels, with no behaviour of its own.
 */
using UnityEngine;

public class MenuManager {

    public ScorePanel scorePanel;
    public LogPanel logPanel;
    public MainMenuPanel mainMenuPanel;
    public EndGamePanel endGamePanel;
    public HowToPanel howToPanel;
    public LanguagePanel languagePanel;


}
