/*
 * Drives the main-menu scene and checks its results. Tests start from Game.Menu or Game.Fresh,
 * seed PlayerPrefs where needed and send click and key commands through Game.Do. They advance
 * simulated time with Host.Run or Host.Step and then check menu alpha, object activity, on-screen
 * text and saved PlayerPrefs. PlayerPrefs is the shared state that survives Host.LoadScene
 * reloads, so the later-launch cases depend on what earlier steps saved. Host also records opened
 * URLs, quit requests and logged errors, which the tests assert on.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the named menu's CanvasGroup alpha, with 1 taken as shown and 0 as hidden.
    /// GameObject.Find only finds active objects, so a hidden menu must stay active and be hidden
    /// by alpha for this lookup to work.
    /// </summary>
    static float Alpha(string menu) { return GameObject.Find(menu).GetComponent<CanvasGroup>().alpha; }

    [Fact]
    public void ButtonRoutesOpenTheirMenus()
    {
        Game.Menu();
        // Game.Do commands name a component type and method, optionally followed by one argument
        // passed to it, here the route name.
        Game.Do("click ButtonClickActions.actionOfButton CharacterSelection");
        // Alpha is only checked after a 0.2 s run, which gives the menu switch time to complete.
        Host.Run(0.2f);
        Assert.Equal("CHARACTER SELECTION", Game.Text("UserName"));
        Assert.Equal(1f, Alpha("CharacterSelection"));
        Assert.Equal(0f, Alpha("MainMenu"));
        Assert.True(Game.Object("AllPlayers").activeSelf);

        Game.Do("click ButtonClickActions.actionOfButton game_tasks");
        Host.Run(0.2f);
        Assert.Equal(1f, Alpha("Tasks"));
        // Tasks and achievements swap content: each click creates one panel and removes the other,
        // so exactly one of DailyTasks and GameAch exists.
        Assert.NotNull(Game.Object("DailyTasks"));
        Assert.Null(Game.Object("GameAch"));
        Game.Do("click ButtonClickActions.actionOfButton achievements");
        Assert.NotNull(Game.Object("GameAch"));
        Assert.Null(Game.Object("DailyTasks"));

        Game.Do("click ButtonClickActions.actionOfButton PopUpBeforeVideo");
        Assert.Equal("RewardedVideo", Game.Object("WatchVideo").GetComponent<PopUp>().action);
        Game.Do("click ButtonClickActions.actionOfButton rateus");
        // Single also proves the rate-us click opens exactly one URL.
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Host.OpenedURLs.Single());
        Game.Do("click ButtonClickActions.UnlockEverything");
        Assert.True(Game.Object("UnlockAllPopUp").activeSelf);
        Game.Do("click ButtonClickActions.actionOfButton leaderboard");
        Assert.Equal("Favela_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void BackGoesToEachMenusParent()
    {
        Game.Menu();
        // Pairs of child and expected parent. Back from MissionSelection lands on MapSelection,
        // from CharacterSelection on MissionSelection and from SkinPage on CharacterSelection; the
        // others return to MainMenu.
        var parents = new[] { ("MissionSelection", "MapSelection"), ("Tasks", "MainMenu"), ("CharacterSelection", "MissionSelection"), ("SkinPage", "CharacterSelection"), ("MoreGames", "MainMenu"), ("Settings", "MainMenu"), ("MapSelection", "MainMenu") };
        MenuController menu = Game.Find<MenuController>();
        foreach (var (child, parent) in parents)
        {
            // OpenMenu reaches each child directly, and the runs on both sides of Back let each
            // switch finish before alpha is read.
            menu.OpenMenu(child);
            Host.Run(0.2f);
            Game.Do("click ButtonClickActions.actionOfButton back");
            Host.Run(0.2f);
            Assert.Equal(1f, Alpha(parent));
            Assert.Equal(0f, Alpha(child));
        }
        // The last pair left MainMenu open, and Back from there raises the exit popup with the
        // quit action instead of switching menus.
        Game.Do("click MenuController.Back");
        Assert.Equal("quit", Game.Object("Exit").GetComponent<PopUp>().action);
    }

    [Fact]
    public void EscapeOpensOneExitPopupWhoseYesQuits()
    {
        Game.Menu();
        Game.Do("key Escape");
        // Two Escape presses must still leave a single PopUp, so a repeated press does not stack
        // exit dialogs.
        Game.Do("key Escape");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopUp>());
        Assert.Equal("Do you want to exit?", Game.Text("msg"));
        Game.Do("click PopUp.PopUpAction");
        Assert.True(Host.QuitRequested);
        // Confirming the exit also saves a NowDate key.
        Assert.True(PlayerPrefs.HasKey("NowDate"));
    }

    [Fact]
    public void SoundAndMusicSettingsAreSavedAndShown()
    {
        Game.Menu();
        ButtonClickActions actions = Game.Find<ButtonClickActions>();
        // The bool argument is saved as the string False or True, not as an int.
        Game.Do("click ButtonClickActions.setSound false");
        Game.Do("click ButtonClickActions.setMusic false");
        Assert.Equal("False", PlayerPrefs.GetString("Sounds"));
        Assert.Equal("False", PlayerPrefs.GetString("Musics"));
        // Index 0 of SoundOn and MusicOn is the object shown when the setting is off and index 1
        // the one shown when it is on.
        Assert.True(actions.SoundOn[0].activeSelf && !actions.SoundOn[1].activeSelf);
        Assert.True(actions.MusicOn[0].activeSelf && !actions.MusicOn[1].activeSelf);
        Assert.False(actions.MusicSource.isPlaying);
        // With sound off, click plays no one-shot, so lastOneShot stays null.
        actions.click();
        Assert.Null(actions.GetComponent<AudioSource>().lastOneShot);

        Game.Do("click ButtonClickActions.setMusic true");
        Game.Do("click ButtonClickActions.setSound true");
        Assert.True(actions.MusicSource.isPlaying && actions.MusicOn[1].activeSelf);
        actions.click();
        Assert.Same(actions.ClickSound, actions.GetComponent<AudioSource>().lastOneShot);
    }

    [Fact]
    public void MapArrowsShowTheMapAndSetItsSeason()
    {
        Game.Menu();
        Game.Do("click ButtonClickActions.actionOfButton MapSelection");
        // The first NextMap from the start map shows Favela and saves it as GPSeason, the season
        // key the mission scene is loaded with.
        Game.Do("click ButtonClickActions.actionOfButton NextMap");
        Assert.StartsWith("Favela", Game.Text("mapDetailsText"));
        Assert.Equal("Favela", PlayerPrefs.GetString("GPSeason"));
        Game.Do("click ButtonClickActions.actionOfButton NextMap");
        // currentMap stays 1 after a second NextMap, and PreviousMap from there shows Glasgow.
        // Glasgow is therefore index 0, and the arrow does not go past Favela.
        Assert.Equal(1, MenuController.currentMap);
        Game.Do("click ButtonClickActions.actionOfButton PreviousMap");
        Assert.StartsWith("Glasgow", Game.Text("mapDetailsText"));
        Assert.Equal("Glasgow", PlayerPrefs.GetString("GPSeason"));
    }

    [Fact]
    public void DailyBonusPaysTodayAndMovesToTheNextDay()
    {
        // The culture is saved and restored in finally, because the test switches it to en-US and
        // then th-TH and would otherwise leave it changed for later tests.
        CultureInfo locale = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Game.Menu();
            DailyBonusUiController bonus = Game.Find<DailyBonusUiController>();
            Assert.True(bonus.RewardImages[0].interactable);
            Assert.False(bonus.RewardImages[1].interactable);
            // Day 1 pays 200 on top of the starting 1000 cash, giving 1200 after the one-second
            // run, and moves CurrentGiftCollected from 0 to 1.
            Game.Do("click DailyBonusUiController.RewardCollected_Day1");
            Host.Run(1);
            Assert.Equal(1200, PlayerPrefs.GetInt("total_cash"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentGiftCollected"));
            Assert.True(bonus.RewardImages[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.False(bonus.RewardImages[0].interactable);

            // The phone's language (and calendar) changes before the next launch.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            // A reload under th-TH, whose calendar is the Thai Buddhist one, must not show the
            // bonus again on the same day and must log no errors. The saved login time therefore
            // has to be read back correctly under a different culture.
            Host.LoadScene(1);
            Host.Step();
            Assert.Null(Game.Find<DailyBonusUiController>());
            Assert.Empty(Host.Errors);
        }
        finally
        {
            CultureInfo.CurrentCulture = locale;
        }
        // Backdating LoginDayTime by 25 hours makes the next launch count as a new day, so day 2's
        // reward becomes interactable.
        PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString(CultureInfo.InvariantCulture));
        Host.LoadScene(1);
        Host.Step();
        Assert.True(Game.Find<DailyBonusUiController>().RewardImages[1].interactable);
    }

    [Fact]
    public void SeventhDayWrapsBackToTheFirst()
    {
        Game.Fresh();
        // A count of 6 makes index 6, day 7, the open reward. Collecting it resets the count to 0
        // rather than raising it to 7.
        PlayerPrefs.SetInt("CurrentGiftCollected", 6);
        Host.LoadScene(1);
        Host.Step();
        Assert.True(Game.Find<DailyBonusUiController>().RewardImages[6].interactable);
        Game.Do("click DailyBonusUiController.RewardCollected_Day7");
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected"));
    }

    [Fact]
    public void HeaderCountsUpAndSaves()
    {
        Game.Menu();
        // Cash is still 1000 straight after the clicks and 1050 after 0.5 s, so the cash grant
        // counts up over time. Gold goes from its starting 100 to 200.
        Game.Do("click ButtonClickActions.actionOfButton cash");
        Game.Do("click ButtonClickActions.actionOfButton gold");
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
        Host.Run(0.5f);
        Assert.Equal(1050, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(200, PlayerPrefs.GetInt("total_gold"));
        Assert.Equal("1050", Game.Text("cashTxt"));
        Assert.Equal("200", Game.Text("goldTxt"));

        // At level 1 the xp button gives 10 of the 100 needed, shown as 10/100.
        Game.Do("click ButtonClickActions.actionOfButton xp");
        Assert.Equal("10/100", Game.Text("xpText"));
        Game.Do("click ButtonClickActions.actionOfButton energy");
        Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
        Assert.Equal(1f, Game.Object("energyBar").GetComponent<Image>().fillAmount, 3);
        // UpdateEnergy -13 from 10 stops at 0 instead of going negative. +7 then gives 7, which
        // shows after the reload as a 0.7 bar, so the bar is energy divided by 10.
        Game.Do("click MenuController.UpdateEnergy -13");
        Assert.Equal(0, PlayerPrefs.GetInt("curr_energy"));
        Game.Do("click MenuController.UpdateEnergy 7");
        Host.LoadScene(1);
        Host.Step();
        Assert.Equal("10/100", Game.Text("xpText"));
        Assert.Equal(0.1f, Game.Object("xpBar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0.7f, Game.Object("energyBar").GetComponent<Image>().fillAmount, 3);
        Game.Do("click MenuController.UpdateScore 40");
        Assert.Equal("40", Game.Text("scoreTxt"));
        // UpdateLevel 1 from level 1 shows 2 and a level-up callback text.
        Game.Do("click MenuController.UpdateLevel 1");
        Assert.Equal("Level 1 Up", Game.Text("callback"));
        Assert.Equal("2", Game.Text("lvlTxt"));
        Game.Do("click MenuController.freeCashButton");
        Assert.NotNull(Game.Object("FreeCash"));
    }

    [Fact]
    public void XpPastTheTargetCarriesIntoTheNextLevel()
    {
        Game.Menu();
        // 350 xp at level 1 spends 100 to reach level 2 and 200 to reach level 3, leaving 50
        // toward a 300 target. Each level's target is 100 times the level.
        Game.Do("click MenuController.UpdateXP 350");
        Assert.Equal(50, PlayerPrefs.GetInt("curr_xp"));
        Assert.Equal(3, PlayerPrefs.GetInt("curr_lvl"));
        Assert.Equal("50/300", Game.Text("xpText"));
    }

    [Fact]
    public void PurchasesRefuseShortFunds()
    {
        Game.Menu();
        MenuController menu = Game.Find<MenuController>();
        // The starting balances are 1000 cash and 100 gold. Asking for more returns false and
        // changes nothing, while an exact-balance purchase succeeds, so equal funds are enough.
        Assert.False(menu.buyFromCash(1001));
        Assert.False(menu.buyFromGold(101));
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
        Assert.True(menu.buyFromCash(1000));
        Assert.True(menu.buyFromGold(40));
        Assert.Equal("0", Game.Text("cashTxt"));
        Assert.Equal("60", Game.Text("goldTxt"));
    }

    /// <summary>
    /// Instantiates the menu's popup prefab under the menu without keeping its world position and
    /// sets the action string that PopUpAction dispatches on.
    /// </summary>
    static PopUp Popup(string action)
    {
        MenuController menu = Game.Find<MenuController>();
        PopUp pop = UnityEngine.Object.Instantiate(menu.popup).GetComponent<PopUp>();
        pop.transform.SetParent(menu.transform, false);
        pop.setPopUp("Title", "Message", "OK", action);
        return pop;
    }

    [Fact]
    public void PopUpActionsDoWhatTheyName()
    {
        Game.Menu();
        // Each of these actions closes its popup. Host.Step lets the destroy take effect, after
        // which the destroyed object compares as false.
        foreach (string action in new[] { "review", "hint", "ok", "RewardedVideo", "energyLowForPlay", "RemoveAds" })
        {
            PopUp pop = Popup(action);
            pop.PopUpAction();
            Host.Step();
            Assert.False(pop, action);
        }
        Assert.Equal("Done", PlayerPrefs.GetString("Review"));
        Assert.Equal("Done", PlayerPrefs.GetString("Hint"));
        // Of these six actions, exactly one opens a URL.
        Assert.Single(Host.OpenedURLs);

        // energyPurchase keeps the same popup open and rewrites its title and action to ok instead
        // of closing it.
        PopUp energy = Popup("energyPurchase");
        energy.PopUpAction();
        Assert.Equal("Energy FULL", energy.title.text);
        Assert.Equal("ok", energy.action);
        Popup("PolicyYes").PopUpAction();
        Assert.Equal(1f, PlayerPrefs.GetFloat("PolicyAgreed"));

        // nogold shows the gold packs and hides pack 1, and nocash shows the cash packs and hides
        // pack 0. Both lead to the GameStore menu.
        Popup("nogold").PopUpAction();
        Assert.True(Game.Object("GoldPacks").activeSelf && !Game.Find<InappStore>().Packs[1].activeSelf);
        Popup("nocash").PopUpAction();
        Assert.True(Game.Object("CashPacks").activeSelf && !Game.Find<InappStore>().Packs[0].activeSelf);
        Host.Run(0.2f);
        Assert.Equal(1f, Alpha("GameStore"));

        // addreward and addcash400 together take cash from 1000 to 1500.
        Popup("addreward").PopUpAction();
        Host.Run(0.5f);
        Popup("addcash400").PopUpAction();
        Host.Run(1);
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("NotDone", PlayerPrefs.GetString("Login"));
        // AnswerPaid is static, so it is reset after the paid video adds 100 cash, bringing it to
        // 1600, to keep it from affecting later tests.
        AdsManager.AnswerPaid = true;
        Popup("RewardedVideo").PopUpAction();
        Host.Run(0.5f);
        Assert.Equal(1600, PlayerPrefs.GetInt("total_cash"));
        AdsManager.AnswerPaid = false;

        // A gun name used as the action selects that gun and opens the GunStore menu.
        Popup("Shotgun").PopUpAction();
        Assert.Equal("Shotgun", Game.Find<GunStoreUICnotroller>().CurrentGunName);
        Host.Run(0.2f);
        Assert.Equal(1f, Alpha("GunStore"));
    }

    [Fact]
    public void SeasonPurchaseNeedsTwoHundredGold()
    {
        Game.Menu();
        // With the starting 100 gold, a 200-gold season is refused. A new popup with the nogold
        // action appears and no snow key is saved.
        Popup("purchaseSeasonSnow").PopUpAction();
        Host.Step();
        PopUp offer = Game.Find<PopUp>();
        Assert.Equal("nogold", offer.action);
        Assert.False(PlayerPrefs.HasKey("snow"));

        // With 300 gold the autumn purchase saves unlocked and leaves 300 − 200 = 100.
        PlayerPrefs.SetInt("total_gold", 300);
        offer.closePopUp();
        Popup("purchaseSeasonAutumn").PopUpAction();
        Host.Run(0.5f);
        Assert.Equal("unlocked", PlayerPrefs.GetString("autumn"));
        Assert.Equal(100, PlayerPrefs.GetInt("total_gold"));
    }

    [Fact]
    public void MoreGamesListsTheServersGames()
    {
        Game.Fresh();
        // WWW_REWRITE maps the server prefix onto local stub files, so the list loads without a
        // network. The stubs yield three games with 300-pixel images.
        Environment.SetEnvironmentVariable("WWW_REWRITE", "https://moregames.example/=file://" + Repo.Path("stubs/moregames/"));
        Host.LoadScene(1);
        Host.Run(0.1f);
        LoadAssets more = Game.Find<LoadAssets>();
        Assert.Equal(3, more.Panel.childCount);
        Assert.All(more.IconImages, icon => Assert.Equal(300, icon.sprite.texture.width));
        Assert.Equal(300, more.Feature.sprite.texture.height);
        // The second game button and then the feature click open their store pages, recorded in
        // that order.
        more.Panel.GetChild(1).GetComponent<Button>().onClick.Invoke();
        more.OnFeatureClick();
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.puzzle", "https://play.google.com/store/apps/details?id=com.example.featured" }, Host.OpenedURLs);
    }

    [Fact]
    public void UnreachableMoreGamesListMakesNoButtons()
    {
        // Without the rewrite the list is unreachable, so no game buttons or URLs are created.
        Game.Fresh();
        Host.LoadScene(1);
        Host.Run(0.1f);
        LoadAssets more = Game.Find<LoadAssets>();
        Assert.Equal(0, more.Panel.childCount);
        Assert.Empty(more.OpenURL);
    }

    [Fact]
    public void LoadingScreensShowProgressAndSwitch()
    {
        Game.Menu();
        GameObject loading = UnityEngine.Object.Instantiate(Game.Find<UIManager>().LoadingObj);
        // Progress reads 100% after about a second, and the scene switches after a further 1.1 s.
        loading.GetComponent<Loading>().levelName("Favela_Scene");
        Host.Run(1.05f);
        Assert.Equal("100%", loading.GetComponent<Loading>().progressText.text);
        Host.Run(1.1f);
        Assert.Equal("Favela_Scene", Application.loadedLevelName);

        Game.Menu();
        LoadingBar bar = Game.Find<LoadingBar>();
        MenuController before = Game.Find<MenuController>();
        // ContinueBtnPressed swaps the continue button for a progress bar that is partly filled at
        // 0.15 s. It then reloads MainMenu, which destroys the earlier MenuController.
        Game.Do("click LoadingBar.ContinueBtnPressed");
        Assert.True(bar.ProgressBarPanel.activeSelf && !bar.ContinueBtn.activeSelf);
        Host.Run(0.15f);
        Assert.InRange(bar.loadingSlider.fillAmount, 0.3f, 0.9f);
        Host.Run(0.2f);
        Assert.False(before);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SmallMenuPartsAct()
    {
        Game.Menu();
        // Pointer enter and exit turn the button text black and back to white.
        Game.Do("click MenuButtonSwitcher.PointerEnter");
        Assert.Equal(Color.black, Game.Object("theText").GetComponent<Text>().color);
        Game.Do("click MenuButtonSwitcher.PointerExit");
        Assert.Equal(Color.white, Game.Object("theText").GetComponent<Text>().color);

        SkinnedMeshRenderer deer = Game.Object("DeerModel").GetComponent<SkinnedMeshRenderer>();
        Game.Do("click MainMenuDeerShowHide.HideDeer");
        Assert.False(deer.enabled);
        // ShowDeer re-enables the renderer only after a delay of between 0.2 and 0.4 s.
        Game.Do("click MainMenuDeerShowHide.ShowDeer");
        Host.Run(0.2f);
        Assert.False(deer.enabled);
        Host.Run(0.2f);
        Assert.True(deer.enabled);

        // The message types out gradually: it is partial after 0.3 s and complete after a further
        // 1.5 s.
        Game.Do("click MessageBoxZalrotro.InteractEvent");
        Host.Run(0.3f);
        string typed = Game.Text("messageBoxText");
        Assert.True(typed.Length > 0 && typed.Length < "Welcome back, soldier!".Length);
        Host.Run(1.5f);
        Assert.Equal("Welcome back, soldier!", Game.Text("messageBoxText"));

        // Level 1 needs 100 xp, which matches the 10/100 header text.
        Assert.Equal(100, Game.Find<PlayerLevels>().xpNeeded);
        Assert.Equal(1, Game.Find<PlayerLevels>().levelNo);
    }

    [Fact]
    public void TutorialGuideShowsAfterTheFirstCompletionUntilDismissed()
    {
        Game.Fresh();
        // Level_Completed makes the menu open on CharacterSelection with the tutorial guide.
        // Dismissing the guide keeps it away on later launches too.
        PlayerPrefs.SetString("Level_Completed", "true");
        Host.LoadScene(1);
        Host.Run(0.2f);
        Assert.Equal(1f, Alpha("CharacterSelection"));
        Assert.True(Game.Object("TutorialGuidePopUp").activeSelf);
        Game.Do("click MenuController.DisableTutorialPopUp");
        Assert.Null(Game.Object("TutorialGuidePopUp"));
        Host.LoadScene(1);
        Host.Step();
        Assert.Null(Game.Object("TutorialGuidePopUp"));

        // Once Level2_Completed is set as well, the menu opens on MissionSelection instead.
        PlayerPrefs.SetString("Level2_Completed", "true");
        Host.LoadScene(1);
        Host.Run(0.2f);
        Assert.Equal(1f, Alpha("MissionSelection"));
    }
}
