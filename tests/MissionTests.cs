/*
 * Plays missions in the Glasgow level scene, loaded as scene 2. Mission seeds the prefs the
 * selection screen would pass on, loads the scene and can press Continue. Tests then drive kills,
 * triggers, touches, keys and pauses through Game.Do and Host. Level state sits in ah_LevelManager
 * and the ah_InGameController, UIController and GameController instances. Progress, score and game
 * status are written to PlayerPrefs and checked around the timed return to MainMenu. Later tests
 * cover GamePlayController's timer and HUD, player damage, spawning and the GameConstants, Shuffle
 * and singleton helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    /// <summary>Level n of a series loaded as the mission-selection screen hands it on.</summary>
    static ah_LevelManager Mission(int level, string series = "Primary", bool start = true, int gems = 0)
    {
        // LevelComp is set one past the level so the chosen level counts as open. TutorialShown
        // skips the tutorial, and the gems argument sets the Gems count that level 15 checks.
        Game.Fresh();
        PlayerPrefs.SetInt("Gems", gems);
        PlayerPrefs.SetString("GPSeason", "Glasgow");
        PlayerPrefs.SetString("GPSeries", series);
        PlayerPrefs.SetInt("Glasgow" + series + "_Level", level);
        PlayerPrefs.SetInt("Glasgow" + series + "_LevelComp", level + 1);
        PlayerPrefs.SetFloat("GPTime", 120);
        PlayerPrefs.SetString("TutorialShown", "true");
        Host.LoadScene(2);
        Host.Step();
        // With start false, the level keeps waiting on its Continue button.
        if (start) Game.Do("click ah_LevelManager.ContinueBtn");
        return Game.Find<ah_LevelManager>();
    }

    /// <summary>
    /// Levels are indexed from 0, so Mission(1) reads TotalLevel[0].
    /// </summary>
    static ah_LevelManager.LevelData Current(ah_LevelManager levels) { return levels.TotalLevel[levels.currentLevel]; }

    static void Kill(string type, int times = 1)
    {
        // Each kill is one PlayerKill command carrying only the type, with no object name.
        for (int i = 0; i < times; i++) Game.Do("click ah_InGameController.PlayerKill " + type);
    }

    [Fact]
    public void MissionStartsFromTheMenuAndContinueStartsTheLevel()
    {
        Game.Menu();
        Game.Do("click ButtonClickActions.actionOfButton MissionSelection");
        Game.Do("click UIManager.PlayGame");
        Assert.Equal("Glasgow_Scene", Application.loadedLevelName);
        Host.Step();
        ah_LevelManager levels = Game.Find<ah_LevelManager>();
        // Level 1 is index 0, and the player and shield are placed at that level's positions.
        Assert.Equal(0, levels.currentLevel);
        Assert.Equal(new Vector3(1, 0, 0), levels.Player.transform.position);
        Assert.Equal(new Vector3(1, 0, 1), levels.Shield.transform.position);
        Assert.Equal("Total Target 5", levels.totalTargetLeftText.text);
        // A first play shows the tutorial and saves TutorialShown, while the level object stays
        // inactive until Continue.
        Assert.True(UIController.Instance.TutorialPanel.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("TutorialShown"));
        Assert.False(Current(levels).Level.activeSelf);
        // The tutorial indicators fill in turn, the first by 2 s and the second by 11 s, after
        // which the tutorial objects are hidden.
        Host.Run(2);
        Assert.True(levels.tutorialObjects.All(o => o.activeSelf));
        Assert.Equal(1f, levels.tutorialIndicators[0].fillAmount);
        Assert.False(levels.tutorialIndicators[1].transform.GetChild(0).gameObject.activeSelf);
        Host.Run(9);
        Assert.Equal(1f, levels.tutorialIndicators[1].fillAmount);
        Assert.DoesNotContain(levels.tutorialObjects, o => o.activeSelf);

        // Continue activates the level and arms weapon slot 1 with 10/30 ammo, caps spawning at 3
        // people, points the map at the player and turns auto-shoot on.
        Game.Do("click ah_LevelManager.ContinueBtn");
        Host.Step();
        Assert.True(Current(levels).Level.activeSelf);
        Assert.True(levels.playerWeapons[1].haveWeapon && levels.playerWeapons[1].gameObject.activeSelf);
        Assert.False(levels.playerWeapons[0].gameObject.activeSelf);
        Assert.Equal("10/30", UIController.Instance.AmmoText.text);
        Assert.Equal(3, ah_InGameController.Instance.MaximumPeopleSpawn);
        Assert.Same(levels.Player.transform, MapCanvasController.Instance.playerTransform);
        Assert.True(GameController.Instance.input.input.autoShoot);

        // With TutorialShown now true, the reload skips the tutorial and shows the mission 1 start
        // popup with its continue button.
        Host.LoadScene(2);
        Host.Run(2);
        Assert.Equal("Mission 1: reach your position and wait for the targets", ah_InGameController.Instance.StarterPopText.text);
        Assert.True(ah_InGameController.Instance.PopContinueBtn.activeSelf);
        Assert.False(UIController.Instance.TutorialPanel.activeSelf);
    }

    [Fact]
    public void SniperLevelTurnsAutomaticShootingOff()
    {
        Mission(4);
        Assert.False(GameController.Instance.input.input.autoShoot);
    }

    [Fact]
    public void LevelFifteenDependsOnTwelveGems()
    {
        // Without 12 gems, level 15 stops time on the gems popup and the weapon keeps damage 20.
        // With 12 gems time runs and damage is 100.
        Mission(15);
        Assert.True(UIController.Instance.GemsIndicatorPopUp.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(20f, WeaponBehavior.instance.damage);

        Mission(15, gems: 12);
        Assert.Equal(100f, WeaponBehavior.instance.damage);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void KillsAdvanceWavesAndTheLastTargetDropsTheReward()
    {
        ah_LevelManager levels = Mission(1);
        // The text after the comma names the killed object. No reward appears at once, and 2.1 s
        // after the kills one Reward clone sits at each killed enemy's position.
        Game.Do("click ah_InGameController.PlayerKill Target, Enemy1_1");
        GameObject reward = GameObject.Find("Reward(Clone)");
        Assert.Null(reward);
        Assert.Equal("Total Targets 4", levels.totalTargetLeftText.text);
        Game.Do("click ah_InGameController.PlayerKill Target, Enemy1_2");
        Host.Run(2.1f);
        Assert.Equal(new[] { "Enemy1_1", "Enemy1_2" }.Select(e => GameObject.Find(e).transform.position),
            Host.Roots().Where(g => g.name == "Reward(Clone)").Select(g => g.transform.position));

        Assert.False(Current(levels).EnemyWave[1].activeSelf);
        // Destroying the helicopter with 100 damage opens wave 2. Its enemies become alerted only
        // after 2.1 s, and wave 1's enemies, inactive ones included, stay unalerted.
        Game.Find<HeliController>().ApplyDamage(100);
        GameObject wave2 = Current(levels).EnemyWave[1];
        Assert.True(wave2.activeSelf);
        Assert.DoesNotContain(wave2.GetComponentsInChildren<TerroristController>(), t => t.isAlerted);
        Host.Run(2.1f);
        Assert.True(wave2.GetComponentsInChildren<TerroristController>().All(t => t.isAlerted));
        Assert.DoesNotContain(Current(levels).EnemyWave[0].GetComponentsInChildren<TerroristController>(true), t => t.isAlerted);

        // A civilian kill does not count, so totalTargetKilled stays at 3: two enemies and the
        // helicopter.
        Kill("Civilian");
        Assert.Equal(3, levels.totalTargetKilled);
        // Two more targets bring 5 to 0, spawning one Gems effect and the next weapon and showing
        // the gems popup. The level completes only when ok is pressed, which also adds one gem.
        Kill("Target", 2);
        Assert.Equal("Total Targets 0", levels.totalTargetLeftText.text);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Gems(Clone)");
        Assert.NotNull(GameObject.Find("NextWeapon(Clone)"));
        Assert.True(levels.GemsCollectPopUp.activeSelf);
        Assert.False(ah_InGameController.Instance.levelComplete);

        Game.Do("click ah_LevelManager.okbtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Gems"));
        Assert.True(ah_InGameController.Instance.levelComplete);
        Assert.False(levels.GemsCollectPopUp.activeSelf);
    }

    [Fact]
    public void InnocentQuotaCompletesTheInnocentLevel()
    {
        // Level 5 has 6 targets and counts innocents. One innocent and four targets leave one
        // left, and a second innocent completes the level.
        ah_LevelManager levels = Mission(5);
        Assert.Equal("Total Target 6", levels.totalTargetLeftText.text);
        Kill("Innocent");
        Kill("Target", 4);
        Assert.False(levels.GemsCollectPopUp.activeSelf);
        Assert.False(ah_InGameController.Instance.levelComplete);
        Kill("Innocent");
        Assert.Equal("Total Target 0", levels.totalTargetLeftText.text);
        Assert.True(ah_InGameController.Instance.levelComplete);
    }

    [Fact]
    public void WaveObjectsAppearWithTheirWave()
    {
        // Objects[1] belongs to wave 2 and appears only once two target kills open that wave.
        ah_LevelManager levels = Mission(3);
        Assert.True(Current(levels).Objects[0].activeSelf);
        Assert.False(Current(levels).Objects[1].activeSelf);
        Kill("Target", 2);
        Assert.True(Current(levels).Objects[0].activeSelf && Current(levels).Objects[1].activeSelf);
    }

    [Fact]
    public void MissionCompleteSavesProgressAndReturnsToTheResults()
    {
        ah_LevelManager levels = Mission(1);
        // MissionComplete is called twice, yet LevelComp rises only once, from 2 to 3, and a
        // hostage is released.
        Game.Do("click ah_InGameController.MissionComplete");
        Game.Do("click ah_InGameController.MissionComplete");
        Assert.True(Current(levels).HostagesToRescue[0].GetComponent<HostageController>().isReleased);
        Assert.True(UIController.Instance.MissionCompletedPanel.activeSelf);
        Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
        Host.Run(2.6f);
        Assert.Equal(3, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
        // Score and bonus fall within ranges rather than at fixed values, and both ranges are
        // higher than those of a failed mission.
        Assert.InRange(PlayerPrefs.GetInt("PlayerGameScore"), 100, 249);
        Assert.InRange(PlayerPrefs.GetInt("LevelBonus"), 75, 149);
        Host.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameUp Menu"));
    }

    [Fact]
    public void ProgressRulesPerSeries()
    {
        // A Daily completion sets GlasgowDaily_LevelComp to 2 even though it started at 6. It also
        // marks the daily mission Done and restarts the 86400 s countdown.
        Mission(5, "Daily");
        Game.Do("click ah_InGameController.MissionComplete");
        Host.Run(2.6f);
        Assert.Equal(2, PlayerPrefs.GetInt("GlasgowDaily_LevelComp"));
        Assert.Equal("Done", GameConstants.getDailyMission());
        Assert.Equal(86400f, PlayerPrefs.GetFloat("DailyMissionRemainingTime"));

        // Support progress already at 5 is not lowered by completing level 2. A MissionFailed call
        // after the completion leaves the status at GameUp, and the contract count is 1.
        Mission(2, "Support");
        PlayerPrefs.SetInt("GlasgowSupport_LevelComp", 5);
        Game.Do("click ah_InGameController.MissionComplete");
        Game.Do("click ah_InGameController.MissionFailed");
        Host.Run(2.6f);
        Assert.Equal(5, PlayerPrefs.GetInt("GlasgowSupport_LevelComp"));
        Assert.Equal(1, GameConstants.getGameContracts());
        Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));

        // At level 25 with LevelComp 26, completion keeps 26, so progress never moves past the
        // cap.
        Mission(15, "Primary", false);
        PlayerPrefs.SetInt("GlasgowPrimary_Level", 25);
        PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 26);
        Game.Do("click ah_InGameController.MissionComplete");
        Host.Run(2.6f);
        Assert.Equal(26, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
    }

    [Fact]
    public void MissionFailedShowsGameOverAndReturns()
    {
        Mission(1);
        // The helicopter game-over call fails the level at once. The Game Over popup shows after
        // about 4 s, the fail message and GameOver status 2 s later, and MainMenu opens with the
        // GameOver results.
        Game.Do("click HeliController.GameOverIsVahicleNotDestroyed");
        Assert.True(ah_InGameController.Instance.levelFailed);
        Host.Run(4.1f);
        Assert.Equal("Game Over", ah_InGameController.Instance.LevelStatusText.text);
        Assert.True(ah_InGameController.Instance.MissionStatusPopUp.activeSelf);
        Host.Run(2);
        Assert.Equal("Mission 1 failed. Try again!", ah_InGameController.Instance.LevelStatusMsg.text);
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        Host.Run(2.1f);
        Assert.InRange(PlayerPrefs.GetInt("PlayerGameScore"), 50, 74);
        Assert.InRange(PlayerPrefs.GetInt("LevelBonus"), 25, 49);
        Host.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameUp Menu").GetComponent<GameOver>());
    }

    [Fact]
    public void PauseStallsTimersUntilResumed()
    {
        Mission(1);
        // A kill's reward drop waits 2.1 s of scaled time. Three seconds at timeScale 0 produce
        // nothing, and the reward appears only after resuming.
        ah_InGameController.Instance.PlayerKill("Target", GameObject.Find("Enemy1_1").transform);
        Game.Do("click ah_InGameController.PauseBtn");
        Assert.Equal(0f, Time.timeScale);
        PauseMenu pause = GameObject.Find("PauseMenu").GetComponent<PauseMenu>();
        // The pause menu is parented under the MainCanvas-tagged canvas and destroyed on resume.
        Assert.Same(GameObject.FindWithTag("MainCanvas").transform, pause.transform.parent);
        Host.Run(3);
        Assert.Null(GameObject.Find("Reward(Clone)"));
        Game.Do("click PauseMenu.ClickButton resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        Host.Run(2.1f);
        Assert.NotNull(GameObject.Find("Reward(Clone)"));
    }

    [Fact]
    public void PauseMenuSensitivityReachesMouseLookingAndReplayReloads()
    {
        Mission(1);
        Game.Do("click ah_InGameController.PauseBtn");
        PauseMenu pause = Game.Find<PauseMenu>();
        // The slider value set here carries across the replay reload into
        // MouseLooking.sensitivityX.
        pause.slider.value = 0.9f;
        Game.Do("click PauseMenu.SetSliderValue");
        Game.Do("click PauseMenu.ClickButton replay");
        Host.Run(2.5f);
        Assert.Equal("Glasgow_Scene", Application.loadedLevelName);
        Host.Step();
        Assert.Equal(0.9f, Game.Find<MouseLooking>().sensitivityX);

        Game.Do("click ah_InGameController.PauseBtn");
        Game.Do("click PauseMenu.ClickButton main");
        Host.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void HudPauseAndItsButtons()
    {
        Mission(1);
        GamePlayController play = Game.Find<GamePlayController>();
        Game.Do("click GamePlayController.Hud pause");
        Assert.True(play.getPauseStatus());
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));

        PlayerPrefs.SetString("Sounds", "False");
        // A bare sens popup, run with sounds off, clears the pause flag when its action runs.
        PopUp sens = new GameObject("SensPopUp").AddComponent<PopUp>();
        sens.action = "sens";
        sens.PopUpAction();
        Assert.False(play.getPauseStatus());

        // The main button shows a Loading... object, resets GameStatus to NONE and reaches
        // MainMenu after 2.5 s.
        Game.Do("click GamePlayController.pauseButtonsAction main");
        Assert.NotNull(GameObject.Find("Loading..."));
        Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
        Host.Run(2.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void PickUpsGiveTheirWeaponOrCash()
    {
        Mission(1);
        ah_InGameController game = ah_InGameController.Instance;
        // Enter and exit fire trigger events between the named object and Player. Entering a
        // pickable offers its name and button, and leaving clears both.
        Game.Do("enter AWM Player");
        Assert.Equal("AWM", game.PickableItemName);
        Assert.True(game.ItemPickableButton.activeSelf);
        Game.Do("exit AWM Player");
        Assert.Equal("", game.PickableItemName);
        Assert.False(game.ItemPickableButton.activeSelf);
        Game.Do("enter AWM Player");
        // Collecting leaves AWM as the only active weapon, destroys the pickup and hides the
        // button.
        Game.Do("click ah_InGameController.CollectItem");
        Assert.Equal(new[] { "AWM" }, game.userDataComponent.Weapons.Where(w => w.activeSelf).Select(w => w.name));
        Assert.Null(Game.Find<ah_ItemPickable>());
        Assert.False(game.ItemPickableButton.activeSelf);

        // Money pays 20 cash on entry and removes itself.
        Game.Do("enter Money Player");
        Assert.Equal(20, PlayerPrefs.GetInt("total_cash"));
        Assert.Null(GameObject.Find("Money"));

        // Fighting ID 2 deactivates every weapon, and SetIDToCombo then records 2 as the combo id.
        Game.Do("click ah_InGameController.ChangeFightingID 2");
        Assert.DoesNotContain(game.userDataComponent.Weapons, w => w.activeSelf);
        Game.Do("click ah_InGameController.SetIDToCombo");
        Assert.Equal(2, game.userDataComponent.GetComboID());
    }

    [Fact]
    public void EnemiesNoticeThePlayerOnce()
    {
        Mission(1);
        TerroristController enemy = GameObject.Find("Enemy1_1").GetComponent<TerroristController>();
        // The notice trigger turns on only after about 2 s. Only the Player's entry alerts the
        // enemy, and after it has fired once a later entry does not alert again.
        Assert.False(GameObject.Find("Trigger").GetComponent<SphereCollider>().enabled);
        Host.Run(2.1f);
        Assert.True(GameObject.Find("Trigger").GetComponent<SphereCollider>().enabled);
        Game.Do("enter Trigger Helicopter");
        Assert.False(enemy.isAlerted);
        Game.Do("enter Trigger Player");
        Assert.True(enemy.isAlerted);
        enemy.isAlerted = false;
        Game.Do("enter Trigger Player");
        Assert.False(enemy.isAlerted);
    }

    [Fact]
    public void HelicopterMovesAfterItsDelayAndFallsAtZeroHealth()
    {
        ah_LevelManager levels = Mission(1);
        HeliController heli = Game.Find<HeliController>();
        // The helicopter's path starts after a 5 s delay.
        Assert.False(heli.GetComponent<SWS.splineMove>().isMoving);
        Host.Run(5.1f);
        Assert.True(heli.GetComponent<SWS.splineMove>().isMoving);
        // 60 damage leaves it alive and 40 more brings 100 to zero. The extra 40 after that must
        // still leave one wreck and count as only one target.
        heli.ApplyDamage(60);
        Assert.True(heli);
        heli.ApplyDamage(40);
        heli.ApplyDamage(40);
        Host.Step();
        Assert.False(heli);
        Assert.NotNull(GameObject.Find("HeliWreck(Clone)"));
        Assert.Equal(1, levels.totalTargetKilled);
    }

    [Fact]
    public void BodyDropsItsGunAndArrowsAfterFifteenSeconds()
    {
        Mission(1);
        GameObject body = GameObject.Find("Body");
        ArrowObject arrow = Game.Find<ArrowObject>();
        GameObject gun = GameObject.Find("GunPickup");
        // The body is still there at 14.5 s and gone by 15.5 s. Its gun is unparented with a box
        // collider and rigidbody added, and the arrows become falling, non-kinematic Usable
        // objects.
        Host.Run(14.5f);
        Assert.True(body);
        Host.Run(1);
        Assert.False(body);
        Assert.Null(gun.transform.parent);
        Assert.NotNull(gun.GetComponent<BoxCollider>());
        Assert.NotNull(gun.GetComponent<Rigidbody>());
        Assert.True(arrow && arrow.falling && arrow.tag == "Usable");
        Assert.False(arrow.myRigidbody.isKinematic || arrow.myBoxCol.isTrigger);
    }

    [Fact]
    public void PeopleSpawnUpToTheLevelsMaximumAndAgainAfterDisableAll()
    {
        Mission(1);
        // Over 20 s the count of map markers never passes the level maximum of 3 and reaches it.
        for (int second = 0; second < 20; second++)
        {
            Host.Run(1);
            Assert.InRange(UnityEngine.Object.FindObjectsOfType<MapMarker>().Length, 0, 3);
        }
        MapMarker[] people = UnityEngine.Object.FindObjectsOfType<MapMarker>();
        Assert.Equal(3, people.Length);
        Assert.All(people, p => Assert.True(p.enabled));
        Assert.Equal(3, ah_InGameController.Instance.totalSpawnerOnScreen);
        // DisableAll clears the markers and the counter and stops spawning until EnableSpwaner.
        // After that, 3 people appear again within 20 s.
        Game.Do("click ah_PeopleSpawnManager.DisableAll");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MapMarker>());
        Assert.Equal(0, ah_InGameController.Instance.totalSpawnerOnScreen);
        Host.Run(10);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MapMarker>());
        Game.Do("click ah_PeopleSpawner.EnableSpwaner");
        Host.Run(20);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<MapMarker>().Length);
    }

    [Fact]
    public void PlayerDamageEndsTheGameAtZeroHealth()
    {
        Mission(1);
        PlayerDamage damage = Game.Find<PlayerDamage>();
        // From 100 health, 30 damage leaves a 0.7 bar. The blood overlay is near full at 0.5 s and
        // nearly faded by 3 s.
        damage.Damage(30);
        Assert.Equal(0.7f, damage.HealthBar.fillAmount, 3);
        Host.Run(0.5f);
        Assert.InRange(damage.bloodEffect.canvasRenderer.GetAlpha(), 0.8f, 1f);
        Host.Run(2.5f);
        Assert.InRange(damage.bloodEffect.canvasRenderer.GetAlpha(), 0f, 0.2f);
        // 80 more pushes health below zero, empties the bar and ends the game. The later 10 damage
        // does not change the failure sequence that follows.
        damage.Damage(80);
        Assert.Equal(0f, damage.HealthBar.fillAmount);
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        Assert.True(GamePlayController.isOver);
        Host.Run(0.5f);
        damage.Damage(10);
        Host.Run(4);
        Assert.Equal("Mission 1 failed. Try again!", Game.Find<GamePlayController>().LevelStatusMsg.text);
        Host.Run(6);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    /// <summary>
    /// Simulates a drag as a Began touch followed by frames evenly spaced Moved touches, each
    /// followed by one frame step. For example, 100 to 400 over 10 frames moves 30 px per frame.
    /// </summary>
    static void Drag(float x0, float y0, float x1, float y1, int frames)
    {
        Host.Touch(TouchPhase.Began, x0, y0);
        Host.Step();
        for (int i = 1; i <= frames; i++)
        {
            Host.Touch(TouchPhase.Moved, x0 + (x1 - x0) * i / frames, y0 + (y1 - y0) * i / frames);
            Host.Step();
        }
    }

    [Fact]
    public void TouchDragsTurnTheViewWithinLimits()
    {
        Mission(1);
        Transform view = Game.Find<MouseLooking>().transform;
        // A drag starting at x 1100 leaves the view unchanged, while one starting at x 100 turns
        // it, so only touches starting in part of the screen steer the view.
        Drag(1100, 300, 1200, 300, 10);
        Assert.Equal(Quaternion.identity, view.localRotation);
        Drag(100, 300, 400, 300, 10);
        Assert.NotEqual(Quaternion.identity, view.localRotation);
        // Two very long vertical drags, the second twice as far, end at the same rotation, so
        // pitch is clamped.
        Drag(100, 700, 100, -20000, 60);
        Quaternion pitch = view.localRotation;
        Drag(100, 700, 100, -40000, 60);
        Assert.Equal(pitch, view.localRotation);
    }

    [Fact]
    public void PlayerWalksToThePointWithInputsOff()
    {
        Mission(1);
        MouseLooking look = Game.Find<MouseLooking>();
        NavMeshAgent agent = GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>();
        // Y hands movement to the NavMeshAgent and turns mouse look off, and U takes control back.
        Game.Do("key Y");
        Assert.True(agent.enabled);
        Assert.False(look.enabled);
        Game.Do("key U");
        Assert.True(look.enabled && !agent.enabled);
        Host.Run(0.5f);
        Assert.Empty(Host.Errors);
        // Y again walks the player to within 0.5 of (0, 0, 20) in 8 s, after which mouse look
        // returns.
        Game.Do("key Y");
        Host.Run(8);
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 20), agent.transform.position), 0f, 0.5f);
        Assert.True(look.enabled && !agent.enabled);

        Transform companion = Game.Find<PlayerPositionSwitcher>().transform;
        // The companion stands 5 units to the left or right, and the look-at script follows the
        // agent's transform.
        Assert.Contains(companion.position, new[] { new Vector3(-5, 0, 0), new Vector3(5, 0, 0) });
        Assert.Same(agent.transform, Game.Find<ah_LookAtPlayer>().PlayerTransform);
    }

    [Fact]
    public void CountdownStartsWithGunSelectionAndTimeUpEndsTheGame()
    {
        Mission(1);
        GamePlayController play = Game.Find<GamePlayController>();
        Host.Run(1);
        // The timer stays blank until a gun is chosen. It reads 00:1:58 a second later and holds
        // that value while paused.
        Assert.Equal("", play.GameTimerTxt.text);
        Game.Do("click GunSelectionScript.GunSelectionBtnClicked");
        Host.Run(1);
        Assert.Equal("00:1:58", play.GameTimerTxt.text);
        play.Hud("pause");
        Host.Run(2);
        Assert.Equal("00:1:58", play.GameTimerTxt.text);
        // The pause is undone by hand. With 2 s left, 1.1 s later the time has run out and the
        // game-over sequence follows.
        play.setPauseStatus(false);
        Time.timeScale = 1;
        play.time = 2;
        Host.Run(1.1f);
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        Host.Run(3);
        Assert.Equal("Game Over", play.LevelStatusText.text);
        Host.Run(4);
        Assert.Equal("Mission 1 failed. Try again!", play.LevelStatusMsg.text);
        Host.Run(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelCompletedSavesProgress()
    {
        Mission(1);
        GamePlayController play = Game.Find<GamePlayController>();
        Game.Do("click GamePlayController.LevelCompleted");
        // LevelCompleted sets the Level_Completed flag that the menu's tutorial guide checks.
        // About 6 s later LevelComp goes from 2 to 3, then MainMenu loads.
        Assert.Equal("true", PlayerPrefs.GetString("Level_Completed"));
        Host.Run(3);
        Assert.Equal("Mission Complete", play.LevelStatusText.text);
        Host.Run(3);
        Assert.Equal(3, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
        Host.Run(2.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void HitNoticeScoreAndGrenades()
    {
        Mission(1);
        GamePlayController play = Game.Find<GamePlayController>();
        Assert.False(play.GrenateButton.activeSelf);
        // A head hit shows Head Shot fully opaque and fades it to 0 within about 2 s.
        Game.Do("click GamePlayController.getHitPoint Head");
        Host.Run(0.3f);
        Assert.Equal("Head Shot", play.hitText.text);
        Assert.Equal(1f, play.hitText.canvasRenderer.GetAlpha());
        Host.Run(2);
        Assert.Equal(0f, play.hitText.canvasRenderer.GetAlpha());

        // Each call adds to the score and the bonus, so two calls of (10, 5) save 20 and 10.
        play.addScoreBonus(10, 5);
        play.addScoreBonus(10, 5);
        Assert.Equal("20", play.scoreTxt.text);
        Assert.Equal(20, PlayerPrefs.GetInt("PlayerGameScore"));
        Assert.Equal(10, PlayerPrefs.GetInt("LevelBonus"));
        Game.Do("click GamePlayController.UpdatePressText 3");
        Assert.Equal("3 Enemies left", play.progressTxt.text);

        // The grenade button shows once GrenadeCount is positive and the text is refreshed.
        PlayerPrefs.SetInt("GrenadeCount", 2);
        Game.Do("click GamePlayController.UpdateGrenateText");
        Assert.True(play.GrenateButton.activeSelf);
        Assert.Equal("2", play.GrenateText.text);
    }

    [Fact]
    public void GameConstantsSeedAndCount()
    {
        Game.Fresh();
        PlayerPrefs.SetInt("Game_Contracts", 4);
        // Constructing GameConstants leaves the existing Game_Contracts of 4 in place, while the
        // daily counters read 0 and the daily mission reads NotDone.
        new GameConstants();
        Assert.Equal(0, GameConstants.getDailyChiefs());
        Assert.Equal(4, GameConstants.getGameContracts());
        Assert.Equal("NotDone", GameConstants.getDailyMission());
        GameConstants.setDailyChiefs(3);
        GameConstants.setDailyEnemy(2);
        // setGameRangers adds one per call. resetDailyPrefs zeroes the daily counters and the
        // DailyTaskAll flag but keeps the rangers count.
        GameConstants.setGameRangers();
        GameConstants.setGameRangers();
        Assert.Equal(3, GameConstants.getDailyChiefs());
        Assert.Equal(2, GameConstants.getGameRangers());
        GameConstants.resetDailyPrefs();
        Assert.Equal(0, GameConstants.getDailyChiefs() + GameConstants.getDailyEnemy());
        Assert.Equal("NotDone", PlayerPrefs.GetString("DailyTaskAll"));
        Assert.Equal(2, GameConstants.getGameRangers());
    }

    [Fact]
    public void ShuffleKeepsTheElements()
    {
        // A fixed seed makes the shuffle repeatable, so the order-changed check is stable. Sorting
        // back checks that no element was lost or duplicated.
        UnityEngine.Random.InitState(7);
        List<int> numbers = Enumerable.Range(1, 20).ToList();
        numbers.Shuffle();
        Assert.NotEqual(Enumerable.Range(1, 20), numbers);
        Assert.Equal(Enumerable.Range(1, 20), numbers.OrderBy(n => n));
    }

    [Fact]
    public void SingletonIsOneInstanceKeptAcrossScenes()
    {
        Game.Fresh();
        Host.LoadScene(1);
        GameControllerSingleton first = GameControllerSingleton.Instance;
        Assert.Same(first, GameControllerSingleton.Instance);
        // A second GameControllerSingleton added by hand does not replace the first. After the
        // reload only one instance exists, and it is the original, which survived the scene
        // change.
        new GameObject("Copy").AddComponent<GameControllerSingleton>();
        Host.LoadScene(1);
        Assert.True(first);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameControllerSingleton>());
        Assert.Same(first, GameControllerSingleton.Instance);
    }
}
