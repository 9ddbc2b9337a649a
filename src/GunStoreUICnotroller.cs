/*
 * Runs the gun store screen, where each gun is sold as play time and the grenade as a pack.
 * UpdateCurrentGunUI fills the stat texts and bars from GunStoreController.Instance and builds the
 * price and remaining-time lines. These switch to Purchased and Unlimited once PlayerPrefs
 * "UnlockAll" holds "Secessfull". AddGunTime charges "total_cash" and adds either time under the
 * gun's name plus "_Time" or grenades under "GrenadeCount", then refreshes the menu's cash label.
 * Each Open method first calls DisableAll so that only one popup shows, and rewarded videos pay
 * out through an AdsManager event handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GunStoreUICnotroller : MonoBehaviour {

    //UI relateds
    public Text ShotGunText,MP5Text,M4Text,AK47Text,GrenadeText, ItemName;
    /// <summary>
    /// DisableAll closes VideoNotAvaible, NotEnoughMoney, PurchaseTimeUp and EarnedCash.
    /// PurchaseTimeUp also serves as the general message box, with ItemName as its text.
    /// </summary>
    public GameObject NextButton,SkinPanel, NotEnoughMoney, PurchaseTimeUp,EarnedCash,VideoNotAvaible;
    private MenuController ref_GameController;
    private ButtonClickActions ref_ButtonClickActions;
    public GameObject[] WeaponArray;

    //Gun stat UI 
    public Text FireRateText,DamageText,CapacitText,RangeText;
    public Image DamageFiller,FireRateFiller,CapacityFiller,RangeFiller;
    public Text RemainingTimeText, GunNameText;
    public Text priceText;
    public GameObject leftArrow, rightArrow,HideBuyButton;

    /// <summary>
    /// Name of the gun on screen, which AddGunTime buys for and OpenPurchaseTime names.
    /// </summary>
    public string CurrentGunName;
    private int weaponArrayIndex=0;
    private string SelectedItemName = string.Empty;
    // Use this for initialization
    void Awake () {
        // This runs before ref_GameController is assigned, so UpdateCashText looks up the
        // MenuController itself.
        UpdateCashText();
        ref_GameController = FindObjectOfType<MenuController>();
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }
    
    void Start()
    {
        UpdateCurrentGunUI("Rifle M20");
    }

    /// <summary>
    /// Shows only the WeaponArray models named GunName and writes each stat as a percentage. Each
    /// bar takes the same value over 100, so a damage of 75 reads "75%" and fills three quarters.
    /// </summary>
    void UpdateCurrentGunUI(string GunName)
    {

        for (int i = 0; i < WeaponArray.Length; i++)
        {
            WeaponArray[i].SetActive(false);
            if (WeaponArray[i].gameObject.name.Equals(GunName))
            {
                WeaponArray[i].SetActive(true);
            }
        }

        CurrentGunName = GunName;
        float _GunFireRate = GunStoreController.Instance.GetGunFireRate(GunName);
        float _GunDamage = GunStoreController.Instance.GetGunDamage(GunName);
        float _GunCapacity = GunStoreController.Instance.GetGunCapcity(GunName);
        float _GunRange = GunStoreController.Instance.GetGunRange(GunName);

        FireRateText.text = _GunFireRate + "%";
        DamageText.text = _GunDamage + "%";
        CapacitText.text = _GunCapacity+ "%";
        RangeText.text =  _GunRange + "%";
        FireRateFiller.fillAmount = _GunFireRate/100;
        DamageFiller.fillAmount =   _GunDamage / 100;
        CapacityFiller.fillAmount =  _GunCapacity/ 100;
        RangeFiller.fillAmount = _GunRange / 100;

        // The grenade is sold by count and every other gun by time, so its price and remaining
        // lines use counts instead of minutes.
        if (GunName.Equals("Grenade"))
        {
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                priceText.text ="Purchased";
            }
            else
            {
                // With a pack price of 100 and GrenadeCount 2 this reads "PAY $ 100 FOR 2
                // Grenade".
                priceText.text ="PAY $ "+  GunStoreController.Instance.GetTotalCashToBuy(GunName)+" FOR "+ GunStoreController.Instance.GrenadeCount+" Grenade";
            }
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                RemainingTimeText.text = "Unlimited";
                // With everything unlocked the buy button is hidden.
                HideBuyButton.SetActive(false);
            }
            else
            {
                RemainingTimeText.text = "Total " + GunStoreController.Instance.GetGrenadeCount();
            }
        }
        else
        {
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                priceText.text = "Purchased";
            }
            else
            {
                // GetTotalTime is divided by 60 to give minutes, so a 300 second pack reads "FOR 5
                // MIN".
                priceText.text = "PAY $ " + GunStoreController.Instance.GetTotalCashToBuy(GunName) + " FOR " + GunStoreController.Instance.GetTotalTime(GunName) / 60 + " MIN";
            }
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                RemainingTimeText.text = "Unlimited";
                HideBuyButton.SetActive(false);
            }
            else
            {
                RemainingTimeText.text = "REMAINING " + GetTotalRemainingTime(GunName);
            }
        }

        GunNameText.text = GunName;
    }

    /// <summary>
    /// Formats the stored time as minutes and seconds, each padded to two digits. For example, 754
    /// gives 12 and 34, so "12:34", and 65.2 rounds to 65, giving "01:05". Minutes above 99 simply
    /// widen the string, so 6000 gives "100:00".
    /// </summary>
    string GetTotalRemainingTime(string GunName)
    {
        float _TotalTime = Mathf.Round(GunStoreController.Instance.GetGunTime(GunName));
        float _Min = Mathf.Floor(_TotalTime / 60);
        float _Sec = _TotalTime % 60;
        string _FinalTimeInString = string.Empty;
        if (Mathf.Round(_Min) >= 0 && Mathf.Round(_Min) < 10)
        {
            _FinalTimeInString = "0" + Mathf.Round(_Min);
        }
        else
        {
            _FinalTimeInString = Mathf.Round(_Min).ToString();
        }

        // The total is rounded to whole seconds first, so 119.6 carries into "02:00".
        if (Mathf.Round(_Sec) >= 0 && Mathf.Round(_Sec) < 10)
        {
            _FinalTimeInString = _FinalTimeInString + ":0" + Mathf.Round(_Sec);
        }
        else
        {
            _FinalTimeInString = _FinalTimeInString + ":" + Mathf.Round(_Sec);
        }
        return _FinalTimeInString;
    }

    /// <summary>
    /// Shows the named gun, keeping the arrow index and arrows in step with it.
    /// </summary>
    public void openGunName(string GunName)
    {
        // If several entries share the name the last one wins, and if none matches,
        // weaponArrayIndex keeps its previous value.
        for (int i = 0; i < WeaponArray.Length; i++)
        {
            if (WeaponArray[i].gameObject.name.Equals(GunName))
            {
                weaponArrayIndex = i;
            }
        }
        // The arrows are set from the index directly, so opening the first or last gun hides the
        // arrow that would leave the array.
        leftArrow.SetActive(weaponArrayIndex > 0);
        rightArrow.SetActive(weaponArrayIndex < WeaponArray.Length - 1);
        UpdateCurrentGunUI(GunName);
    }

    public void getDataForGun(string gunType, string gunName)
    {
        openGunName(gunName);
    }

    public void LeftSelectionPressed()
    {
        rightArrow.SetActive(true);
        weaponArrayIndex--;
        // Clamping turns a press past either end into a redisplay of the end weapon, for example
        // -1 back to 0.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateCurrentGunUI(CurrentGunName);
        if (weaponArrayIndex == 0)
        {
            leftArrow.SetActive(false);
        }
    }
    public void RightSelectionPressed()
    {
        leftArrow.SetActive(true);
        weaponArrayIndex++;
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateCurrentGunUI(CurrentGunName);
        if (weaponArrayIndex == (WeaponArray.Length-1))
        {
            rightArrow.SetActive(false);
        }
    }
    /// <summary>
    /// Buys for CurrentGunName. The grenade path adds a pack of GrenadeCount to the current total,
    /// so 3 held plus a pack of 2 stores 5. Other guns add their TotalBuyTime to the gun's "_Time"
    /// key. A price equal to the balance is accepted. With everything unlocked the method returns
    /// before even the click sound plays.
    /// </summary>
    public void AddGunTime()
    {
        if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
        {
            return;
        }
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (CurrentGunName.Equals("Grenade"))
        {
            if (GunStoreController.Instance.CashToBuyGrenade <= PlayerPrefs.GetInt("total_cash"))
            {
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - GunStoreController.Instance.CashToBuyGrenade);
                int _TotalGrenade = GunStoreController.Instance.GetGrenadeCount();
                PlayerPrefs.SetInt("GrenadeCount", GunStoreController.Instance.GrenadeCount + _TotalGrenade);
                UpdateCashText();
                RemainingTimeText.text = "Total " + GunStoreController.Instance.GetGrenadeCount();
                GrenadePurchasePopUp();
            }
            else
            {
                OpenNotEnoughMoney();
            }
        }
        else
        {
            // A gun not listed in AllGunsStat matches nothing here, so no cash is taken and no
            // popup opens.
            foreach (GunStoreController.GunStats _stats in GunStoreController.Instance.AllGunsStat)
            {
                if (_stats.GunName.Equals(CurrentGunName))
                {
                    int _cashToBuy = _stats.CashToBuyTime;
                    if (_cashToBuy <= PlayerPrefs.GetInt("total_cash"))
                    {
                        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - _cashToBuy);
                        float _GunTotalPlayTime = PlayerPrefs.GetFloat(_stats.GunName + "_Time");
                        PlayerPrefs.SetFloat(_stats.GunName + "_Time", _GunTotalPlayTime + _stats.TotalBuyTime);
                        RemainingTimeText.text = "REMAINING " + GetTotalRemainingTime(CurrentGunName);
                        UpdateCashText();
                        OpenPurchaseTime();
                    }
                    else
                    {
                        OpenNotEnoughMoney();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the game when at least one gun in AllGunsStat has more than 1 left on its timer, and
    /// otherwise shows the empty-inventory message.
    /// </summary>
    public void PlayButtonPressed()
    {
        bool _AnyItem = false;
        foreach (GunStoreController.GunStats _stats in GunStoreController.Instance.AllGunsStat)  //If any gun time is available then start
        {
            float _InitialTime = GunStoreController.Instance.GetGunTime(_stats.GunName);
            if (_InitialTime > 1)
            {
                _AnyItem = true;
            }
        }
        if (_AnyItem)
        {
            ref_ButtonClickActions.PlaGame();
        }
        else
        {
            //show to purchase weapon
            BuyWeapon();
        }
    }

    /// <summary>
    /// Swaps this store screen for SkinPanel.
    /// </summary>
    public void OpenSkinPanel()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        gameObject.SetActive(false);
        SkinPanel.SetActive(true);
    }
    public void DisableStore()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Writes the saved balance into the menu's cash label and finds the MenuController on first
    /// use. With none in the scene nothing is written, and the next call looks again.
    /// </summary>
    public void UpdateCashText()
    {
        if (ref_GameController == null)
        {
            ref_GameController = FindObjectOfType<MenuController>();
            if (ref_GameController != null)
            {
                ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
            }
        }
        else
        {
            ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
    }
    public void DisableThis()
    {
    
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        DisableAll();
    }
    /// <summary>
    /// Hides every popup so that the next one opened is the only one visible.
    /// </summary>
    void DisableAll()
    {
        VideoNotAvaible.SetActive(false);
        NotEnoughMoney.SetActive(false);
        PurchaseTimeUp.SetActive(false);
        EarnedCash.SetActive(false);
    }

    /// <summary>
    /// The handler removes itself once it fires, and a click before a callback does not add it
    /// again, so one completed video pays once.
    /// </summary>
    public void RewardVideoClicked()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
            // Requests a video tagged gunstore with a reward of 500, and the handler credits
            // whatever value the event reports.
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.gunstore, 500);
        }
        else
        {
            OpenVideoNotAvaible();
            print("Rewarded Video not Availble");
        }
    }

    /// <summary>
    /// Credits _valueOfReward only for a completed video; otherwise VideoNotAvaible opens. Crediting
    /// throws if no MenuController is present, and then the handler is never removed.
    /// </summary>
    private void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_result == RewardVideoResults.completed)
        {
            FindObjectOfType<MenuController>().UpdateCash(_valueOfReward);
        }
        else
        {
            OpenVideoNotAvaible();
        }

        AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
    }

    public void OpenVideoNotAvaible()
    {
        DisableAll();
        VideoNotAvaible.SetActive(true);
    }
    public void OpenNotEnoughMoney()
    {
        DisableAll();
        NotEnoughMoney.SetActive(true);
    }
    /// <summary>
    /// Reuses PurchaseTimeUp as the message box and names CurrentGunName in it.
    /// </summary>
    public void OpenPurchaseTime()
    {
        DisableAll();
        ItemName.text = "WEAPON PLAY TIME ADDED ON " + CurrentGunName;
        PurchaseTimeUp.SetActive(true);
    }
    public void GrenadePurchasePopUp()
    {
        DisableAll();
        ItemName.text = "2 Grenade have been added into your inventory!";
        PurchaseTimeUp.SetActive(true);
    }
    /// <summary>
    /// SkinBuy passes "SKIN", which gives for example "SKIN Purchases on Rifle SVD".
    /// </summary>
    public void OpenPurchasePopUp(string GunName, string msg)
    {
        DisableAll();
        ItemName.text = msg + " Purchases on " + GunName;
        PurchaseTimeUp.SetActive(true);
    }
   public void BuyWeapon()
    {
        ItemName.text = "Inventory should not be Empty!";
        PurchaseTimeUp.SetActive(true);
    }
    /// <summary>
    /// "Skin Applied on " with Rifle AWM reads "Skin Applied on Rifle AWM Successful".
    /// </summary>
    public void SkinTexturePopUp(string GunName, string msg)
    {
        DisableAll();
        ItemName.text = msg + GunName+" Successful";
        PurchaseTimeUp.SetActive(true);
    }
    /// <summary>
    /// Adds a fixed 500 straight to the saved balance rather than through
    /// MenuController.UpdateCash, then refreshes the label and shows EarnedCash.
    /// </summary>
    public void OpenEarnedCash()
    {
        DisableAll();
        int _OldCash = PlayerPrefs.GetInt("total_cash");
        PlayerPrefs.SetInt("total_cash", _OldCash + 500);
        UpdateCashText();
        EarnedCash.SetActive(true);
    }
}
