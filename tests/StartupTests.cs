/*
 * These tests drive the game through its scene host and text commands and check what the player
 * sees on first launch and after bad input. The first test starts with `Game.Fresh()` before
 * loading scene 0. It then advances simulated time in two steps, first to catch the loading screen
 * and then to reach the main menu with its default header values and stored preferences. The
 * second test sends malformed commands and checks that each returns an error string, and that a
 * later valid command still changes the stored cash and the menu label.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void FreshInstallShowsTheDefaultHeader()
    {
        Game.Fresh();
        Host.LoadScene(0);
        Host.Run(1.5f);
        // After 1.5 seconds the scene is still loading, so the progress label shows a value ending
        // in a percent sign.
        Assert.EndsWith("%", Game.Text("progressText"));
        Host.Run(1.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // A fresh install starts with 1000 cash, 100 gold, level 1 and an XP bar of 0 out of 100.
        Assert.Equal("1000", Game.Text("cashTxt"));
        Assert.Equal("100", Game.Text("goldTxt"));
        Assert.Equal("1", Game.Text("lvlTxt"));
        Assert.Equal("0", Game.Text("scoreTxt"));
        Assert.Equal("0", Game.Text("GemsTxt"));
        Assert.Equal("0/100", Game.Text("xpText"));
        Assert.Equal(0f, GameObject.Find("xpBar").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal(100, Game.Find<MenuController>().xpNeeded);
        Assert.Equal("NotDone", PlayerPrefs.GetString("Game_Daily_Mission"));
        Assert.Equal(1f, GameObject.Find("MainMenu").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("NotSet", PlayerPrefs.GetString("Level_Completed"));
        // Besides the values above, startup must log no errors to the host.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MistakesAreReportedAndTheGameGoesOn()
    {
        Game.Menu();
        // Unknown verbs, methods, component types and unparseable arguments each come back as text
        // starting with an error message instead of stopping the run.
        Assert.StartsWith("unknown command 'jump'", Commands.Run("jump"));
        Assert.Equal("error: UIManager has no public method Fly()", Commands.Run("click UIManager.Fly"));
        Assert.Equal("error: no component type 'Nobody'", Commands.Run("click Nobody.Move"));
        Assert.StartsWith("error:", Commands.Run("enter Nobody Player"));
        // "lots" cannot be read as a number, so the call is refused before `UpdateCash` runs.
        Assert.StartsWith("error:", Commands.Run("click MenuController.UpdateCash lots"));
        Commands.Run("click MenuController.UpdateCash 50");
        // Time is advanced before checking, so the 1000 + 50 = 1050 balance is read after the
        // frame loop has run.
        Host.Run(0.2f);
        Assert.Equal(1050, PlayerPrefs.GetInt("total_cash"));
        Assert.Contains("cashTxt  text=\"1050\"", Commands.Run("show MenuController"));
        Assert.Contains("total_cash = 1050", Commands.Run("prefs"));
        Assert.Equal("MainMenu", Commands.Run("scene"));
    }
}
