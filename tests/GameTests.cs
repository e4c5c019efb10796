/*
 * Drives the game from end to end: each test loads the scene through Scene.Load, sometimes with
 * settings strings such as "spawnGhosts=false" that switch parts of the game off, then steps the
 * engine with Host.Run, Host.Frame and Host.Press, clicks buttons by name and checks objects found
 * by name among Host.Objects. The constructor and Dispose give each test its own PlayerPrefs file
 * and reseed Random with 7, so stored scores and language don't pass from one test to the next and
 * random choices repeat from run to run. A second Scene.Load within one test reuses the same file,
 * which is how restored settings are checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the engine are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, through the scene the example loads, then the rules
/// they rest on.
/// </summary>
public class GameTests : IDisposable {

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and Dispose after
    /// it, ahead of any Scene.Load the test makes.
    /// </summary>
    public GameTests() {
        PlayerPrefs.path = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() {
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// Fails the test at once if Click reports false for "play", then runs one frame before the
    /// caller checks anything.
    /// </summary>
    private static Scene Play(params string[] settings) {
        var scene = Scene.Load(settings);
        Assert.True(scene.Click("play"));
        Host.Frame();
        return scene;
    }

    /// <summary>
    /// Takes the first object of that name even when it or a parent is inactive, and gives null
    /// when none exists.
    /// </summary>
    private static GameObject Obj(string name) {
        return Host.Objects.FirstOrDefault(o => o.name == name);
    }

    /// <summary>
    /// The null check makes a missing object count as hidden instead of throwing.
    /// </summary>
    private static bool Shown(string name) {
        return Obj(name)?.activeInHierarchy == true;
    }

    private static string TextOf(string name) {
        return Obj(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// Gives the sprite's name, such as "UI/EN/playi", so the language tests can tell which image
    /// is set.
    /// </summary>
    private static string ImageOf(string name) {
        return Obj(name).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Single fails unless exactly one waypoint holds the orb; positions are compared as Vector2,
    /// dropping z, so only the orb's place on the grid has to match its waypoint.
    /// </summary>
    private static Waypoint OrbWaypoint(Scene scene) {
        var orb = scene.grid.Cast<Waypoint>().Single(w => w.HasOrb());
        Assert.Equal((Vector2)orb.transform.position, (Vector2)Obj("Orb(Clone)").transform.position);
        return orb;
    }

    /// <summary>
    /// Unlike Obj, counts only objects active in the hierarchy, so hidden copies are left out.
    /// </summary>
    private static int Count(string name) {
        return Host.Objects.Count(o => o.name == name && o.activeInHierarchy);
    }

    [Fact]
    public void StartShowsTheMenuAndFitsTheScreen() {
        Scene.Load();
        // A new PlayerPrefs file gives a high score of "0".
        Assert.Equal("0", TextOf("High score"));
        Assert.True(Shown("Play") && Shown("HowTo") && Shown("Exit") && Shown("Language"));
        Assert.False(Shown("Resume") || Shown("PauseMessage") || Shown("ScorePanel") || Shown("InGamePanel") || Shown("EndGamePanel") || Shown("HowToPanel"));
        Assert.Equal("UI/EN/playi", ImageOf("Play"));
        Assert.True(Camera.main.GetComponent<Blur>().enabled);
        Assert.Equal(8.89f, Camera.main.orthographicSize, 2);
        Assert.Equal(1f, Obj("Waypoints").transform.localScale.x, 3);
        // 33.3 ms is 1000 / 30, the time of one frame at 30 frames a second, read after three
        // seconds have run.
        Host.Run(3);
        Assert.Equal("33.3 ms (30 fps)", TextOf("FPS"));
    }

    [Fact]
    public void PlayStartsARoundThatScoresOneASecond() {
        // Hazards and ghosts are off, so only the score and the orb act in this round.
        var scene = Play("spawnHazards=false", "spawnGhosts=false");
        Assert.False(Shown("Background") || Camera.main.GetComponent<Blur>().enabled);
        Assert.True(Shown("ScorePanel") && Shown("InGamePanel"));
        Assert.Same(scene.grid[7, 2], scene.level.Player.curWaypoint);
        var orb = OrbWaypoint(scene);
        // The first orb goes neither on the start waypoint [7,2] nor on a portal.
        Assert.NotSame(scene.grid[7, 2], orb);
        Assert.False(orb.hasPortal);
        // One point per whole second: 2.5 s gives 2, not 3.
        Host.Run(2.5f);
        Assert.Equal("Score: 2", TextOf("Score"));
    }

    [Fact]
    public void ArrowsMoveTheCharacterOnTheGridButNotOffItNorOntoIce() {
        var scene = Play("spawnHazards=false", "spawnGhosts=false");
        var player = scene.level.Player;
        // Down from row 7 leaves the character in place, as row 7 is the edge; Up lowers the row,
        // taking [7,2] to [6,2].
        Host.Press(KeyCode.DownArrow);
        Assert.Same(scene.grid[7, 2], player.curWaypoint);
        Host.Press(KeyCode.UpArrow);
        Assert.Same(scene.grid[6, 2], player.curWaypoint);
        Assert.Equal(-5f, player.transform.position.y);
        Assert.Equal(9, player.GetComponent<SpriteRenderer>().sortingOrder);
        // Ice on the waypoint above blocks the move, so Up keeps the character at [6,2].
        scene.grid[5, 2].AddIce();
        Host.Press(KeyCode.UpArrow);
        Assert.Same(scene.grid[6, 2], player.curWaypoint);
    }

    [Fact]
    public void TheOrbAddsTenAndMovesWhenTakenOrEveryTenSeconds() {
        var scene = Play("spawnHazards=false", "spawnGhosts=false");
        var orb = OrbWaypoint(scene);
        // Puts the character next to the orb, below it when a waypoint lies below, else above, and
        // presses the key that leads back onto the orb.
        scene.level.Player.curWaypoint = orb.neighborDown ?? orb.neighborUp;
        Host.Press(orb.neighborDown != null ? KeyCode.UpArrow : KeyCode.DownArrow);
        Assert.Same(orb, scene.level.Player.curWaypoint);
        // Taking the orb gives 10 points and places it on another waypoint at once.
        Assert.Equal(10, Game.Manager.MenuManager.scorePanel.GetScore());
        var moved = OrbWaypoint(scene);
        Assert.NotSame(orb, moved);
        // The orb stays through 9.8 s and has moved by 10.1 s, its ten-second period.
        Host.Run(9.8f);
        Assert.Same(moved, OrbWaypoint(scene));
        Host.Run(0.3f);
        Assert.NotSame(moved, OrbWaypoint(scene));
    }

    [Fact]
    public void AHazardBlinksItsWarningForTwoSecondsThenStrikes() {
        Play("onlyFireball=true", "spawnGhosts=false");
        // Traced timeline: no warning at 2.4 s, one at 2.6 s, its renderer flips within the next
        // 0.3 s, no blast at 2.9 s and one by 4.7 s, about two seconds after the warning.
        Host.Run(2.4f);
        Assert.Equal(0, Count("WarningFire(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(1, Count("WarningFire(Clone)"));
        var warning = GameObject.Find("WarningFire(Clone)").GetComponent<SpriteRenderer>();
        var shown = warning.enabled;
        Host.Run(0.3f);
        Assert.NotEqual(shown, warning.enabled);
        Assert.Equal(0, Count("FireBlast(Clone)"));
        Host.Run(1.8f);
        Assert.Equal(1, Count("FireBlast(Clone)"));
    }

    [Theory]
    [InlineData("onlyFireball=true", 1, 0)]
    [InlineData("onlyLightning=true", 2, 0)]
    [InlineData("onlyIce=true", 5, 0)]
    [InlineData("onlyMushroom=true", 6, 1)]
    public void EachHazardKindCanEndTheRound(string only, int row, int column) {
        // The character is placed by waypoint and by world position alike, then 30 s lets the one
        // allowed kind reach it, e.g. mushrooms at [6,1].
        var scene = Play(only, "spawnGhosts=false");
        scene.level.Player.curWaypoint = scene.grid[row, column];
        scene.level.Player.transform.position = scene.grid[row, column].transform.position;
        Host.Run(30);
        Assert.True(scene.level.gameEnded);
    }

    [Theory]
    [InlineData("onlyIce=true", "0.25", 3.75f)]
    [InlineData("onlyLightning=true", "0.5", 5f)]
    public void AKindWithAllSlotsBusyFallsBackToFireballs(string only, string rest, float fallback) {
        // Run stops 0.1 s before the fallback time and then runs 0.2 s more, so the first fireball
        // warning must show in that window, 3.65 to 3.85 s for ice.
        var scene = Play(only, "restHazardsTime=" + rest, "spawnGhosts=false");
        Host.Run(fallback - 0.1f);
        Assert.Equal(0, Count("WarningFire(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(1, Count("WarningFire(Clone)"));
        // Once the fireball slots are busy too, the hazard is skipped.
        Host.Run(3);
        Assert.False(scene.level.gameEnded);
    }

    [Theory]
    [InlineData("pacManMode=false", "Ghost(Clone)")]
    [InlineData("pacManMode=true", "GhostPacMan(Clone)")]
    public void GhostsComeOneMoreEachTimeAndCatchTheCharacter(string mode, string ghost) {
        // Ghosts arrive from 10 s: none at 9.9 s, one at 10.1 s and two at 12.1 s with
        // restGhostsTime=2; by 27.1 s they have ended the round and none is left active.
        var scene = Play(mode, "restGhostsTime=2", "spawnHazards=false");
        Host.Run(9.9f);
        Assert.Equal(0, Count(ghost));
        Host.Run(0.2f);
        Assert.Equal(1, Count(ghost));
        Host.Run(2);
        Assert.Equal(2, Count(ghost));
        Host.Run(15);
        Assert.True(scene.level.gameEnded);
        Assert.Equal(0, Count(ghost));
    }

    [Fact]
    public void APortalPutsTheCharacterOnItsPartnerAndBothRestUntilTheNextRound() {
        var scene = Play("spawnHazards=false", "spawnGhosts=false");
        var player = scene.level.Player;
        // Gathers every portal in the scene, active or not, through its TeleportationPortal
        // component.
        var portals = Host.Objects.Select(o => o.GetComponent<TeleportationPortal>()).Where(p => p != null).ToArray();
        // Two steps left from [7,2] reach the portal at [7,0], which sends the character to [0,4],
        // at y 7.
        Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.LeftArrow);
        Host.Frame();
        Assert.Same(scene.grid[0, 4], player.curWaypoint);
        Assert.Equal(7f, player.transform.position.y);
        Assert.All(portals, p => Assert.False(p.isActive));
        // After the trip every portal is off; by 3.1 s all are on again and the character is still
        // at [0,4].
        Host.Run(3.1f);
        Assert.All(portals, p => Assert.True(p.isActive));
        Assert.Same(scene.grid[0, 4], player.curWaypoint);

        // Left then Right steps off [0,4] and back onto it, which sends the character to [7,0].
        Host.Press(KeyCode.LeftArrow);
        Host.Press(KeyCode.RightArrow);
        Host.Frame();
        Assert.Same(scene.grid[7, 0], player.curWaypoint);
        // Ending the round, closing the end panel and playing again finds every portal on at the
        // start of the next round.
        player.Die();
        Host.Run(1.6f);
        Assert.True(scene.Click("close"));
        Assert.True(scene.Click("play"));
        Assert.All(portals, p => Assert.True(p.isActive));
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesBackToTheRound() {
        var scene = Play("spawnGhosts=false");
        // Two seconds give a score of 2 before the pause; the high score is still "0" while
        // paused.
        Host.Run(2);
        Assert.True(scene.Click("pause"));
        Assert.True(Shown("MainMenuPanel") && Shown("PauseMessage") && Shown("Resume") && Shown("CurrentScore"));
        Assert.False(Shown("Play") || Shown("ScorePanel") || Shown("InGamePanel"));
        Assert.Equal("2", TextOf("Current score"));
        Assert.Equal("0", TextOf("High score"));
        Assert.True(Camera.main.GetComponent<Blur>().enabled);
        // Five seconds of Run and an Up press while paused leave Time.time, the warnings and the
        // character's waypoint as they were, though hazards are on.
        var time = Time.time;
        Host.Run(5);
        Host.Press(KeyCode.UpArrow);
        Assert.Equal(time, Time.time);
        Assert.Equal(0, Count("WarningFire(Clone)") + Count("WarningIce(Clone)") + Count("WarningLightning(Clone)") + Count("WarningMushroom(Clone)"));
        Assert.Same(scene.grid[7, 2], scene.level.Player.curWaypoint);
        Assert.True(scene.Click("resume"));
        Assert.False(Shown("Background") || Camera.main.GetComponent<Blur>().enabled);
        Assert.True(Shown("ScorePanel") && Shown("InGamePanel"));
        // The paused seconds add nothing: 2 before the pause plus 1 after gives "Score: 3".
        Host.Run(1);
        Assert.Equal("Score: 3", TextOf("Score"));
    }

    [Fact]
    public void TheEndOfARoundClearsTheBoardAndShowsTheScoresAfterADelay() {
        var scene = Play("spawnHazards=false", "spawnGhosts=false");
        // After a score of 3, death ends the round at once: the orb and character hide, and the
        // high score 3 is stored before any panel shows.
        Host.Run(3);
        scene.level.Player.Die();
        Assert.True(scene.level.gameEnded);
        Assert.False(Shown("Orb(Clone)") || Shown("Character(Clone)"));
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore", 0));
        // The end panel appears between 1.4 and 1.6 s after the death.
        Host.Run(1.4f);
        Assert.False(Shown("EndGamePanel"));
        Host.Run(0.2f);
        Assert.True(Shown("EndGamePanel"));
        Assert.Equal("3", TextOf("End current score"));
        Assert.Equal("3", TextOf("End high score"));
        Assert.True(scene.Click("close"));
        Assert.True(Shown("Play") && Shown("Language"));
        Assert.False(Shown("Resume") || Shown("CurrentScore") || Shown("EndGamePanel"));
        Assert.Equal("3", TextOf("High score"));

        // A lower score leaves the high score as it was.
        Assert.True(scene.Click("play"));
        Host.Run(1);
        scene.level.Player.Die();
        // Waiting 1.6 s after the death lets the end panel show, as in the first round.
        Host.Run(1.6f);
        Assert.Equal("1", TextOf("End current score"));
        Assert.Equal("3", TextOf("End high score"));
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore", 0));
    }

    [Fact]
    public void HowToShowsTwoPagesThenReturnsToTheMenu() {
        var scene = Scene.Load();
        // Each Next goes one page on; after page 2 it returns to the menu and the language button
        // shows again.
        Assert.True(scene.Click("howto"));
        Assert.True(Shown("Page 1"));
        Assert.False(Shown("Page 2") || Shown("MainMenuPanel") || Shown("Language"));
        Assert.True(scene.Click("next"));
        Assert.True(Shown("Page 2"));
        Assert.False(Shown("Page 1"));
        Assert.True(scene.Click("next"));
        Assert.True(Shown("MainMenuPanel") && Shown("Language"));
        Assert.False(Shown("HowToPanel"));
    }

    [Fact]
    public void TheLanguageTogglesEveryPanelAndIsRestoredAtTheNextStart() {
        var scene = Scene.Load();
        // One click switches every panel's sprites from EN to CN, as checked on Play, Page 1, End
        // and Language.
        Assert.True(scene.Click("lang"));
        Assert.Equal("UI/CN/playi", ImageOf("Play"));
        Assert.Equal("UI/CN/tut1", ImageOf("Page 1"));
        Assert.Equal("UI/CN/EndUI", ImageOf("End"));
        Assert.Equal("language CN", ImageOf("Language"));

        // Loading again in the same test reuses this test's PlayerPrefs file, so CN comes back; a
        // second click returns to EN.
        scene = Scene.Load();
        Assert.Equal("UI/CN/playi", ImageOf("Play"));
        Assert.Equal("UI/CN/tut2", ImageOf("Page 2"));
        Assert.Equal("UI/CN/EndUI", ImageOf("End"));
        Assert.Equal("language CN", ImageOf("Language"));
        Assert.True(scene.Click("lang"));
        Assert.Equal("UI/EN/playi", ImageOf("Play"));
        Assert.Equal("UI/EN/tut1", ImageOf("Page 1"));
        Assert.Equal("language EN", ImageOf("Language"));
    }

    [Fact]
    public void ExitQuits() {
        // Host.QuitCalled records the quit request.
        Assert.True(Scene.Load().Click("exit"));
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void PostLogShowsTheLine() {
        // PostLog writes the line into the Text of the object named Log.
        Scene.Load().log.PostLog("hello");
        Assert.Equal("hello", TextOf("Log"));
    }
}
