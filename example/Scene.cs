/*
 * Builds the game's objects in code and wires them as the scene asset would: a camera, a board
 * with an 8 by 5 grid of linked waypoints, a LevelManager given its hazard slots, two paired
 * portals, the UI panels, and the prefabs. Load resets Host and Game.Manager, builds, applies the
 * settings, and only then calls Host.StartScene, so every Awake and Start sees the final field
 * values. Click lets a button act only while its object is active in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene, made of the game's real classes as the Unity scene holds them, and the buttons
/// that the player can click. The example and the tests load it.
/// </summary>
public class Scene {

    /// <summary>
    /// 8 rows (from the top) by 5 columns, 2 units apart, centred.
    /// </summary>
    public Waypoint[,] grid = new Waypoint[8, 5];
    public LevelManager level;
    public LogPanel log;
    /// <summary>
    /// Maps a command word to the object that must be on screen for the click, and the panel method
    /// it calls.
    /// </summary>
    public Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Settings are LevelManager fields as name=value, set before the scene starts.
    /// </summary>
    public static Scene Load(params string[] settings) {
        Host.Reset();
        Game.Manager = new Game();
        var scene = new Scene();
        scene.Build();
        foreach (var setting in settings) {
            var pair = setting.Split('=', 2);
            // An unknown name throws; the text is converted to the field's own type with the
            // invariant culture, so 1.5 parses the same on any machine.
            var field = typeof(LevelManager).GetField(pair[0]) ?? throw new ArgumentException("no setting " + pair[0]);
            field.SetValue(scene.level, Convert.ChangeType(pair[1], field.FieldType, CultureInfo.InvariantCulture));
        }
        Host.StartScene();
        return scene;
    }

    /// <summary>
    /// Clicks the button when it is on screen.
    /// </summary>
    public bool Click(string name) {
        // False when the name is unknown or its object or any parent is inactive; Program uses the
        // dictionary to tell these two cases apart.
        if (!buttons.TryGetValue(name, out var button) || !button.button.activeInHierarchy)
            return false;
        button.click();
        return true;
    }

    /// <summary>
    /// Creation order here is the order in which Host wakes and starts components and in which
    /// Print lists objects.
    /// </summary>
    private void Build() {
        var camera = Make("Main Camera");
        // With the default 1080 by 1920 screen this is 10 * 1920 / 1080 * 0.5, about 8.89: half
        // the height of a view 10 units wide.
        camera.AddComponent<Camera>().orthographicSize = 10f * Screen.height / Screen.width * .5f;
        camera.AddComponent<Blur>();
        var fitter = camera.AddComponent<CameraFitter>();
        // The two points sit at x = -5 and 5, the edges of the 10-unit-wide board.
        fitter.point1 = Make("Point1", null, -5, 0);
        fitter.point2 = Make("Point2", null, 5, 0);
        camera.AddComponent<IOSFramerateFix>();

        var board = Make("Board");
        Art(board, "Board").sprite.bounds.size = new Vector3(10, 16, 0);
        var waypoints = Make("Waypoints");
        board.AddComponent<ScreenFitter>().waypoints = waypoints;
        for (int r = 0; r < 8; r++)
            for (int c = 0; c < 5; c++) {
                // Column c sits at x = (c - 2) * 2 and row r at y = 7 - 2r, so grid[0,0] is at
                // (-4, 7) and grid[7,4] at (4, -7), inside the 10 by 16 board.
                grid[r, c] = Make("Waypoint " + r + "," + c, waypoints, (c - 2) * 2, 7 - r * 2).AddComponent<Waypoint>();
                grid[r, c].row = r;
            }
        // A second pass, since a neighbor can be linked only once every waypoint exists; edge
        // waypoints get null on their outer sides.
        for (int r = 0; r < 8; r++)
            for (int c = 0; c < 5; c++) {
                grid[r, c].neighborUp = r > 0 ? grid[r - 1, c] : null;
                grid[r, c].neighborDown = r < 7 ? grid[r + 1, c] : null;
                grid[r, c].neighborLeft = c > 0 ? grid[r, c - 1] : null;
                grid[r, c].neighborRight = c < 4 ? grid[r, c + 1] : null;
            }
        Make("Hazards");
        Make("Ghosts");

        level = Make("LevelManager").AddComponent<LevelManager>();
        level.startingWaypoint = grid[7, 2];
        level.ghostSpawnPosition = grid[0, 2].transform;
        level.ghostSpawnWaypoint = grid[0, 2];
        // The four slot lists share no waypoint, and none holds the start grid[7,2] or the ghost
        // spawn grid[0,2].
        level.fireballWaypoints = new[] { grid[1, 0], grid[1, 2], grid[1, 4], grid[3, 1], grid[3, 3] };
        level.lightningWaypoints = new[] { grid[2, 0], grid[2, 2], grid[2, 4], grid[4, 1], grid[4, 3] };
        level.iceWaypoints = new[] { grid[5, 0], grid[5, 2], grid[5, 4], grid[0, 1], grid[0, 3] };
        // Unlike the other slot lists, mushroom slots are kept as local positions relative to the
        // Waypoints object.
        level.mushroomWaypoints = new[] { grid[6, 0], grid[6, 2], grid[6, 4], grid[4, 2], grid[0, 0] }
            .Select(w => w.transform.localPosition).ToArray();
        level.waypointScale = waypoints.transform;

        var portals = Make("Portals");
        level.portalsParent = portals.transform;
        var portalA = Portal(portals, grid[7, 0]);
        var portalB = Portal(portals, grid[0, 4]);
        // Linked both ways, bottom-left to top-right, so a trip through either portal lands on the
        // other.
        portalA.partner = portalB;
        portalB.partner = portalA;

        BuildUI();

        // Warning is registered under four names, one for each hazard kind, each with its own
        // sprite name.
        Prefab<Orb>("Orb");
        Prefab<FireballExplosion>("FireBlast");
        Prefab<LightningExplosion>("LightningBlast");
        Prefab<IceHazard>("Ice");
        Prefab<Mushroom>("Mushroom");
        Prefab<Warning>("WarningFire");
        Prefab<Warning>("WarningIce");
        Prefab<Warning>("WarningMushroom");
        Prefab<Warning>("WarningLightning");
        Prefab<CharController>("Character");
        Prefab<GhostController>("Ghost");
        Prefab<GhostPacManStyle>("GhostPacMan");
    }

    /// <summary>
    /// Child order matters: the panels find their parts by index.
    /// </summary>
    private void BuildUI() {
        var background = Make("Background");
        var menu = Make("MainMenuPanel", background);
        Text("Title", menu, "Orb Hop");
        var scores = Make("Scores", menu);
        var high = Make("HighScore", scores);
        Image("High score label", high, Ui("EN/scorehigh"));
        Text("High score", high, "");
        var current = Make("CurrentScore", scores);
        Image("Current score label", current, Ui("EN/scorecurrent"));
        Text("Current score", current, "");
        var group = Make("Group", menu);
        Image("Logo", group, new Sprite { name = "logo" });
        Image("PauseMessage", group, Ui("EN/pause"));
        var menuButtons = Make("Buttons", group);
        var resume = Image("Resume", menuButtons, Ui("EN/resume"));
        var play = Image("Play", menuButtons, Ui("EN/playi"));
        var howToButton = Image("HowTo", menuButtons, Ui("EN/howtoi"));
        var exit = Image("Exit", menuButtons, Ui("EN/quiti"));
        var mainMenuPanel = menu.AddComponent<MainMenuPanel>();

        var end = Make("EndGamePanel", background);
        Image("End", end, Ui("EN/EndUI"));
        Text("End high score", end, "");
        Text("End current score", end, "");
        var endGamePanel = end.AddComponent<EndGamePanel>();

        // Made before the how-to panel: Unity fixes no order among the Starts.
        var language = Make("LanguagePanel", background);
        var enSprite = new Sprite { name = "language EN" };
        var languageButton = Image("Language", language, enSprite);
        languageButton.AddComponent<Button>();
        var languagePanel = language.AddComponent<LanguagePanel>();
        languagePanel.enSprite = enSprite;
        languagePanel.cnSprite = new Sprite { name = "language CN" };

        var howTo = Make("HowToPanel", background);
        Image("Page 1", howTo, Ui("EN/tut1"));
        Image("Page 2", howTo, Ui("EN/tut2"));
        var howToPanel = howTo.AddComponent<HowToPanel>();

        var score = Make("ScorePanel");
        Text("Score", score, "");
        score.AddComponent<ScorePanel>();
        // The pause button is an image at the scene root, outside Background.
        var inGame = Image("InGamePanel", null, new Sprite { name = "pause button" }).AddComponent<InGamePanel>();
        var logObject = Make("LogPanel");
        Text("Log", logObject, "");
        log = logObject.AddComponent<LogPanel>();
        var fps = Make("FPSDisplay");
        Text("FPS", fps, "");
        level.fpsDisplay = fps.AddComponent<FPSDisplay>();

        // Some buttons are gated on a whole panel rather than a button: next works while the
        // how-to panel shows, close while the end panel shows.
        buttons["play"] = (play, mainMenuPanel.StartGame);
        buttons["pause"] = (inGame.gameObject, inGame.TogglePause);
        buttons["resume"] = (resume, mainMenuPanel.Resume);
        buttons["howto"] = (howToButton, howToPanel.ShowHowTo);
        buttons["next"] = (howTo, howToPanel.NextPage);
        buttons["lang"] = (languageButton, languagePanel.ToggleLanguages);
        buttons["close"] = (end, endGamePanel.Close);
        buttons["exit"] = (exit, mainMenuPanel.ExitGame);
    }

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
        var obj = new GameObject(name);
        // A null parent leaves the object at the root, so the position is in world space.
        obj.transform.SetParent(parent?.transform);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// A blank placeholder sprite named after the art it stands for.
    /// </summary>
    private static SpriteRenderer Art(GameObject obj, string name) {
        var renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = name };
        return renderer;
    }

    private static void Text(string name, GameObject parent, string text) {
        Make(name, parent).AddComponent<Text>().text = text;
    }

    private static GameObject Image(string name, GameObject parent, Sprite sprite) {
        var obj = Make(name, parent);
        obj.AddComponent<Image>().sprite = sprite;
        return obj;
    }

    private static Sprite Ui(string path) {
        // Paths are under UI/; a missing file gives a null sprite, which Print shows as an image
        // with no name.
        return Resources.Load<Sprite>("UI/" + path);
    }

    private static TeleportationPortal Portal(GameObject portals, Waypoint waypoint) {
        var obj = Make("Portal", portals, waypoint.transform.localPosition.x, waypoint.transform.localPosition.y);
        Art(obj, "Portal");
        var portal = obj.AddComponent<TeleportationPortal>();
        portal.waypoint = waypoint;
        return portal;
    }

    /// <summary>
    /// The object is made and given its art and script, then taken out of the scene. It can be
    /// loaded through Resources.Load under "Prefabs/" + name, but it is never woken or updated
    /// itself.
    /// </summary>
    private static void Prefab<T>(string name) where T : Component {
        var prefab = Make(name);
        Art(prefab, name);
        prefab.AddComponent<T>();
        Host.RegisterPrefab("Prefabs/" + name, prefab);
    }
}
