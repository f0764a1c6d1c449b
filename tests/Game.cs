using System;
using System.IO;
using System.Reflection;
using BraraRel.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start program does, and plays it as a player would.
/// </summary>
public static class Game
{
    public static StringWriter Output;

    /// <summary>
    /// A new player with levelsFinished levels done, at the menu.
    /// </summary>
    public static void Start(int levelsFinished = 0)
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        // Statics of the program that a new run starts without.
        typeof(GameData).GetField("TotalStarsSavedValue", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        Locale.currentLanguageHasBeenSet = false;
        GameController.SelectedLevel = 1;
        GameData.SetData(DataKey.LevelFinished, levelsFinished);

        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Step();
    }

    public static void Press(string name)
    {
        Assert.True(Host.Press(name), name);
        Host.Step();
    }

    public static void Key()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Step();
    }

    public static void Click(int column, int row)
    {
        Assert.True(Host.Click(new Vector2(column - 5.375f, 3.25f - row)));
        Host.Step();
    }

    /// <summary>
    /// Chooses a Simple tower, places it and buys it.
    /// </summary>
    public static void Build(int column, int row)
    {
        Press("TowerButton1");
        Click(column, row);
        Press("BuyButton");
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static string Text(string parent, string child)
    {
        return GameObject.Find(parent).transform.Find(child).GetComponent<Text>().text;
    }

    public static int Gold()
    {
        return int.Parse(Text("GoldText"));
    }

    public static bool Interactable(string name)
    {
        return GameObject.Find(name).GetComponent<Button>().interactable;
    }
}
