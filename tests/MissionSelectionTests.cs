/*
 * Covers the mission-selection screen (UIManager), the results screen (GameUp and GameOver) and
 * the play-modes panel. The screen is reached either by menu clicks in Selection or by seeding
 * progress keys named season + series + _Level or _LevelComp and reloading. PlayGame hands the
 * chosen mission to the level scene through PlayerPrefs keys such as CashReward, GPTime and
 * XpReward. Results writes the keys the results screen reads, and Collect or Continue then moves
 * those rewards into the saved totals.
 */
using System;
using UnityEngine;
using Xunit;

public class MissionSelectionTests
{
    /// <summary>
    /// Opens the mission screen through MapSelection and MissionSelection, then runs a second so
    /// the screen finishes drawing.
    /// </summary>
    static UIManager Selection()
    {
        Game.Do("click ButtonClickActions.actionOfButton MapSelection");
        Game.Do("click ButtonClickActions.actionOfButton MissionSelection");
        Host.Run(1);
        return Game.Find<UIManager>();
    }

    [Fact]
    public void MissionScreenShowsTheLevelAndPlaysIt()
    {
        Game.Menu();
        UIManager ui = Selection();
        // Level 1 of 25 in Glasgow Primary rewards 125 cash, 12 gold and 20 xp.
        Assert.Equal("1/25", ui.LEVEL.text);
        Assert.Equal("Eliminate 3 targets before time runs out", ui.OBJECTIVE.text);
        Assert.Equal("125", ui.CASH.text);
        Assert.Equal("12", ui.GOLD.text);
        Assert.Equal("20", ui.XP.text);
        Assert.Equal("Glasgow", ui.SEASON.text);
        Assert.Equal("Primary", ui.SERIES.text);

        // Draw switches series. Daily has 5 levels and pays 375, three times Primary's 125, and
        // Support pays 187, which equals 125 × 1.5 without the half.
        Game.Do("click UIManager.Draw Daily");
        Assert.Equal("1/5", ui.LEVEL.text);
        Assert.Equal("375", ui.CASH.text);
        // An open level's status is a single space, not empty text.
        Assert.Equal(" ", ui.LEVEL_STATUS.text);
        Game.Do("click UIManager.Draw Support");
        Assert.Equal("187", ui.CASH.text);

        // PlayGame loads Glasgow_Scene and passes on the Support cash, 4 soldiers, a Soldiers
        // target, 120 s and 20 xp.
        Game.Do("click UIManager.PlayGame");
        Assert.Equal("Glasgow_Scene", Application.loadedLevelName);
        Assert.Equal(187, PlayerPrefs.GetInt("CashReward"));
        Assert.Equal(4, PlayerPrefs.GetInt("GPSoldiers"));
        Assert.Equal("Soldiers", PlayerPrefs.GetString("GPTarget"));
        Assert.Equal(120f, PlayerPrefs.GetFloat("GPTime"));
        Assert.Equal(20, PlayerPrefs.GetInt("XpReward"));
    }

    [Fact]
    public void LevelArrowsCycleThroughOpenLevelsOnly()
    {
        Game.Fresh();
        // LevelComp 4 leaves levels 1–3 open, so the screen starts on 3. nextLevel wraps 3 to 1
        // and saves the shown level, and prevLevel twice from 2 goes to 1 and then wraps to 3.
        PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 4);
        Host.LoadScene(1);
        Host.Step();
        UIManager ui = Game.Find<UIManager>();
        Assert.Equal("3/25", ui.LEVEL.text);
        Game.Do("click UIManager.nextLevel");
        Assert.Equal("1/25", ui.LEVEL.text);
        Assert.Equal(1, PlayerPrefs.GetInt("GlasgowPrimary_Level"));
        Game.Do("click UIManager.nextLevel");
        Assert.Equal("2/25", ui.LEVEL.text);
        Game.Do("click UIManager.prevLevel");
        Game.Do("click UIManager.prevLevel");
        Assert.Equal("3/25", ui.LEVEL.text);
    }

    [Fact]
    public void TheLastLevelsTheProgressCapsOpenShowAndPlay()
    {
        Game.Fresh();
        // LevelComp 26 is past the 25-level cap, yet both series show and play 25/25 rather than a
        // level 26.
        PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 26);
        PlayerPrefs.SetInt("GlasgowSupport_LevelComp", 26);
        Host.LoadScene(1);
        Host.Run(1);
        UIManager ui = Game.Find<UIManager>();
        Assert.Equal("25/25", ui.LEVEL.text);
        Assert.Equal("Eliminate 3 targets before time runs out", ui.OBJECTIVE.text);
        Game.Do("click UIManager.Draw Support");
        Assert.Equal("25/25", ui.LEVEL.text);
        Assert.Equal(" ", ui.LEVEL_STATUS.text);
        Game.Do("click UIManager.PlayGame");
        // Support level 25 pays 787 cash and 140 xp.
        Assert.Equal(787, PlayerPrefs.GetInt("CashReward"));
        Assert.Equal(140, PlayerPrefs.GetInt("XpReward"));
        Host.Step();
        // The level manager counts from 0, so level 25 is currentLevel 24 and TotalLevel[24] is
        // the one activated. Host.Errors must stay empty.
        Assert.Equal(24, Game.Find<ah_LevelManager>().currentLevel);
        Game.Do("click ah_LevelManager.ContinueBtn");
        Assert.True(Game.Find<ah_LevelManager>().TotalLevel[24].Level.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LockedLevelShowsThePopupInsteadOfPlaying()
    {
        Game.Menu();
        UIManager ui = Selection();
        // Level 2 is locked in the default menu state. PlayGame then shows the lock message and
        // stays on MainMenu.
        ui.DrawUI("Glasgow", "Primary", 2);
        Assert.Equal("Locked", ui.LEVEL_STATUS.text);
        Game.Do("click UIManager.PlayGame");
        Assert.Equal("This mission is locked, complete your previous mission!", Game.Find<PopUp>().msg.text);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void FavelaMapPlaysTheFavelaScene()
    {
        Game.Menu();
        // NextMap sets the season to Favela before the screen opens. PlayGame then loads
        // Favela_Scene and saves level 1 under FavelaPrimary_Level.
        Game.Do("click ButtonClickActions.actionOfButton NextMap");
        Selection();
        Assert.Equal("Favela", Game.Find<UIManager>().SEASON.text);
        Game.Do("click UIManager.PlayGame");
        Assert.Equal("Favela_Scene", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("FavelaPrimary_Level"));
    }

    [Fact]
    public void DailyCountdownDeductsTimeAwayAndReopensAtZero()
    {
        Game.Fresh();
        PlayerPrefs.SetString("Game_Daily_Mission", "Done");
        // The time is stored as a DateTime binary value one hour old, with a full day left.
        // Loading deducts the hour to leave about 86400 − 3600 = 82800 s, which shows as
        // 22h:59m:5x after the run.
        PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
        PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400f);
        Host.LoadScene(1);
        Host.Run(0.5f);
        UIManager ui = Game.Find<UIManager>();
        Assert.True(ui.canPlayDailyMission);
        Assert.InRange(ui.dailyMissionRemainingTime, 82790f, 82800f);
        Assert.StartsWith("22h:59m:5", ui.DAILY_TIME.text);

        // Pausing saves the live remaining time, so the next launch deducts time away from that
        // value.
        Host.ApplicationPause(true);
        Assert.Equal(ui.dailyMissionRemainingTime, PlayerPrefs.GetFloat("DailyMissionRemainingTime"));
        // Forcing 0.5 s left and running a second reaches zero. The daily mission resets to
        // NotDone, the timer shows zeros and the saved time returns to a full day.
        ui.dailyMissionRemainingTime = 0.5f;
        Host.Run(1);
        Assert.Equal("NotDone", GameConstants.getDailyMission());
        Assert.False(ui.canPlayDailyMission);
        Assert.Equal("00h:00m:00s", ui.DAILY_TIME.text);
        Assert.Equal(86400f, PlayerPrefs.GetFloat("DailyMissionRemainingTime"));
    }

    /// <summary>
    /// Seeds the results keys of a finished mission and loads a scene to show them. A fresh call
    /// wipes prefs, loads scene 0 and runs 3 s. With fresh false, prefs are kept and scene 1 is
    /// reloaded, so repeated calls build up state.
    /// </summary>
    static GameUp Results(string status, bool fresh = true)
    {
        if (fresh) Game.Fresh();
        PlayerPrefs.SetString("GameStatus", status);
        PlayerPrefs.SetInt("PlayerGameScore", 140);
        PlayerPrefs.SetInt("LevelBonus", 70);
        PlayerPrefs.SetInt("CashReward", 125);
        PlayerPrefs.SetInt("GoldReward", 12);
        PlayerPrefs.SetInt("XpReward", 20);
        Host.LoadScene(fresh ? 0 : 1);
        Host.Run(fresh ? 3 : 0.1f);
        return GameObject.Find("GameUp Menu").GetComponent<GameUp>();
    }

    [Fact]
    public void ResultsCountUpAndCollectPaysEverything()
    {
        GameUp up = Results("GameUp");
        // Eight seconds let the score, bonus and reward texts count up to their final values
        // before the buttons appear.
        Host.Run(8);
        Assert.Equal("140", up.ScoreTxt.text);
        Assert.Equal("70", up.BonusRewardCash.text);
        Assert.Equal("125", up.LevelRewardCash.text);
        Assert.True(up.ContinueBtn.activeSelf && up.DoubleRewardBtn.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAdsPopUp"));

        // Collect adds the 70 bonus and 125 reward to 1000 cash (1195), 12 gold to 100 (112), 20
        // xp and the 140 score. It then deletes the results keys.
        Game.Do("click GameUp.collectReward");
        Host.Run(1);
        Assert.False(up);
        Assert.Equal(1195, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(112, PlayerPrefs.GetInt("total_gold"));
        Assert.Equal(20, PlayerPrefs.GetInt("curr_xp"));
        Assert.Equal(140, PlayerPrefs.GetInt("player_score"));
        Assert.False(PlayerPrefs.HasKey("GameStatus") || PlayerPrefs.HasKey("CashReward") || PlayerPrefs.HasKey("XpReward"));
    }

    [Fact]
    public void ContinuePaysOnlyBonusAndScore()
    {
        Results("GameOver");
        Host.Run(6);
        GameUp over = GameObject.Find("GameUp Menu").GetComponent<GameUp>();
        Assert.NotNull(over.GetComponent<GameOver>());
        Assert.Equal("140", over.ScoreTxt.text);
        Assert.True(over.ContinueBtn.activeSelf);
        // Continue pays only the 70 bonus (1070 cash) and the score, dropping the 125 cash and 12
        // gold rewards.
        Game.Do("click GameUp.Continue");
        Host.Run(1);
        Assert.Equal(1070, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(100, PlayerPrefs.GetInt("total_gold"));
        Assert.Equal(140, PlayerPrefs.GetInt("player_score"));
    }

    [Fact]
    public void DoubleRewardTellsTheVideoResult()
    {
        GameUp up = Results("GameUp");
        Host.Run(8);
        // Without a paid answer the video fails and a message says so. With AnswerPaid the reward
        // and score double to 250 and 280.
        Game.Do("click GameUp.doublerewardBtn");
        Host.Run(1.5f);
        Assert.Equal("failed! reward can't be doubled.", up.messageBox.GetComponent<MessageBoxZalrotro>().messageBoxText.text);
        AdsManager.AnswerPaid = true;
        Game.Do("click GameUp.doublerewardBtn");
        Assert.Equal("250", up.LevelRewardCash.text);
        Assert.Equal("280", up.ScoreTxt.text);
        // An incomplete result only sets a message and leaves the values already doubled.
        up.doubleReward("incomplete");
        Assert.Equal("Interupted! reward can't be doubled", up.messageBox.GetComponent<MessageBoxZalrotro>().message);

        Game.Do("click GameUp.collectReward");
        Host.Run(1);
        // The doubled collect pays 1000 + 140 bonus + 250 = 1390 cash and 100 + 24 = 124 gold, so
        // bonus and gold double as well.
        Assert.Equal(1390, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(124, PlayerPrefs.GetInt("total_gold"));
        Assert.Equal(280, PlayerPrefs.GetInt("player_score"));
    }

    [Fact]
    public void ReviewPopupComesFromTheThirdResultsScreen()
    {
        // Prefs persist across the three screens because fresh is false. Only the third Continue
        // brings the review popup, after which ReviewCount is back to 0 and RemoveAdsPopUp has
        // reached 2.
        Game.Fresh();
        for (int screen = 1; screen <= 3; screen++)
        {
            Results("GameUp", false);
            Host.Run(8);
            Game.Do("click GameUp.Continue");
            Assert.Equal(screen == 3, Game.Find<PopUp>() != null && Game.Find<PopUp>().action == "review");
        }
        Assert.Equal(0, PlayerPrefs.GetInt("ReviewCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("RemoveAdsPopUp"));
    }

    [Fact]
    public void PlayModesDrawTheSeriesAndPlayFavela()
    {
        Game.Menu();
        Game.Do("click ButtonClickActions.actionOfButton play_to_levels");
        PlayModes modes = Game.Find<PlayModes>();
        // Series 0 is the sniper series at level 1 of 5 with a sunny icon. DrawingUI_shotgun fills
        // series 1 as Assault with a cloudy icon.
        Assert.Equal("Sniper Series", modes.GameSeries[0].panel_title_series.text);
        Assert.Equal("1/5", modes.GameSeries[0].panel_currentLevelText.text);
        Assert.Equal("Required Rifle M20", modes.GameSeries[0].panel_currentGunText.text);
        Assert.Equal("sunnyIcon", modes.GameSeries[0].weatherIcon.sprite.name);
        Game.Do("click PlayModes.DrawingUI_shotgun");
        Assert.Equal("Assault Series", modes.GameSeries[1].panel_title_series.text);
        Assert.Equal("cloudyIcon", modes.GameSeries[1].weatherIcon.sprite.name);

        // PlayGame saves 200 cash and the shotgun series, then loads Favela_Scene after the
        // loading delay.
        Game.Do("click PlayModes.PlayGame");
        Assert.Equal(200, PlayerPrefs.GetInt("CashReward"));
        Assert.Equal("shotgun", PlayerPrefs.GetString("CurrentSeries"));
        Host.Run(2.5f);
        Assert.Equal("Favela_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void PlayModesWithoutEnergyOfferToRefill()
    {
        Game.Menu();
        // With no energy, PlayGame offers the energyLowForPlay popup and no scene load follows.
        PlayerPrefs.SetInt("curr_energy", 0);
        Game.Do("click PlayModes.PlayGame");
        Assert.Equal("energyLowForPlay", Game.Find<PopUp>().action);
        Host.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
