/*
 * Drives the level-selection menu and keeps its progress in PlayerPrefs. Start seeds default
 * progress keys for each season and series, picks the season from MenuController.currentMap and
 * draws the latest unlocked level. nextLevel, prevLevel, Draw and SetLevelAccordingToMap move the
 * selection and redraw through DrawUI, which looks the level up in GameDataReader and caches its
 * rewards for PlayGame to hand to the gameplay scene through PlayerPrefs. A separate daily-mission
 * countdown is restored from a saved timestamp, ticked in FixedUpdate and saved on pause and quit.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    
    public GameObject CanvasObject;
    public GameDataReader GameData;
    #region LevelSelection
    [Header("\t LEVEL SELECTION")]
    [Space(10)]
    public Text SEASON, SERIES, LEVEL, OBJECTIVE, LEVEL_TIME, GOLD, CASH, XP,GUN, LEVEL_STATUS, DAILY_TIME,CONTRACTS;
    string message = string.Empty;
    public Image STATUS_BAR;
    /// <summary>
    /// 1-based number of the shown level, matched against levelNo in DrawUI.
    /// </summary>
    private int level = 1;
    [Space(20)]
    public Image GUN_IMG;
    [Space(20)]
    public Sprite[] GunSprites;
    public Sprite Locked,Unlocked;
    public int Chiefs, Commandors, Rangers, Soldiers;
    public float GameTime;
    public string CurrentSeries, GunTypeNeed, maintarget,recommendedGun,CurrentSeason;
    [Space(20)]
    public GameObject EquipButton;
    public AudioClip click;

    #endregion
    public MenuController GC;
    public GunStoreUICnotroller GS;
    public GameObject LoadingObj, Loadingother;
    public GameObject PrimaryUIObj, DailyUIObj, SupportUIObj;
    public UIEffects Effects;
    public MissionsEffects[] AllEffects;
    /// <summary>
    /// Rewards and XP cached by DrawUI for the shown level and written out by PlayGame.
    /// </summary>
    private int cash, gold, xp, total_levels;
    [Serializable]
    public class MissionsEffects
    {
        public string name;
        public GameObject Selector,Rounder;
    };
    #region Daily Timer Variables
    public DateTime CurrentTime, PreviousTime;
    DateTime OldDate;
    DateTime currentDate;
    TimeSpan Difference;
    public float dailyMissionRemainingTime;
    public bool canPlayDailyMission;
    public float timer;

    #endregion
    void Start()
    {
        if (!GC)
            GC = FindObjectOfType<MenuController>();
        if (!GS)
            GS = FindObjectOfType<GunStoreUICnotroller>();
        if (!Effects)
            Effects = FindObjectOfType<UIEffects>();
        // A _LevelComp value is one past the highest unlocked level, so the default of 2 unlocks
        // level 1 only.
        if (!PlayerPrefs.HasKey("GlasgowPrimary_LevelComp"))
            PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 2);
        if (!PlayerPrefs.HasKey("FavelaPrimary_LevelComp"))
            PlayerPrefs.SetInt("FavelaPrimary_LevelComp", 2);
        if (!PlayerPrefs.HasKey("GlasgowPrimary_Level"))
            PlayerPrefs.SetInt("GlasgowPrimary_Level", 1);
        if (!PlayerPrefs.HasKey("FavelaPrimary_Level"))
            PlayerPrefs.SetInt("FavelaPrimary_Level", 1);
        // Seeds the same defaults for the other series, giving keys such as GlasgowDaily_LevelComp
        // and FavelaSupport_Level.
        foreach (string season in new[] { "Glasgow", "Favela" })
            foreach (string series in new[] { "Daily", "Support" })
            {
                if (!PlayerPrefs.HasKey(season + series + "_LevelComp"))
                    PlayerPrefs.SetInt(season + series + "_LevelComp", 2);
                if (!PlayerPrefs.HasKey(season + series + "_Level"))
                    PlayerPrefs.SetInt(season + series + "_Level", 1);
            }
        if (!PlayerPrefs.HasKey("GPSeries"))
            PlayerPrefs.SetString("GPSeries", "Primary");
        if (!PlayerPrefs.HasKey("GPSeason"))
            PlayerPrefs.SetString("GPSeason", "Glasgow");
        // The current map overrides the stored season: 0 selects Glasgow, 1 selects Favela, and
        // any other value keeps what was saved.
        if (MenuController.currentMap == 0)
            PlayerPrefs.SetString("GPSeason", "Glasgow");
        else if (MenuController.currentMap == 1)
            PlayerPrefs.SetString("GPSeason", "Favela");

        // Opens on the latest unlocked level: a _LevelComp of 5 shows level 4.
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);

        // DrawUI reads GameData, so it has to be found before the first draw.
        if (!GameData)
            GameData = FindObjectOfType<GameDataReader>();

        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
        dailyMissionSetting();
    }
    public void RemeveAds()
    {
        if (AdsManager.Instance)
        {
            // The handler is attached before the purchase starts and removes itself after the
            // first result, success or not.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct("remove_ads");
        }
    }

    private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
    {
        // Only a successful purchase of one of these product ids stores its flag. Failures and
        // other products are ignored.
        if (_result && _productID.Equals("remove_ads"))
        {
            PlayerPrefs.SetString("RemoveAds", "true");
            AdsManager.Instance.SetEvent("RemoveAds");
        }
        else if (_result && _productID.Equals(Constants.SKU_UL))
        {
            PlayerPrefs.SetString("UnlockAll", "Secessfull");
        }
        AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
    }

    public void UnlockAll()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(Constants.SKU_UL);
        }
    }

    public void SetLevelAccordingToMap()
    {
        print("ye walaa : " + level);
        if (MenuController.currentMap == 0)
            PlayerPrefs.SetString("GPSeason", "Glasgow");
        else if (MenuController.currentMap == 1)
            PlayerPrefs.SetString("GPSeason", "Favela");
        print(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"));
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;

        // Always switches to the Primary series for the newly chosen season.
        Draw("Primary");
    }
    public void nextLevel()
    {
        level++;
        // Wraps past the last unlocked level: with _LevelComp 4 the sequence is 1, 2, 3, 1.
        if (level == PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"))
            level = 1;

        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);

        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }
    public void prevLevel()
    {
        level--;
        // Going below 1 wraps to the last unlocked level, 3 in the same example.
        if (level < 1)
            level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);

        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }
    public void Draw(string series)
    {

        // GPSeries is stored first because the key read on the next line is built from it.
        PlayerPrefs.SetString("GPSeries", series);

        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);

       
       
        DrawUI(PlayerPrefs.GetString("GPSeason"), series, level);
    }
    public void PlayGame()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
            GetComponent<AudioSource>().PlayOneShot(click);

        // DrawUI writes Locked into this label when the shown level is not unlocked, so the label
        // text serves as the lock check.
        if (LEVEL_STATUS.text.Equals("Locked"))
        {
            GC = FindObjectOfType<MenuController>();
            GameObject pop = Instantiate(GC.popup);
            pop.GetComponent<PopUp>().setPopUp("Locked", "This mission is locked, complete your previous mission!", "OK", "ok");
            pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else
        {
            // The chosen level's enemy counts, target, time and rewards reach the gameplay scene
            // only through these PlayerPrefs keys.
            PlayerPrefs.SetInt("GPChiefs", Chiefs);
            PlayerPrefs.SetInt("GPCommandors", Commandors);
            PlayerPrefs.SetInt("GPRangers", Rangers);
            PlayerPrefs.SetInt("GPSoldiers", Soldiers);
            PlayerPrefs.SetString("GPTarget", maintarget);
            PlayerPrefs.SetFloat("GPTime", GameTime);
            PlayerPrefs.SetInt("CashReward", cash);
            PlayerPrefs.SetInt("GoldReward", gold);
            PlayerPrefs.SetInt("XpReward", xp);

            if (AdsManager.Instance)
                AdsManager.Instance.HideBanner();
            
            Time.timeScale = 1f;
            
            Instantiate(LoadingObj);
            Loadingother.SetActive(true);
            
            // Map 0 loads build scene 2 and map 1 loads scene 3; any other value loads nothing.
            if (MenuController.currentMap == 0)
            {
                SceneManager.LoadScene(2);
                if (AdsManager.Instance)
                    AdsManager.Instance.OnLoading();
            }
            else if (MenuController.currentMap == 1)
            {
                SceneManager.LoadScene(3);
                if (AdsManager.Instance)
                    AdsManager.Instance.OnLoading();
            }
            print("Loaded");
            // LoadScene takes effect on the next frame, so this still runs and adds the seconds
            // spent since this scene loaded to the stored Timer total.
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
        }
    }
    public void EquipAction()
    {
        GC.OpenMenu("GunStore");
        GS.getDataForGun(GunTypeNeed, recommendedGun);
    }
    void dailyMissionSetting()
    {
        if (GameConstants.getDailyMission() == "Done")
        {
            currentDate = DateTime.Now;
            // The saved timestamp is a DateTime.ToBinary value stored as text by the pause and
            // quit handlers.
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DailyMissionTime")));
            Difference = currentDate.Subtract(oldDate);
            // Time away is subtracted from the saved remainder: 86400 saved and one hour away
            // leaves 82800 seconds.
            dailyMissionRemainingTime = PlayerPrefs.GetFloat("DailyMissionRemainingTime") -Convert.ToSingle(Difference.TotalSeconds);
            // True starts the FixedUpdate countdown; the NotDone branch sets it back to false.
            canPlayDailyMission = true;
        }
        else if(GameConstants.getDailyMission() == "NotDone")
        {
            canPlayDailyMission = false;
            dailyMissionRemainingTime = 0f;
            // Resets the stored remainder to 24 hours (86400 seconds), the value the Done branch
            // later subtracts elapsed time from.
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400f);
            TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
            DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", t.Hours, t.Minutes, t.Seconds);
        }
        print(GameConstants.getDailyMission() + " Hello");
    }
    void OnApplicationQuit()
    {
        if (GameConstants.getDailyMission() == "Done")
        {
            // Saving the moment and the remainder lets dailyMissionSetting subtract the time the
            // app was closed.
            PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (GameConstants.getDailyMission() == "Done")
            {
                PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());
                PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
            }
        }
        else
        {
            // On resume the remainder is recomputed from the saved timestamp rather than counting
            // on from the old value.
            if (GameConstants.getDailyMission() == "Done")
                dailyMissionSetting();
        }
    }
    void FixedUpdate()
    {
        if (canPlayDailyMission)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown
            // drops by that step per physics tick.
            dailyMissionRemainingTime -= Time.deltaTime;
            if (dailyMissionRemainingTime < 0)
            {
                // Expiry flips the mission to NotDone; dailyMissionSetting then clears the flag
                // and sets the remainder to 0, so the label below shows 00h:00m:00s.
                GameConstants.setDailyMission("NotDone");
                dailyMissionSetting();

            }
            // Hours excludes whole days, so the label reads correctly only below 24 hours; 82800
            // seconds shows 23h:00m:00s.
            TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
            DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", t.Hours, t.Minutes, t.Seconds);
        }

    }
    IEnumerator TypeMessage(string msg)
    {
        // Reveals the objective one character per 0.01 s wait after a 0.2 s pause; since each wait
        // lasts at least a frame, no frame adds more than one character.
        yield return new WaitForSeconds(0.2f);
        message = string.Empty;
        OBJECTIVE.text = string.Empty;
        foreach (char c in msg.ToCharArray()) {

            message += c;
            OBJECTIVE.text = message;
            yield return new WaitForSeconds(.01f);
        }
    }
    public void DrawUI(string seasonName, string seriesName, int levelNumber)
    {
        // Matches season and series by name and the level by levelNo; if nothing matches, the UI
        // and cached rewards stay as they were. The break leaves only the level loop.
        for (int i = 0; i < GameData.AllSeason.Count; i++)
        {
            if (GameData.AllSeason[i].Name.Equals(seasonName))
            {
                for (int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++)
                {
                    if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName))
                    {
                        for(int k = 0; k < GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++)
                        {
                            if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo == levelNumber)
                            {
                                LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo + "/" + GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
                                // Stops the previous typing effect, and any other coroutine on
                                // this component, before typing the new objective.
                                StopAllCoroutines();
                                StartCoroutine(TypeMessage(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective));
                                total_levels = GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;

                                // Only the Primary series switches the panels; other series leave
                                // them as they were.
                                if (seriesName == "Primary")
                                {
                                    PrimaryUIObj.SetActive(true);
                                    DailyUIObj.SetActive(false);
                                    SupportUIObj.SetActive(false);
                                }

                                
                                    cash = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward;
                                    gold = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward;
                                    // Rewards are shown and paid with a 25% bonus rounded down:
                                    // 150 cash becomes 150 + 37 = 187.
                                    cash += Mathf.FloorToInt(cash * 0.25f);
                                    gold += Mathf.FloorToInt(gold * 0.25f);
                                    GOLD.text = gold.ToString();
                                    CASH.text = cash.ToString();
                               
                                XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();
                                xp = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp;
                                SEASON.text = seasonName;
                                SERIES.text = seriesName;
                                CurrentSeason = seasonName;
                                CurrentSeries = seriesName;
                                // Levels below the stored _LevelComp count as unlocked; the bar
                                // then fills to levelNo divided by the level count, so level 3 of
                                // 10 gives 0.3.
                                if (levelNumber < PlayerPrefs.GetInt(seasonName + seriesName + "_LevelComp"))
                                {
                                    LEVEL_STATUS.text = " ";
                                    STATUS_BAR.fillAmount = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo * 1f / GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
                                }
                                else
                                {
                                    // The locked branch leaves the status bar at its previous
                                    // fill.
                                    LEVEL_STATUS.text = "Locked";
                                    LEVEL_STATUS.color = Color.red;
                                }
                                break;
                            }
                        }
                        
                    }
                }
            }
        }      
    }
}
