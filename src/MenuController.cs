/*
 * Runs the main menu screen. It seeds player progress in PlayerPrefs on first launch, shows level,
 * XP, energy, cash, gold, gems and score in the header, and switches menu panels by cross-fading
 * their CanvasGroups. PlayerPrefs are the store that every method reads and writes, so header
 * texts are redrawn from saved values rather than from fields. XP targets come from an XML level
 * table in Resources, keyed by the stored level, and setHeaderUI rereads that table after each
 * level-up. Cash and gold rewards count up on screen over several frames in Update before the
 * saved totals change, while purchases deduct at once. Start seeds the defaults before it reads
 * the level table and refreshes the header, since both depend on the stored level.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;
using System.Xml;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when still empty, so the first MenuController to wake stays the one that
    /// other scripts reach.
    /// </summary>
    public static MenuController Instance;

    public Text callback;

    public GameObject popup;
    public GameObject FreeCash;

    public Text GemsTxt;

    [Space(10)]
    [Header("\tUI Level & XP ")]
    public Text lvlTxt;
    public int currentLvl;
    public Text xpText;
    public int currentXp;
    /// <summary>
    /// Copied from xpNeeded each time the XP header is redrawn; the bar fill is currentXp divided
    /// by it.
    /// </summary>
    public int nextTargetXp;
    public Image xpBar;

    [Space(10)]
    [Header("\tUI Energy ")]
    public int currentEnergy;
    public int TotalEnergy;
    public Image energyBar;

    [Space(10)]
    [Header("\tUI Assets ")]
    public Text goldTxt;
    public Text cashTxt;
    public Text scoreTxt;

    [Space(10)]
    [Header("\tUI Menues ")]
    public GameObject GameUp;
    public GameObject GameOver;
    public GameObject[] Tasks;
    public GameObject[] Menues;
    public Text UserName;
    public GameObject[] ObjectsOnCanvas;

    public string CurrentMenuName = string.Empty;

    public GameObject TutorialGuidePopUp;
    /// <summary>
    /// Static, so the selected map index is shared by every instance and outlives a reload of the
    /// menu scene; NextMap and PreviousMap keep it inside mapDetails.
    /// </summary>
    public static int currentMap;

    public GameObject UnlockAllButton;

    //Map details
    public string[] mapDetails;
    public Text mapDetailsText;

    /// <summary>
    /// Filled by readingXmlData from the level table entry for the stored level; xpNeeded becomes
    /// the XP target shown in the header.
    /// </summary>
    public int xpNeeded, levelNo;

    private float timerCash, timerGold;
    public ParticleSystem CashEffect, GoldEffect;
    public float timeToReachfrom;
    public float timeToReach, timeToReachDefault = 2f;
    public bool isReached;
    public bool isOnDefault,goToDefault;
    public Transform CameraLookMenu;
    public GameObject[] cameraViewPoint;
    public Transform CameraDefaultaPos;

    /// <summary>
    /// The menu fading in and the menu fading out; Update moves each alpha toward its target and
    /// OpenMenu swaps them.
    /// </summary>
    CanvasGroup currentAlphaObj, preAlphaObj;
    float nextTargetAlpha, preTargetAlpha;

    /// <summary>
    /// For the cash and gold counters, Current is the number on screen while counting, Target is
    /// the value to count to, and Value is the pending amount still to be saved.
    /// </summary>
    int cashTarget, cashCurrent, cashValue;
    int goldTarget, goldCurrent, goldValue;
    int xpTarget, xpCurrent, xpValue;
    int lvlTarget, lvlCurrent, lvlValue;
    bool isCounter, isCashUpdated, isGoldUpdated, isXpUpdated, isLevelUpdated;


    void Awake()
    {
        if (!Instance)
            Instance = this;

        // Restores normal time flow on entering the menu, whatever value timeScale was left at.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Reads the XP table from an XML file under persistentDataPath when one exists and does
    /// nothing otherwise; ".xml" is appended to the given name.
    /// </summary>
    void checkFileExists(string file)
    {
        if (File.Exists(getPath(file) + ".xml"))
        {
            readingXmlData(File.ReadAllText(getPath(file) + ".xml"));
        }
    }

    string getPath(string name)
    {
        // Joins name to the data path with no separator, so any separator has to be part of name.
        return Application.persistentDataPath + name;
    }
    
    /// <summary>
    /// Takes the last child of the document's last node as the list of levels. Only the entry named
    /// "xp_" plus the stored level counts: level 3 reads the element xp_3 and copies its xp_need
    /// and player_level children into xpNeeded and levelNo. When no entry matches, both fields keep
    /// their previous values, and int.Parse throws on text that is not a whole number.
    /// </summary>
    void readingXmlData(string file)
    {
        XmlDocument dictData = new XmlDocument();
        dictData.LoadXml(file);
        XmlNode node = dictData.LastChild.LastChild;
        int count = node.ChildNodes.Count;
        for (int i = 0; i < count; i++)
        {
            XmlNode xmlNode = node.ChildNodes.Item(i);
            if (xmlNode.Name.Equals("xp_" + PlayerPrefs.GetInt("curr_lvl").ToString()))
            {
                for (int k = 0; k < xmlNode.ChildNodes.Count; k++)
                {
                    XmlNode xml = xmlNode.ChildNodes.Item(k);
                    if (xml.Name == "xp_need")
                    {
                        xpNeeded = int.Parse(xml.InnerText);
                    }
                    else if (xml.Name == "player_level")
                    {
                        levelNo = int.Parse(xml.InnerText);
                    }
                }
            }
        }
    }

    string GetiPhoneDocumentsPath()
    {
        // Your game has read+write access to /var/mobile/Applications/XXX/Documents   
        // Application.dataPath returns                                                                       
        // /var/mobile/Applications/XXX/myappname.app/Data                              
        // Strip "/Data" from path 
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }

    /// <summary>
    /// Passing false to SetParent keeps the prefab's own RectTransform layout instead of preserving
    /// its world position.
    /// </summary>
    public void freeCashButton()
    {
        GameObject freeCash = Instantiate(FreeCash);
        freeCash.GetComponent<RectTransform>().SetParent(transform, false);
        freeCash.name = "FreeCash";
    }
    /// <summary>
    /// Writes a first-run value for each progress key that is missing and leaves saved values
    /// alone, so a new player starts at level 1 with 1000 cash, 100 gold and 10 of 10 energy.
    /// </summary>
    void setDefaultGamePrefs()
    {
        if (!PlayerPrefs.HasKey("hunt"))
        {
            PlayerPrefs.SetInt("hunt", 0);
        }
        if (!PlayerPrefs.HasKey("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", 100);
        }
        if (!PlayerPrefs.HasKey("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", 1000);
        }
        if (!PlayerPrefs.HasKey("total_energy"))
        {
            PlayerPrefs.SetInt("total_energy", 10);
        }
        if (!PlayerPrefs.HasKey("curr_energy"))
        {
            PlayerPrefs.SetInt("curr_energy", 10);
        }
        if (!PlayerPrefs.HasKey("curr_xp"))
        {
            PlayerPrefs.SetInt("curr_xp", 0);
        }
        if (!PlayerPrefs.HasKey("curr_lvl"))
        {
            PlayerPrefs.SetInt("curr_lvl", 1);
        }
        if (!PlayerPrefs.HasKey("Gems"))
        {
            PlayerPrefs.SetInt("Gems", 0);
        }
    }

    /// <summary>
    /// Adds value to the stored stat named by type and redraws its header text; passing 0 only
    /// redraws. A type other than the five handled does nothing. The saved total changes before the
    /// text is set, so the label shows the saved value.
    /// </summary>
    void setHeaderUI(string type, int value)
    {
        if (type == "lvl")
        {
            PlayerPrefs.SetInt("curr_lvl", PlayerPrefs.GetInt("curr_lvl") + value);
            currentLvl = PlayerPrefs.GetInt("curr_lvl");
            lvlTxt.text = currentLvl.ToString();
        }

        if (type == "xp")
        {
            PlayerPrefs.SetInt("curr_xp", PlayerPrefs.GetInt("curr_xp") + value);
            currentXp = PlayerPrefs.GetInt("curr_xp");

            nextTargetXp = xpNeeded;
            xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
            xpBar.fillAmount = (float)currentXp / (float)nextTargetXp;

            // With a target of 100, 90 stored XP and a value of 30, the total becomes 120, so 20
            // carries over, the level rises by one and the table is reread for the new level's
            // target.
            if (currentXp >= nextTargetXp)
            {
                PlayerPrefs.SetInt("curr_xp", currentXp - nextTargetXp);
                currentXp = PlayerPrefs.GetInt("curr_xp");

                setHeaderUI("lvl", 1);
                print("HelloSetHeader  " + type + " " + value);
                // The table is reread here because readingXmlData picks its entry by the stored
                // level, which the call above has just raised.
                TextAsset asset = Resources.Load("CustomData/PlayerLevels") as TextAsset;
                readingXmlData(asset.text);
                // The recursive call with 0 refreshes the label against the new level's target and
                // levels up again while the carried XP still reaches it.
                setHeaderUI("xp", 0);
                // The recursive call may have levelled up again, so the label is redrawn from the
                // values it left behind.
                nextTargetXp = xpNeeded;
                xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
                xpBar.fillAmount = (float)currentXp / (float)nextTargetXp;
            }
        }

        if (type == "gold")
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + value);
            goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();

        }

        if (type == "cash")
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + value);
            cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }

        if (type == "score")
        {
            // player_score is not seeded by setDefaultGamePrefs; GetInt returns 0 for a missing
            // key, so scoring starts from 0.
            PlayerPrefs.SetInt("player_score", PlayerPrefs.GetInt("player_score") + value);
            scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
        }
    }

    void Start()
    {
        // Writing the gems value back creates the key with 0 when it is missing.
        PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems"));
        GemsTxt.text = PlayerPrefs.GetInt("Gems").ToString();

        // Hands this controller to the GameDataReader singleton, which must already exist when
        // Start runs.
        GameDataReader.Instance.menuController = this;

        new GameConstants();

        // Defaults go in before the level table is read, because readingXmlData looks up the
        // stored level, and on a first launch that lookup would otherwise search for xp_0.
        setDefaultGamePrefs();

        TextAsset asset = Resources.Load("CustomData/PlayerLevels") as TextAsset;
        readingXmlData(asset.text);

        // Hides every task entry until a Tasks button opens one.
        OpenTask(string.Empty);

        // Each call with 0 only redraws from saved values; xp comes after the table read so that
        // its target is already known.
        setHeaderUI("cash", 0);
        setHeaderUI("gold", 0);
        setHeaderUI("lvl", 0);
        setHeaderUI("score", 0);
        setHeaderUI("xp", 0);
        UpdateEnergy(0);
        // GameStatus picks the entry screen: after a game, mission selection opens with a result
        // panel on top; otherwise SetInitialReference picks by progress.
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            OpenMenu("MissionSelection");
            GameObject gameUpMenu = Instantiate(GameUp);
            gameUpMenu.name = "GameUp Menu";
            gameUpMenu.transform.SetParent(this.gameObject.transform, false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            OpenMenu("MissionSelection");
            GameObject gameOverMenu = Instantiate(GameOver);
            gameOverMenu.name = "GameUp Menu";
            gameOverMenu.transform.SetParent(this.gameObject.transform, false);

        }
        else
        {            
            SetInitialReference();
        }

        // With vSyncCount at 0, the frame rate follows Application.targetFrameRate instead of the
        // display refresh.
        QualitySettings.vSyncCount = 0;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowBanner();
        }
    }

    /// <summary>
    /// SetInitialReference checks only that this key exists, not its value.
    /// </summary>
    public void DisableTutorialPopUp()
    {
        PlayerPrefs.SetString("Tutorial_Guide_PopUp", "Set");
        TutorialGuidePopUp.SetActive(false);
    }

    /// <summary>
    /// Picks the first menu from saved progress. With no completed level it seeds both completion
    /// keys and opens the main menu. With a completed level but not the second, it opens character
    /// selection and shows the tutorial guide until dismissed. Otherwise it opens mission
    /// selection.
    /// </summary>
    void SetInitialReference()
    {
        if (!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet"))
        {
            PlayerPrefs.SetString("Level_Completed", "NotSet");
            PlayerPrefs.SetString("Level2_Completed", "false");
            OpenMenu("MainMenu");
        }
        else if (!PlayerPrefs.GetString("Level2_Completed").Equals("true"))
        {
            OpenMenu("CharacterSelection");
            if (!PlayerPrefs.HasKey("Tutorial_Guide_PopUp"))
            {
                TutorialGuidePopUp.SetActive(true);
            }
        }
        else
        {
            OpenMenu("MissionSelection");
        }
    }


    void OnEnable()
    {
        // Both reward effects start stopped; UpdateCash and UpdateGold play them and Update stops
        // each one when its count finishes.
        CashEffect.Stop();
        GoldEffect.Stop();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // No second exit prompt opens while a popup or a loading screen exists.
            if (!FindObjectOfType<PopUp>() && !FindObjectOfType<Loading>())
            {
                GameObject pop = Instantiate(popup);
                pop.name = "Exit";
                pop.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
                pop.GetComponent<RectTransform>().SetParent(this.transform, false);
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.OnExitScreen();
                    AdsManager.Instance.SetEvent("exit");
                }
            }
        }

        if (isCounter)
        {
            // Both timers run once any count has started; the 0.0001 s threshold is passed on
            // practically every frame, so each counter rises by 10 per frame.
            timerCash += Time.deltaTime;
            timerGold += Time.deltaTime;

            if (isCashUpdated)
            {
                if (timerCash >= 0.0001f)
                {
                    timerCash = 0;
                    cashCurrent += 10;
                    cashTxt.color = Color.cyan;
                    cashTxt.text = cashCurrent.ToString();
                }
                // With 1000 saved and UpdateCash(55), the text shows 1010 up to 1050. On the sixth
                // frame the count reaches 1060, and setHeaderUI saves 1055 and writes that
                // instead.
                if (cashCurrent >= cashTarget)
                {
                    isCashUpdated = false;
                    setHeaderUI("cash", cashValue);
                    cashTxt.color = Color.white;
                    // Clearing the pending amount lets the next UpdateCash start from the newly
                    // saved total.
                    cashTarget = 0;
                    cashValue = 0;
                    CashEffect.Stop();
                }
            }

            if (isGoldUpdated)
            {
                if (timerGold >= 0.0001f)
                {
                    timerGold = 0;
                    goldCurrent += 10;
                    goldTxt.color = Color.cyan;
                    goldTxt.text = goldCurrent.ToString();
                }
                // Mirrors the cash count above.
                if (goldCurrent >= goldTarget)
                {
                    isGoldUpdated = false;
                    setHeaderUI("gold", goldValue);
                    goldTxt.color = Color.white;
                    goldTarget = 0;
                    goldValue = 0;
                    GoldEffect.Stop();
                }
            }
        }

        // Fades advance 10 alpha units per second, so a full fade in or out takes 0.1 s.
        if (currentAlphaObj && currentAlphaObj.alpha != nextTargetAlpha)
        {
            currentAlphaObj.alpha = Mathf.MoveTowards(currentAlphaObj.alpha, nextTargetAlpha, Time.deltaTime * 10);
        }
        if (preAlphaObj && preAlphaObj.alpha != preTargetAlpha)
        {
            preAlphaObj.alpha = Mathf.MoveTowards(preAlphaObj.alpha, preTargetAlpha, Time.deltaTime * 10);
        }
    }

    /// <summary>
    /// Activates only the task object whose name equals name, so an unknown or empty name hides all
    /// of them.
    /// </summary>
    public void OpenTask(string name)
    {
        foreach (GameObject task in Tasks)
        {
            task.SetActive(task.name == name);
        }
    }

    /// <summary>
    /// Sets the header title, shows the matching 3D objects, fades in the menu named name and fades
    /// out any other menu that is visible.
    /// </summary>
    public void OpenMenu(string name)
    {
        // Names not listed here, MoreGames included, keep the previous header text.
        if (name.Equals("MainMenu"))
        {
            UserName.text = "MAIN MENU";
        }
        else if (name.Equals("MissionSelection"))
        {
            UserName.text = "MISSION SELECTION";
        }
        else if (name.Equals("SkinPage"))
        {
            UserName.text = "SKIN SELECTION";
        }
        else if (name.Equals("CharacterSelection"))
        {
            UserName.text = "CHARACTER SELECTION";
        }
        else if (name.Equals("Settings"))
        {
            UserName.text = "SETTINGS MENU";
        }
        else if (name.Equals("MoreGames"))
        {
        }

        Enable3dObjects(name);

        // A menu still fading out from the previous call ends its fade at once.
        if (preAlphaObj)
            preAlphaObj.alpha = preTargetAlpha;
        // A name that matches nothing in Menues leaves currentAlphaObj pointing at the previous
        // menu.
        foreach (GameObject menu in Menues)
        {
            if (menu.name == name)
            {
                CanvasGroup temp = menu.GetComponent<CanvasGroup>();
                currentAlphaObj = temp;
                nextTargetAlpha = 1;

                temp.interactable = true;
                temp.blocksRaycasts = true;
            }
            else
            {
                // Any visible menu is faded out, including one still part-way through its fade in.
                if (menu.GetComponent<CanvasGroup>().alpha > 0)
                {
                    // preAlphaObj holds one CanvasGroup, so when several menus are visible each
                    // one stops taking input, but only the last in Menues order is animated to 0.
                    CanvasGroup temp = menu.GetComponent<CanvasGroup>();
                    preAlphaObj = temp;
                    preTargetAlpha = 0;

                    temp.interactable = false;
                    temp.blocksRaycasts = false;
                }
            }
        }
    }

    void DisableAll()
    {
        foreach (GameObject g in ObjectsOnCanvas)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every canvas object, then shows the ones named for the menu. MainMenu,
    /// CharacterSelection and SkinPage each have their own, and any other menu uses the object
    /// named F_k. When no object carries the chosen name, all of them stay hidden.
    /// </summary>
    void Enable3dObjects(string Menu)
    {
        DisableAll();
        string name = "F_k";
        switch (Menu)
        {
            case "MainMenu":
                name = "Girl";
                break;
            case "CharacterSelection":
                name = "AllPlayers";
                break;
            case "SkinPage":
                name = "GunSkined";
                break;
        }

        foreach (GameObject g in ObjectsOnCanvas)
        {
            if (g.gameObject.name.Equals(name))
            {
                g.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts on the first menu in Menues whose alpha is exactly 1 and opens its parent screen; the
    /// main menu raises the exit prompt instead. While a fade runs, no menu may be at 1, so the
    /// press can do nothing. continue skips unlisted names so the search goes on, and break ends it
    /// after a handled menu.
    /// </summary>
    public void Back()
    {
        foreach (GameObject menu in Menues)
        {
            if (menu.GetComponent<CanvasGroup>().alpha == 1)
            {
                if (menu.name == "MainMenu")
                {
                    // Only an object named Exit blocks this prompt, not every PopUp.
                    if (!GameObject.Find("Exit") && !FindObjectOfType<Loading>())
                    {
                        GameObject pop = Instantiate(popup);
                        pop.name = "Exit";
                        pop.GetComponent<RectTransform>().SetParent(this.transform, false);
                        pop.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
                        if (AdsManager.Instance)
                        {
                            AdsManager.Instance.OnExitScreen();
                            AdsManager.Instance.SetEvent("exit");
                        }
                    }


                }
                else if (menu.name == "MissionSelection")
                {
                    OpenMenu("MapSelection");
                }
                else if (menu.name == "Tasks")
                {
                    OpenMenu("MainMenu");
                }
                else if (menu.name == "CharacterSelection")
                {
                    OpenMenu("MissionSelection");
                }
                else if (menu.name == "SkinPage")
                {
                    OpenMenu("CharacterSelection");
                }
                else if (menu.name == "MoreGames")
                {
                    OpenMenu("MainMenu");
                }
                else if (menu.name == "Settings")
                {
                    if (AdsManager.Instance)
                    {
                        AdsManager.Instance.OnSettingsScreen();
                        AdsManager.Instance.SetEvent("setting");
                    }
                    OpenMenu("MainMenu");
                }
                else if (menu.name == "MapSelection")
                {
                    OpenMenu("MainMenu");
                }
                else
                {
                    continue;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Starts the count-up; the saved total changes only when the count reaches the target in
    /// Update. An increase made while a count is running is added to the pending one.
    /// </summary>
    public void UpdateCash(int inc)
    {
        isCounter = true;
        cashCurrent = PlayerPrefs.GetInt("total_cash");
        // With 1000 saved, UpdateCash(50) sets target 1050 and pending 50. A second UpdateCash(30)
        // before the count ends restarts the display at 1000 with target 1080 and pending 80.
        cashTarget = PlayerPrefs.GetInt("total_cash") + cashValue + inc;
        isCashUpdated = true;
        cashValue += inc;
        CashEffect.Play();
    }
    public void UpdateGold(int inc)
    {
        isCounter = true;
        goldCurrent = PlayerPrefs.GetInt("total_gold");
        goldTarget = PlayerPrefs.GetInt("total_gold") + goldValue + inc;
        goldValue += inc;
        isGoldUpdated = true;
        GoldEffect.Play();
    }

    /// <summary>
    /// Keeps stored energy within 0..total_energy, so 8 of 10 plus 5 gives 10, then redraws the
    /// bar.
    /// </summary>
    public void UpdateEnergy(int inc)
    {
        TotalEnergy = PlayerPrefs.GetInt("total_energy");
        PlayerPrefs.SetInt("curr_energy", Mathf.Clamp(PlayerPrefs.GetInt("curr_energy") + inc, 0, TotalEnergy));
        currentEnergy = PlayerPrefs.GetInt("curr_energy");
        energyBar.fillAmount = (float)currentEnergy / (float)TotalEnergy;
    }

    public void UpdateXP(int inc)
    {
        setHeaderUI("xp", inc);
    }

    public void UpdateLevel(int inc)
    {
        // The message shows inc itself, the number of levels added, not the new level.
        callback.text = "Level " + inc + " Up";
        setHeaderUI("lvl", inc);
    }

    public void UpdateScore(int inc)
    {
        setHeaderUI("score", inc);
    }

    /// <summary>
    /// Deducts at once without the count-up and redraws. When cost exceeds the saved total, nothing
    /// changes and false is returned. A pending count still adds its amount later in Update.
    /// </summary>
    public bool buyFromCash(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - cost);
            setHeaderUI("cash", 0);
            return true;
        }

        return false;
    }

    public bool buyFromGold(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - cost);
            setHeaderUI("gold", 0);
            return true;
        }

        return false;
    }

    public void NextMap()
    {
        // Stops at the last entry of mapDetails; GPSeason is written only for indexes 0 and 1, so
        // other maps leave it as it was.
        if (MenuController.currentMap < mapDetails.Length - 1)
        {
            MenuController.currentMap++;
            mapDetailsText.text = mapDetails[currentMap];

            if (MenuController.currentMap == 0)
            {
                PlayerPrefs.SetString("GPSeason", "Glasgow");
            }
            else if (MenuController.currentMap == 1)
            {
                PlayerPrefs.SetString("GPSeason", "Favela");
            }
        }
    }

    public void PreviousMap()
    {
        if (MenuController.currentMap > 0)
        {
            MenuController.currentMap--;
            mapDetailsText.text = mapDetails[currentMap];
        }

        // Runs even when the index was already 0 and did not move.
        if (MenuController.currentMap == 0)
        {
            PlayerPrefs.SetString("GPSeason", "Glasgow");
        }
        else if (MenuController.currentMap == 1)
        {
            PlayerPrefs.SetString("GPSeason", "Favela");
        }
    }
}
