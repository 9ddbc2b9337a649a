/*
 * Runs the end-of-level result screen and pays out its rewards. Start reads "GameStatus" from
 * PlayerPrefs and starts one coroutine: ShowMissionComplete for "GameUp" or GameOver for
 * "GameOver". Each coroutine reveals panels one after another with a scale tween from 2x to 1x and
 * counts numbers up frame by frame. The reward amounts are read from PlayerPrefs keys set
 * elsewhere; collectReward or Continue passes them to the MenuController, then reset deletes those
 * keys and destroys this object. The double-reward button shows a rewarded ad, and its callback
 * raises counter, which multiplies what collectReward pays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUp : MonoBehaviour {

    /// <summary>
    /// Multiplier for the payout in collectReward and for the texts in doubleReward. It starts at 1
    /// and each "completed" ad result adds one, so two successful ads give 3x, not 4x.
    /// </summary>
    int counter = 1;
    public GameObject Title;
    public GameObject ScoreObject;
    public GameObject BonusObject;
    public GameObject RewardPanel;
    public GameObject ContinueBtn;
    public GameObject DoubleRewardBtn;
    /// <summary>
    /// Start overwrites this with FindObjectOfType, so any Inspector assignment is replaced by
    /// whatever MenuController is found.
    /// </summary>
    public MenuController GameC; 
    public Text LevelRewardCash;
    public Text LevelRewardGold;
    public Text BonusRewardCash;
    public Text XPReward;
    public Text XPNeededTxt;
	public Text LvLTxt;
    public Text ScoreTxt;
    public int cashreward;
    public int goldreward;
    public int bonus;
    public int xp;
    public int score;
    string series;
    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;

    public int xpBoost;
    public int targetXp;
    bool isBoost;
    /// <summary>
    /// totalScore, totalBonus and TotalCashReward hold the values shown so far, and each count-up
    /// loop runs until its value equals the target. tempVal is one float accumulator shared by all
    /// three loops.
    /// </summary>
    int totalScore;
    int totalBonus;
    int TotalCashReward;
    float tempVal;
    public GameObject messageBox;
    public AudioSource audioSource;
    public AudioSource audioSource2;
    public AudioClip LevelTitle;
    public AudioClip hitSound;
    public AudioClip TypeWriteSound;

    private void OnEnable()
    {
        if(LvLParticles != null)
        {
            // Passing true also stops the particle systems on child objects.
            LvLParticles.Stop(true);
        }
    }


    float timer;
    /// <summary>
    /// Runs as a coroutine started from Start and must not be called as a plain method. It hides
    /// every element, then reveals the title, score, bonus, reward panel, continue button and
    /// double-reward button in that order, with fixed waits between them.
    /// </summary>
    public IEnumerator ShowMissionComplete(int score,  int bonus, int RewardCash)
    {
        ScoreObject.SetActive(false);
        BonusObject.SetActive(false);
        RewardPanel.SetActive(false);
        ContinueBtn.SetActive(false);
        DoubleRewardBtn.SetActive(false);
        yield return new WaitForSeconds(1f);
        audioSource.PlayOneShot(LevelTitle);
        Title.transform.localScale = Vector3.one * 2;
        Title.SetActive(true);
        LeanTween.scale(Title, Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack);
        audioSource.PlayOneShot(hitSound);
        yield return new WaitForSeconds(0.5f);
        ScoreObject.transform.localScale = Vector3.one * 2;
        ScoreObject.SetActive(true);
        LeanTween.scale(ScoreObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        
        // If score is 0 this loop is skipped, because totalScore starts at 0.
        while(totalScore != score)
        {
            // The typewriter clip plays on audioSource2 only on frames when audioSource is silent,
            // so it waits until the title and hit one-shots have finished.
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }

            // MoveTowards moves at most 700 units per second and stops exactly on the target, so
            // the int cast eventually equals score and the loop ends. Example: a score of 1400
            // takes about 2 seconds at any frame rate.
            tempVal = Mathf.MoveTowards(tempVal, score, 700 * Time.deltaTime);
            totalScore =(int)tempVal;
            ScoreTxt.text = totalScore.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(hitSound);
        BonusObject.transform.localScale = Vector3.one * 2;
        BonusObject.SetActive(true);
        LeanTween.scale(BonusObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        // Resetting the accumulator makes the bonus count from 0 instead of from the score just
        // reached.
        tempVal = 0;
        while (totalBonus != bonus)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }

            tempVal = Mathf.MoveTowards(tempVal, bonus, 700 * Time.deltaTime);
            totalBonus =(int) tempVal;
            BonusRewardCash.text =totalBonus.ToString();
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(hitSound);
        RewardPanel.transform.localScale = Vector3.one * 2;
        RewardPanel.SetActive(true);
        LeanTween.scale(RewardPanel, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        tempVal = 0;
        while (TotalCashReward != RewardCash)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            tempVal = Mathf.MoveTowards(tempVal, RewardCash, 700 * Time.deltaTime);
            TotalCashReward =(int) tempVal;
            LevelRewardCash.text = TotalCashReward.ToString();
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(hitSound);
        ContinueBtn.transform.localScale = Vector3.one * 2;
        ContinueBtn.SetActive(true);
        LeanTween.scale(ContinueBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(hitSound);
        DoubleRewardBtn.transform.localScale = Vector3.one * 2;
        DoubleRewardBtn.SetActive(true);
        LeanTween.scale(DoubleRewardBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);


        // The "RemoveAdsPopUp" key is created as 0 on the first completion. After that each
        // completion adds one and sets it back to 0 on reaching 3, so the stored value cycles 0,
        // 1, 2, 0.
        if (!PlayerPrefs.HasKey("RemoveAdsPopUp"))
        {
            PlayerPrefs.SetInt("RemoveAdsPopUp", 0);
        }
        else
        {

            int countPop = PlayerPrefs.GetInt("RemoveAdsPopUp");
            countPop++;
            PlayerPrefs.SetInt("RemoveAdsPopUp", countPop);

            if (countPop >= 3)
            {
                PlayerPrefs.SetInt("RemoveAdsPopUp", 0);
            }
            else
            {
                print("Level Completed jordan");
            }

        }

        yield return null;

    }
    
    /// <summary>
    /// Has the same reveal-and-count pattern as ShowMissionComplete but no reward panel or
    /// double-reward button, and no pause before the bonus appears. After the continue button
    /// appears it reports the failure to AdsManager.
    /// </summary>
    public IEnumerator GameOver(int score, int bonus)
    {
        Title.SetActive(false);
        ScoreObject.SetActive(false);
        BonusObject.SetActive(false);
        ContinueBtn.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(LevelTitle);
        Title.transform.localScale = Vector3.one * 2;
        Title.SetActive(true);
        LeanTween.scale(Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(hitSound);
        ScoreObject.transform.localScale = Vector3.one * 2;
        ScoreObject.SetActive(true);
        LeanTween.scale(ScoreObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        while (totalScore != score)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            tempVal = Mathf.MoveTowards(tempVal, score, 700 * Time.deltaTime);
            totalScore = (int)tempVal;
            ScoreTxt.text = totalScore.ToString();
            yield return null;
        }
        BonusObject.transform.localScale = Vector3.one * 2;
        BonusObject.SetActive(true);
        LeanTween.scale(BonusObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        tempVal = 0;
        while (totalBonus != bonus)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            tempVal = Mathf.MoveTowards(tempVal, bonus, 700 * Time.deltaTime);
            totalBonus = (int)tempVal;
            BonusRewardCash.text = totalBonus.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(hitSound);
        ContinueBtn.transform.localScale = Vector3.one * 2;
        ContinueBtn.SetActive(true);
        LeanTween.scale(ContinueBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        // The Unity object truth test skips these calls when no AdsManager instance exists or it
        // has been destroyed.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameFail();
            AdsManager.Instance.SetEvent(" Game fail");
        }

        yield return null;
    }
	/// <summary>
	/// Creates the review keys on first run and then picks the coroutine. Any other GameStatus,
	/// including a missing key read as an empty string, starts neither coroutine.
	/// </summary>
	void Start () {

        if (!PlayerPrefs.HasKey("Review"))
        {
            PlayerPrefs.SetString("Review", "NotDone");
        }

        if (!PlayerPrefs.HasKey("ReviewCount"))
        {
            PlayerPrefs.SetInt("ReviewCount", 0);
        }

        GameC = FindObjectOfType<MenuController>();
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            StartCoroutine(ShowMissionComplete(PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus"), PlayerPrefs.GetInt("CashReward")));
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            StartCoroutine(GameOver(PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus")));
        }
       
        // Counts every opening of the result screen, including failed levels. Reset compares this
        // count with 2 to decide whether to show the review popup.
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount")+1);

        // The completion ad calls run only for a completed level. A failed level reports through
        // the GameOver coroutine.
        if (AdsManager.Instance && PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            AdsManager.Instance.OnGameComplete();

            AdsManager.Instance.ShowRemoveAdsPopUp();
            AdsManager.Instance.SetEvent("Game completed");
        }
    }


    public void collectReward()
    {
        // Cash (the stored cash reward plus the level bonus), gold and score are multiplied by
        // counter, as doubleReward shows them; XP is paid as stored.
        GameC.UpdateCash((PlayerPrefs.GetInt("CashReward") + PlayerPrefs.GetInt("LevelBonus")) * counter);
        // Example: CashReward 100, LevelBonus 50 and counter 2 pay (100 + 50) * 2 = 300 cash.
        GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward") * counter);
        GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore") * counter);
        // The game-over flag is cleared before reset destroys this screen.
        GamePlayController.isOver = false;
        reset();
    }


    /// <summary>
    /// msg is the name of the ad result enum, passed in by the callback. Only "completed" raises
    /// counter and rewrites the texts. For any string other than the three checked here, the
    /// message box opens without its message being changed.
    /// </summary>
    public void doubleReward(string msg)
    {

        messageBox.SetActive(true);
        if (msg.Equals("failed"))
        {
            messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("failed! reward can't be doubled.");
        }
        else if (msg.Equals("completed"))
        {
            messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("congrats! reward has been doubled.");
            counter++;
            // Each text shows its stored value times the new counter, so the screen matches what
            // collectReward will pay.
            LevelRewardCash.text = (PlayerPrefs.GetInt("CashReward") * counter).ToString();
            LevelRewardGold.text = (PlayerPrefs.GetInt("GoldReward") * counter).ToString();
            BonusRewardCash.text = (PlayerPrefs.GetInt("LevelBonus") * counter).ToString();
            ScoreTxt.text = (PlayerPrefs.GetInt("PlayerGameScore") * counter).ToString();
        }
        else if (msg.Equals("incomplete"))
        {
            messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("Interupted! reward can't be doubled");
        }
    }


    public void doublerewardBtn()
    {
        if (AdsManager.Instance)
        {
            // The handler removes itself after its first callback, and a press before that callback
            // does not subscribe it twice, so one ad result is handled once.
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
            // The value passed here, twice the displayed score, is not used by the callback, which
            // doubles through counter instead.
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.doubleReward, totalScore * 2);
        }
    }
    /// <summary>
    /// Rewards of other types are ignored, but the handler removes itself after any callback.
    /// </summary>
    private void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_rewardType == RewardType.doubleReward)
        {
            doubleReward(_result.ToString());
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
    }
    /// <summary>
    /// Pays only the level bonus and the score, with no multiplier and no cash reward, gold or XP.
    /// </summary>
    public void Continue()
    {
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
        GamePlayController.isOver = false;
        reset();


    }

  

    


    /// <summary>
    /// Called last by collectReward and Continue. Deleting the reward keys means a later Start with
    /// no GameStatus shows nothing and pays nothing twice.
    /// </summary>
    void reset()
    {
        updateAchAndTasks();

        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");

        // ReviewCount is raised in every Start, so on a fresh install the popup appears during the
        // third result screen's reset while Review is still "NotDone". The count then goes back to
        // 0, so the popup comes again three screens later.
        if (PlayerPrefs.GetString("Review") == "NotDone" && PlayerPrefs.GetInt("ReviewCount") > 2)
        {
            GameObject pop = Instantiate(GameC.popup);

            pop.GetComponent<PopUp>().setPopUp("Do you like the game?",
                                                            "Please take a minute of your time to Review our game on the Google Playstore!",
                                                            "REVIEW",
                                                            "review");
            // Passing false keeps the popup's local layout under the MenuController's transform
            // instead of keeping its world position.
            pop.gameObject.transform.SetParent(GameC.gameObject.transform, false);

            PlayerPrefs.SetInt("ReviewCount", 0);


        }

        // Destroying this object also stops any of its coroutines that are still running.
        Destroy(gameObject);
    }


    void updateAchAndTasks()
    {
    }

	void Update () {
		
	}



}
