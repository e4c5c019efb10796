/*
 * Reads one command a line from standard input and drives the game through Host. Arrow words press
 * a key for one frame, wait runs frames for the given seconds, and log posts a message. Any other
 * word clicks the button of that name in the scene's buttons map. The screen is printed after
 * loading and after each command that took effect; the loop ends at end of input or once the game
 * calls Application.Quit.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the scene, then takes the player's commands from standard input, one a line, and
/// prints the screen after each.
/// </summary>
public static class Program {

    public static void Main(string[] args) {
        // Each argument is a LevelManager setting written as name=value, applied before the scene
        // starts.
        var scene = Scene.Load(args);
        Print();
        string line;
        while (!Host.QuitCalled && (line = Console.ReadLine()) != null) {
            // At most two parts, so the argument keeps its spaces: "log a b" posts "a b".
            var words = line.Trim().Split(' ', 2);
            switch (words[0]) {
                case "up": Host.Press(KeyCode.UpArrow); break;
                case "down": Host.Press(KeyCode.DownArrow); break;
                case "left": Host.Press(KeyCode.LeftArrow); break;
                case "right": Host.Press(KeyCode.RightArrow); break;
                // Seconds become whole frames: at the default 1/60 s a frame, 0.5 runs 30 frames.
                case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "log": scene.log.PostLog(words.Length > 1 ? words[1] : ""); break;
                default:
                    if (!scene.Click(words[0])) {
                        Console.WriteLine(scene.buttons.ContainsKey(words[0]) ? "no " + words[0] + " button on screen" : "unknown command: " + words[0]);
                        continue;
                    }
                    break;
            }
            Print();
        }
    }

    /// <summary>
    /// The game time, then each object on screen: its text, its image's sprite, or its sprite
    /// with position and sorting order.
    /// </summary>
    private static void Print() {
        Console.WriteLine("== " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        foreach (var obj in Host.Objects) {
            if (!obj.activeInHierarchy)
                continue;
            var text = obj.GetComponent<Text>();
            var image = obj.GetComponent<Image>();
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (text != null)
                Console.WriteLine(obj.name + ": \"" + text.text + "\"");
            if (image != null)
                Console.WriteLine(obj.name + ": image " + image.sprite?.name);
            // A renderer switched off, as a blinking Warning does, still prints, marked as
            // blinking off.
            if (sprite != null)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} at ({2:0.##}, {3:0.##}) order {4}{5}", obj.name, sprite.sprite.name,
                    sprite.transform.position.x, sprite.transform.position.y, sprite.sortingOrder, sprite.enabled ? "" : " (blinking off)"));
        }
    }
}
