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
        Assert.EndsWith("%", Game.Text("progressText"));
        Host.Run(1.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("1000", Game.Text("cashTxt"));
        Assert.Equal("100", Game.Text("goldTxt"));
        Assert.Equal("1", Game.Text("lvlTxt"));
        Assert.Equal("0", Game.Text("scoreTxt"));
        Assert.Equal("0", Game.Text("GemsTxt"));
        Assert.Equal(100, Game.Find<MenuController>().xpNeeded);
        Assert.Equal("NotDone", PlayerPrefs.GetString("Game_Daily_Mission"));
        Assert.Equal(1f, GameObject.Find("MainMenu").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("NotSet", PlayerPrefs.GetString("Level_Completed"));
        Assert.Empty(Host.Errors);
    }
}
