using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, on a fresh PlayerPrefs folder, and drives it with the start's
/// commands.
/// </summary>
public static class Game
{
    public static void Fresh()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("WWW_REWRITE", null);
        GameScenes.Register();
        MenuController.currentMap = 0;
        GamePlayController.isOver = false;
        AdsManager.AnswerPaid = false;
        Host.Reset();
    }

    /// <summary>A fresh install through the start-up loading screen to MainMenu.</summary>
    public static void Menu()
    {
        Fresh();
        Host.LoadScene(0);
        Host.Run(3);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    public static string Do(string command)
    {
        string answer = Commands.Run(command);
        Assert.DoesNotContain("error", answer);
        return answer;
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public static GameObject Object(string name) { return GameObject.Find(name); }

    public static string Text(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }
}

public static class Repo
{
    /// <summary>A path inside the checkout, found upward from the test assembly.</summary>
    public static string Path(string relative)
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(System.IO.Path.Combine(dir, "stubs"))) dir = System.IO.Path.GetDirectoryName(dir.TrimEnd('/'));
        return System.IO.Path.Combine(dir, relative);
    }
}
