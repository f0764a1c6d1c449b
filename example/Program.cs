/*
 * Drives the game from standard input. It registers the built scenes, loads scene 0 and steps one
 * frame. Then, for each line that is not blank and does not start with #, it plays one command and
 * steps one more frame. Play dispatches on the first word, Number parses coordinates and
 * durations, and Show prints the active scene, the time scale and the UI objects found in it.
 * Unknown or malformed commands are reported on standard output but still cost a frame, because
 * Host.Step runs after Play whatever Play did.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: loads the menu, then plays the commands typed on standard input,
/// one a line, each followed by one frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame before reading input lets the loaded menu be in place before the first
        // command.
        Host.Step();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries turns "click  3 4" into three words, so doubled spaces don't
            // shift the arguments; blank lines and # comments are skipped without stepping a
            // frame.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Play(words);
            Host.Step();
        }
    }

    private static void Play(string[] words)
    {
        switch (words[0])
        {
            // The argument count is part of each case, so "press" with no name falls to default
            // and prints "unknown command: press".
            case "press" when words.Length == 2:
                if (!Host.Press(words[1]))
                {
                    Console.WriteLine(words[1] + ": not pressable");
                }
                break;
            case "click" when words.Length == 3:
                if (!Host.Click(new Vector2(Number(words[1]), Number(words[2]))))
                {
                    Console.WriteLine("nothing at " + words[1] + " " + words[2]);
                }
                break;
            // Escape is the only key this command accepts; "key space" is reported as unknown.
            case "key" when words.Length == 2 && words[1] == "escape":
                Host.PressKey(KeyCode.Escape);
                break;
            case "wait" when words.Length == 2:
                Host.Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                break;
        }
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same under any locale; a word that is not a
        // number throws, and nothing in Main catches it, so the run ends.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints what the screen would show.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine(button.name + (button.interactable ? " (on)" : " (off)"));
        }
        // Buttons carry an Image too, so images without a sprite are skipped to keep plain button
        // backgrounds out of the listing.
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (image.sprite != null)
            {
                Console.WriteLine(image.name + ": " + image.sprite.name);
            }
        }
    }
}
