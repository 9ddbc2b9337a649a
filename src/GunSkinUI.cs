/*
 * Drives a skin screen for a fixed set of rifles. The arrow buttons step through WeaponArray, and
 * UpdateUI shows the chosen model, its name and the buttons that fit its stored skin state. Each
 * gun's state is kept in PlayerPrefs under its name plus "_Skin". SkinBuy writes "ApplySkin" after
 * taking the price from "total_cash", SetToDefault turns "ApplySkin" into "SetDefault", and
 * Equiped writes "ApplySkin" again. Popups go through the store controller, ChangeSpriteImage
 * keeps the background in step with the state, and DisableThis hands control back to the store
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GunSkinUI : MonoBehaviour {

    //References
    private  ButtonClickActions ref_ButtonClickActions;
    [HideInInspector]
    public string SelectedGunName = string.Empty; //SelectedItemName
                                                  //UI releateds
    public GameObject PriceLable;
    public Text GunNameText;
    public Text GunNameText2;

    public Text Price;
    public Image GunBg;
    public GameObject BuyButton, EquipButton, RestoreButton;
    /// <summary>
    /// Indexed 0 to 3 in the order of the rifle names in ChangeSpriteImage's cases, and
    /// PurchaseSprite follows the same order.
    /// </summary>
    public Sprite[] DefaultSprite;
    public Sprite[] PurchaseSprite;
    public GameObject StorePanel;

    //Store Referneces
    public GunStoreUICnotroller ref_GunStoreUIController;
    //gunSkinArray
    public GameObject[] WeaponArray;
    /// <summary>
    /// The selection handlers hide these at the ends of WeaponArray, so the player cannot step past
    /// either end.
    /// </summary>
    public GameObject leftArrow, rightArrow;

    private int weaponArrayIndex = 0;
    private string SelectedItemName = string.Empty; //SelectedItemName

    // Use this for initialization
    void Awake () {
        // Every click handler here calls into this without a null check, so a ButtonClickActions
        // must exist in the scene.
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }

    void Start()
    {
        SetInitialReference();
    }

    void SetInitialReference()
    {
        // Both action buttons start hidden, and UpdateUI then switches on whichever one the stored
        // state calls for.
        BuyButton.SetActive(false);
        EquipButton.SetActive(false);
        UpdateUI("Rifle M20");
    }

    /// <summary>
    /// Activates only the WeaponArray entries whose object name equals GunName, so a name with no
    /// match leaves every model hidden. Three branches cover the known states. A key holding any
    /// other value leaves the buttons as they were, although Price is still switched on.
    /// </summary>
    void UpdateUI(string GunName)
    {
        for (int i = 0; i < WeaponArray.Length; i++)
        {
            WeaponArray[i].SetActive(false);
            if (WeaponArray[i].gameObject.name.Equals(GunName))
            {
                WeaponArray[i].SetActive(true);
            }
        }
        SelectedGunName = GunName;
        GunNameText.text = GunName;
        GunNameText2.text = GunName;
        Price.gameObject.SetActive(true);
        // Owned and applied: the price is hidden, restore is offered, and the purchase background
        // is shown.
        if (PlayerPrefs.GetString(GunName + "_Skin").Equals("ApplySkin"))
        {
            BuyButton.SetActive(false);
            EquipButton.SetActive(false);
            Price.gameObject.SetActive(false);
            RestoreButton.SetActive(true);
            ChangeSpriteImage(SelectedGunName, "Buy");
        }
        else if (PlayerPrefs.GetString(GunName + "_Skin").Equals("NON"))
        {
            ChangeSpriteImage(SelectedGunName, "default");
            EquipButton.SetActive(false);
            BuyButton.SetActive(true);
            // With a price of 200 this reads "Price200$", with no spaces.
            Price.text = "Price" + GunStoreController.Instance.GetSkinPrice(GunName)+"$";
            RestoreButton.SetActive(false);
        }
        else if (PlayerPrefs.GetString(GunName + "_Skin").Equals("SetDefault"))
        {
            EquipButton.SetActive(true);
            BuyButton.SetActive(false);
            Price.gameObject.SetActive(false);
            RestoreButton.SetActive(false);
            ChangeSpriteImage(SelectedGunName, "default");
        }
    }

    public void LeftSelectionPressed()
    {
        rightArrow.SetActive(true);
        weaponArrayIndex--;
        // Clamping keeps the index in range: a left press at index 0 gives -1, which clamps back
        // to 0 and redisplays the first weapon.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        SelectedGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateUI(SelectedGunName);
        if (weaponArrayIndex == 0)
        {
            leftArrow.SetActive(false);
        }
    }
    public void RightSelectionPressed()
    {
        leftArrow.SetActive(true);
        weaponArrayIndex++;
        // With four weapons, a right press at index 3 gives 4, which clamps back to 3.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        SelectedGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateUI(SelectedGunName);
        if (weaponArrayIndex == (WeaponArray.Length-1))
        {
            rightArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the selected gun in AllGunsStat and charges its GunSkinPrice only when the balance
    /// covers it. A price equal to the balance is accepted and leaves 0. On success the state
    /// becomes ApplySkin and the buttons match UpdateUI's ApplySkin branch. Otherwise the
    /// not-enough-money popup opens and nothing is stored.
    /// </summary>
    public void SkinBuy()
    {
        ref_ButtonClickActions.click();
        foreach(GunStoreController.GunStats _stats in GunStoreController.Instance.AllGunsStat)
        {
            if (_stats.GunName.Equals(SelectedGunName))
            {
                int _cashToBuy = _stats.GunSkinPrice;
                if(_cashToBuy <= PlayerPrefs.GetInt("total_cash"))
                {
                    PlayerPrefs.SetInt("total_cash",PlayerPrefs.GetInt("total_cash") - _cashToBuy);
                    PlayerPrefs.SetString(_stats.GunName + "_Skin", "ApplySkin");
                    ref_GunStoreUIController.OpenPurchasePopUp(_stats.GunName, "SKIN");
                    ChangeSpriteImage(SelectedGunName, "Buy");
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Price.gameObject.SetActive(false);
                    RestoreButton.SetActive(true);
                }
                else
                {
                    ref_GunStoreUIController.OpenNotEnoughMoney();
                }
            }
        }
    }
    /// <summary>
    /// Relabels both name texts with a " SKIN" suffix and shows PriceLable only when the state is
    /// "NON", while the price text is rewritten in every case. A name missing from AllGunsStat
    /// changes nothing.
    /// </summary>
    public void UpdateGunNameWithPrice(string GunName)
    {
        foreach (GunStoreController.GunStats _stats in GunStoreController.Instance.AllGunsStat)
        {
            if (_stats.GunName.Equals(GunName))
            {
                int _cashToBuy = _stats.GunSkinPrice;
                GunNameText.text = GunName + " SKIN";
                GunNameText2.text = GunName + " SKIN";
                if (PlayerPrefs.GetString(GunName + "_Skin").Equals("ApplySkin"))
                {
                    PriceLable.SetActive(false);
                }
                else if (PlayerPrefs.GetString(GunName + "_Skin").Equals("NON"))
                {
                    PriceLable.SetActive(true);
                }
                else
                {
                    PriceLable.SetActive(false);
                }
                Price.text = "PRICE: " + _cashToBuy;
            }
        }
    }
    /// <summary>
    /// Any SkinType other than "Buy" selects DefaultSprite. Only the four rifle names listed map to
    /// a sprite, and any other name leaves GunBg unchanged.
    /// </summary>
    void ChangeSpriteImage(string GunName, string SkinType)
    {
        print("GunName" + GunName);
        if (SkinType.Equals("Buy"))
        {
            switch (GunName)
            {
                case "Rifle M20":
                    GunBg.sprite = PurchaseSprite[0];
                    break;
                case "Rifle SVD":
                    GunBg.sprite = PurchaseSprite[1];
                    break;
                case "Rifle AWM":
                    GunBg.sprite = PurchaseSprite[2];
                    break;
                case "Rifle AS50B":
                    GunBg.sprite = PurchaseSprite[3];
                    break;
            }
        }
        else
        {
            switch (GunName)
            {
                case "Rifle M20":
                    GunBg.sprite = DefaultSprite[0];
                    break;
                case "Rifle SVD":
                    GunBg.sprite = DefaultSprite[1];
                    break;
                case "Rifle AWM":
                    GunBg.sprite = DefaultSprite[2];
                    break;
                case "Rifle AS50B":
                    GunBg.sprite = DefaultSprite[3];
                    break;
            }
        }
    }

    public void NextPressed()
    {
        ref_ButtonClickActions.click();
    }
    /// <summary>
    /// Writes ApplySkin for the selected gun whatever its current state is, then switches the
    /// buttons to the restore layout.
    /// </summary>
    public void Equiped()
    {
        ref_ButtonClickActions.click();
        // Skips the write while no gun name has been set.
        if (!SelectedGunName.Equals(string.Empty))
        {
            PlayerPrefs.SetString(SelectedGunName + "_Skin", "ApplySkin");
            ref_GunStoreUIController.SkinTexturePopUp(SelectedGunName, "Skin Applied on ");
            ChangeSpriteImage(SelectedGunName, "Buy");
            RestoreButton.SetActive(true);
            EquipButton.SetActive(false);
            BuyButton.SetActive(false);
        }
    }
    /// <summary>
    /// Only ApplySkin changes the stored state, turning it into SetDefault. NON and SetDefault just
    /// restore their button layouts. In every branch the default background is shown, the labels
    /// gain the SKIN suffix through UpdateGunNameWithPrice, and restore is hidden.
    /// </summary>
    public void SetToDefault()
    {
        ref_ButtonClickActions.click();
        if (!SelectedGunName.Equals(string.Empty))
        {
            if (PlayerPrefs.GetString(SelectedGunName + "_Skin").Equals("ApplySkin"))
            {
                PlayerPrefs.SetString(SelectedGunName + "_Skin", "SetDefault");
                ref_GunStoreUIController.SkinTexturePopUp(SelectedGunName, "Default Skin Set on ");
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
            }
            else if (PlayerPrefs.GetString(SelectedGunName + "_Skin").Equals("NON"))
            {
                EquipButton.SetActive(false);
                BuyButton.SetActive(true);
            }
            else if (PlayerPrefs.GetString(SelectedGunName + "_Skin").Equals("SetDefault"))
            {
                EquipButton.SetActive(true);
                BuyButton.SetActive(false);
            }
            ChangeSpriteImage(SelectedGunName, "default");
            UpdateGunNameWithPrice(SelectedGunName);
            RestoreButton.SetActive(false);
        }
    }
    /// <summary>
    /// Closes this skin screen and reopens StorePanel in its place.
    /// </summary>
    public void DisableThis()
    {
        ref_ButtonClickActions.click();
        gameObject.SetActive(false);
        StorePanel.SetActive(true);
    }
}
