/*
 * Runs one level, keeping a static instance that pickable items and other scripts reach, setting
 * up music and extra audio sources on wake, and routing kills, score and item pickups to the level
 * manager and user data. A level ends through MissionComplete or MissionFailed, whose flags let
 * only the first outcome start its coroutine. Both coroutines play status audio, tween popups, add
 * a random score and bonus saved to preferences, and spawn a loading screen for the main menu. The
 * success path also advances stored series progress. Kills with a position spawn a hidden reward
 * that is revealed two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ah_InGameController : MonoBehaviour {
    public    int             MaximumPeopleSpawn;
    public    int             totalSpawnerOnScreen;

    public    ah_LevelManager levelManager;
    public    ah_UserDataController userDataComponent;

    public    ah_ItemPickable ItemPickableComponent;

    [HideInInspector]
    public string PickableItemName;
    public GameObject ItemPickableButton;

    public    GameObject    CanvasObject;
    public    GameObject    Player;
    public    Transform     PlayerTransform;

    public    GameObject    RewardPrefab;
    private   AudioSource   rewardCollectSound;
    public    AudioClip     rewardCollectClip;
    public    AudioClip     click;

    public    GameObject    StarterPopUp;
    public    Text          StarterPopText;
    public    GameObject    PopContinueBtn;

    public    GameObject    pauseMenu;
    public    GameObject    LoadingObj;

    public    GameObject    MissionStatusPopUp;
    public    string[ ]     MissionStatus;
    public    string[ ]     MissionCompleteMsg;
    public    string[ ]     MissionFailedMsg;
    public    GameObject[ ] StarsActive;
    public    Text          LevelStatusText;
    public    Text          LevelStatusMsg;

    private AudioSource LevelAudio;
    private AudioSource LevelStatusTypeWrite;
    
    public  AudioClip[ ] LevelStatusAudios;
    public AudioClip LevelSound , typeWriteAudio;

    public AudioSource Musics;
    public AudioClip gameplaySound1 , gameplaySound2;


    public    int           LevelNo;
    public    bool          levelStarted;
    public    bool          levelFailed;
    public    bool          levelComplete;

    Queue<GameObject> Rewards = new Queue<GameObject>();
    /// <summary>
    /// Running totals for this controller's lifetime; addScoreBonus writes these totals, not the
    /// increments, to preferences.
    /// </summary>
    int myScore = 0 , myBonus = 0;

    // [ Singleton ] setup its properties    
    static ah_InGameController _Instance     = null;
    /// <summary>
    /// Set in Awake to the most recently woken instance; null before any controller has woken.
    /// </summary>
    public static ah_InGameController Instance {
        get {
            return _Instance;
        }
    }

    public void GamePlaySound ( int i ) {

        // Only the value 2 selects the second track and starts playback; any other value only
        // swaps the clip.
        if ( i == 2 ) {
            Musics.clip = gameplaySound2;
            Musics.Play();
        }
        else {
            Musics.clip = gameplaySound1;
        }
    }

    // [ Monobehaviour Callback: Awake ] ---------------------------------------
    void Awake ( ) {
        _Instance = this;

        // validate the game components
        if ( !CanvasObject ) {
            CanvasObject = GameObject.FindGameObjectWithTag("MainCanvas");
        }

        if ( !Player ) {
            Player = GameObject.FindWithTag("Player");
        }

        if ( AdsManager.Instance ) {
            AdsManager.Instance.HideBanner();
        }

        // Two extra sources let level cues and typewriter ticks play without cutting each other
        // off or interrupting the music.
        LevelAudio = gameObject.AddComponent<AudioSource>();
        LevelStatusTypeWrite = gameObject.AddComponent<AudioSource>();

        // Music plays only when the stored "Musics" preference is exactly "True"; an unset key
        // reads as an empty string, so the music is stopped.
        if ( PlayerPrefs.GetString("Musics").Equals("True") ) {
            Musics.loop = true;
            Musics.Play();
        }
        else {
            Musics.Stop();
        }
    }

    void Start ( ) {
        // Created here rather than in Awake, so PlayRewardCollectSound must not run before this
        // object's Start.
        rewardCollectSound = gameObject.AddComponent<AudioSource>();
    }

    public void ChangeFightingID ( int id ) {
        userDataComponent.SetThisFightID(id);
    }
    public void SetIDToCombo ( ) {
        userDataComponent.SetIdToCombo();
    }

    /// <summary>
    /// Types MissionStatus[LevelNo] at one character per 0.02 seconds, so a 50-character message
    /// takes about one second, then pops in the continue button; LevelNo must be a valid index into
    /// MissionStatus.
    /// </summary>
    public IEnumerator ShowStarterPopUp( ) {

        PopContinueBtn.SetActive(false);
        StarterPopUp.SetActive(true);
        StarterPopText.text = string.Empty;
        var msg = MissionStatus[ LevelNo ];
        foreach ( char letter in msg.ToCharArray() ) {
            StarterPopText.text += letter;
            // A tick starts only when the previous one has finished, so ticks never stack during
            // fast typing.
            if ( !LevelStatusTypeWrite.isPlaying ) {
                LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
            }
            yield return new WaitForSeconds(0.02f);
        }

        // The button starts at double size and eases back to normal size over 0.5 seconds with a
        // slight overshoot.
        PopContinueBtn.transform.localScale = Vector3.one * 2;
        PopContinueBtn.SetActive(true);
        LeanTween.scale(PopContinueBtn.gameObject, Vector3.one , 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return null;
    }

    //Level Pause
    public void PauseBtn ( ) {
        if ( PlayerPrefs.GetString("Sounds").Equals("True") ) {
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        // A new pause menu is created on each call and parented to the canvas with
        // worldPositionStays false, so it keeps its own UI layout.
        GameObject pauseMenuObj = Instantiate(pauseMenu);
        pauseMenuObj.transform.SetParent(CanvasObject.transform , false);
        pauseMenuObj.name = "PauseMenu";
        if ( AdsManager.Instance ) {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Pause Menu");
        }
        // A time scale of 0 halts scaled time, so physics and WaitForSeconds delays freeze until
        // the scale is raised again.
        Time.timeScale = 0;
    }

    // Collect Item
    public void CollectItem ( ) {
        // Uses the name and component stored by the item most recently touched; the button is
        // hidden because that item is destroyed.
        userDataComponent.ItemPickedUp(PickableItemName);
        ItemPickableComponent.DestoryThis();
        ItemPickableButton.SetActive(false);
    }

    //Mission Completed
    public void MissionComplete ( ) {
        // Both flags are checked so a level that has already failed cannot also complete, and a
        // second call does not start the coroutine twice.
        if ( !levelFailed && !levelComplete ) {
            levelComplete = true;
            StartCoroutine(OnGameUp());
        }
    }

    //Mission Fail
    public void MissionFailed ( ) {
        if ( !levelFailed && !levelComplete ) {
            levelFailed = true;
            StartCoroutine(OnGameOver());
        }
    }

    //Players Kill
    public void PlayerKill ( string killType , Transform peoplePos = null ) {
        if ( peoplePos != null ) {
            GameObject Reward = Instantiate(
            RewardPrefab ,
            peoplePos.transform.position ,
            Quaternion.identity);
            Reward.SetActive(false);
            // Rewards are queued in kill order, so each delayed call shows its own kill's reward.
            Rewards.Enqueue(Reward);
            Invoke("ShowRewardWithDelay" , 2);
        }
        // The kill type reaches the level manager whether or not a reward was spawned.
        levelManager.UpdateKill(killType);
    }

    public void ShowRewardWithDelay ( ) {
        Rewards.Dequeue().SetActive(true);
    }

    // Score and Bonus
    public void addScoreBonus ( int score , int bonus ) {
        // Totals accumulate across calls, e.g. 50 then 60 points store 110 under
        // "PlayerGameScore", overwriting any earlier saved value.
        myScore = myScore + score;
        myBonus = myBonus + bonus;
        PlayerPrefs.SetInt("PlayerGameScore" , myScore);
        PlayerPrefs.SetInt("LevelBonus" , myBonus);
    }


    // [ Level Status - functions ] --------------------------------------------

    // Get the player game object
    public GameObject GetPlayer ( ) {
        if ( Player != null ) {
            return Player;
        }
        return null;
    }

    public void PlayRewardCollectSound ( ) {
        if ( rewardCollectClip != null ) {
            rewardCollectSound.PlayOneShot(rewardCollectClip);
        }
        // Adds 20 to the stored cash on each call; an unset key reads as 0, so the first call
        // stores 20.
        PlayerPrefs.SetInt("total_cash" , PlayerPrefs.GetInt("total_cash") + 20);
    }

    public void HideBanner ( ) {
        if ( AdsManager.Instance ) {
            AdsManager.Instance.HideBanner();
        }
    }

    // Display the Status of the Level
    public IEnumerator OnGameOver ( ) {
        // The two-second wait runs on scaled time, so it is held while Time.timeScale is 0.
        yield return new WaitForSeconds(2);
        PlayerPrefs.SetString("GameStatus" , "GameOver");
        Musics.Stop();
        Musics.loop = false;
        Musics.volume = 1;
        Musics.PlayOneShot(LevelStatusAudios[ 1 ]);
        LevelStatusText.gameObject.SetActive(false);
        LevelStatusMsg.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        LevelAudio.PlayOneShot(LevelSound);
        MissionStatusPopUp.SetActive(true);
        LeanTween.move(MissionStatusPopUp.GetComponent<RectTransform>() , Vector3.zero , 0.5f).setEase(LeanTweenType.easeInOutBack);
        yield return new WaitForSeconds(1);
        LevelAudio.PlayOneShot(LevelSound);
        LevelStatusText.transform.localScale = Vector3.one * 2;
        LevelStatusText.gameObject.SetActive(true);
        LevelStatusText.text = "Game Over";
        LeanTween.scale(LevelStatusText.gameObject , Vector3.one , 0.5f).setEase(LeanTweenType.easeOutBack);
        // Integer Range excludes its upper bound, so this yields 0 to Length minus 2 stars; with 3
        // entries it gives 0 or 1, shown one at a time half a second apart.
        int randomStars = Random.Range(0 , StarsActive.Length - 1);
        int storingStars = 0;
        while ( randomStars > 0 ) {
            StarsActive[ storingStars ].SetActive(true);
            LeanTween.move(StarsActive[ storingStars ].GetComponent<RectTransform>() , Vector3.zero , 0.5f).setEase(LeanTweenType.easeInOutBack);
            LevelAudio.PlayOneShot(LevelSound);
            yield return new WaitForSeconds(0.5f);
            randomStars--;
            storingStars++;
        }
        LevelStatusMsg.gameObject.SetActive(true);
        // LevelNo must index MissionFailedMsg; the message is typed at 0.02 seconds per character
        // with the same tick rule as the starter popup.
        var msgMissionFailed = MissionFailedMsg[ LevelNo ];
        foreach ( char letter in msgMissionFailed.ToCharArray() ) {
            LevelStatusMsg.text += letter;
            if ( !LevelStatusTypeWrite.isPlaying ) {
                LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
            }
            yield return new WaitForSeconds(0.02f);
        }

        // Range(25, 50) gives a bonus of 25 to 49 and Range(50, 75) gives a score of 50 to 74,
        // both added to this controller's running totals.
        int randomBonus = Random.Range(25 , 50);
        int randomScore = Random.Range(50 , 75);
        addScoreBonus(randomScore , randomBonus);
        yield return new WaitForSeconds(2);
        LoadingScreen("MainMenu");
        yield return null;
    }

    // Display the Status of the Level
    IEnumerator OnGameUp ( ) {

        // Every hostage of the current level entry is released before the completion UI shows.
        if ( levelManager.TotalLevel[ levelManager.currentLevel ].HostagesToRescue.Length > 0 ) {
            for ( int i = 0 ; i < levelManager.TotalLevel[ levelManager.currentLevel ].HostagesToRescue.Length ; i++ ) {
                levelManager.TotalLevel[ levelManager.currentLevel ].HostagesToRescue[ i ].GetComponent<HostageController>().ReleaseHostage();
            }
        }

        UIController.Instance.ShowMissionCompleted();
        PlayerPrefs.SetString("GameStatus" , "GameUp");
        Musics.Stop();
        Musics.volume = 1;
        Musics.loop = false;
        Musics.PlayOneShot(LevelStatusAudios[ 0 ]);
        yield return new WaitForSeconds(1);
        LevelAudio.PlayOneShot(LevelSound);
        yield return new WaitForSeconds(1.5f);
        LevelAudio.PlayOneShot(LevelSound);
        float health = FindObjectOfType<FPSPlayer>().hitPoints;
        int randomStars = 0;
        if ( health > 100 ) {
            randomStars = 3;
        }
        else if ( health > 50 ) {
            randomStars = 2;
        }
        else {
            randomStars = 1;
        }
        var msg = MissionCompleteMsg[ LevelNo ];

        // Progress keys combine the stored season and series names with "_Level" or "_LevelComp".
        if ( PlayerPrefs.GetString("GPSeries") == "Daily" ) {
            GameConstants.setDailyMission("Done");
            // The completion time is saved as DateTime.ToBinary text, and 86400 seconds is one day
            // of remaining time.
            PlayerPrefs.SetString("DailyMissionTime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400.0f);

            // Below level 5, the completed counter moves up by one only when it is exactly one
            // ahead of the level, e.g. level 3 with completed 4 becomes 5; otherwise it stays as
            // it is. At level 5 or more it is reset to 2.
            if ( PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 5 ) {
                if ( PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1 ) {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp" ,PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                    
                }
            }
            else {
                PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp" , 2);
            }
        }
        else if ( PlayerPrefs.GetString("GPSeries") == "Support" ) {
            GameConstants.setGameContracts();
            // Same rule as the daily series, but with a limit of 25 levels.
            if ( PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 25 ) {
                if ( PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1 ) {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp" , PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            }
            else {
                PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp" , 2);
            }
        }
        else if(PlayerPrefs.GetString("GPSeries") == "Primary"){
            // Primary uses the 25-level limit without a reset branch, so at 25 or more nothing
            // changes.
            if(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 25){
                 if ( PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1 ) {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp" , PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            }
        }
        // Success awards a bonus of 75 to 149 and a score of 100 to 249, since both upper bounds
        // are exclusive.
        int randomBonus = Random.Range(75 , 150);
        int randomScore = Random.Range(100 , 250);
        addScoreBonus(randomScore , randomBonus);
        // Unlike the failure path, the loading screen is spawned right away rather than after a
        // two-second pause.
        LoadingScreen("MainMenu");
        yield return null;
    }

    // Loading Screen
    public void LoadingScreen ( string SceneName ) {
        // The loading prefab must have a Loading component, which receives the target scene name
        // before the prefab is parented to the canvas.
        GameObject loadingObj = Instantiate(LoadingObj);
        loadingObj.GetComponent<Loading>().levelName(SceneName);
        loadingObj.transform.SetParent(CanvasObject.transform , false);
    }

    /// <summary>
    /// Strips every MonoBehaviour on the target and its children, then the collider, rigidbody and
    /// animator of the root object only; a null target is ignored. Destroy takes effect at the end
    /// of the frame.
    /// </summary>
    void DestroyPlayerComponents ( GameObject target ) {
        if ( !target ) {
            return;
        }

        MonoBehaviour[ ] monoComponent = target.GetComponentsInChildren<MonoBehaviour>();

        for ( int i = 0 ; i < monoComponent.Length ; i++ ) {
            Destroy(monoComponent[ i ]);
        }

        // delete collider
        Collider collider = target.GetComponent<Collider>();
        if ( collider != null ) {
            Destroy(collider);
        }

        // delete rigidbody
        Rigidbody rigidbody = target.GetComponent<Rigidbody>();
        if ( rigidbody != null ) {
            Destroy(rigidbody);
        }

        // delete animator
        Animator animator = target.GetComponent<Animator>();
        if ( animator != null ) {
            Destroy(animator);
        }
    }
}
