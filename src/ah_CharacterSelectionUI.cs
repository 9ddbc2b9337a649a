/*
 * Drives a character-selection screen that shows one model from AllPlayers at a time, with Buy or
 * Equip buttons chosen from a per-name "Status" preference and the currently equipped name. Next
 * and previous navigation first reads which model is active to set Index, then steps it and wraps
 * around, and purchase and equip act on the model at Index. A purchase subscribes to the ads
 * manager's purchase event and sends a product ID derived from the model's name. The handler then
 * converts the ID back to a name to record the unlock and refresh the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ah_CharacterSelectionUI : MonoBehaviour {
    public GameObject[] AllPlayers;
    public Text PlayerNameText;
    public GameObject EquipBtn;
    public GameObject BuyBtn;
    ButtonClickActions  ref_ButtonClickActions;
    /// <summary>
    /// Position in AllPlayers of the model being acted on; SetCurrentIndex refreshes it from
    /// whichever model is active before navigation and purchase.
    /// </summary>
    int Index;

    void Start ( ) {
        UpdatePlayerStatus(ah_CharacterSelection.Instance.GetEquipedPlayer());
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }

    void DisableButtons ( ) {
        BuyBtn.SetActive(false);
        EquipBtn.SetActive(false);
    }
    
    /// <summary>
    /// Activates only the model whose GameObject name equals PlayerName. Buy shows when
    /// "&lt;name&gt;Status" is not "Unlocked", Equip shows only for an
    /// unlocked character that is not already equipped.
    /// </summary>
    public void UpdatePlayerStatus ( string PlayerName ) {
        // Both buttons start hidden so only the branch matching the chosen model's status turns
        // one back on; a name that matches no model leaves every model and button hidden.
        DisableButtons();
        PlayerNameText.text = PlayerName;

        for ( int i = 0 ; i < AllPlayers.Length ; i++ ) {
            AllPlayers[ i ].SetActive(false);
            if ( AllPlayers[ i ].gameObject.name.Equals(PlayerName) ) {
                AllPlayers[ i ].SetActive(true);
                if ( PlayerPrefs.GetString(PlayerName + "Status").Equals("Unlocked") ) {
                    BuyBtn.SetActive(false);
                    if ( ah_CharacterSelection.Instance.GetEquipedPlayer().Equals(PlayerName) ) {
                         // Player is Equiped
                    }
                    else {
                        EquipBtn.SetActive(true);
                    }
                }
                else {
                    BuyBtn.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Maps each of three display names to its product ID and each ID back to its name, so one call
    /// serves both ways, e.g. "Dylan Stone" gives "dylan_stone" and "dylan_stone" gives "Dylan
    /// Stone"; any other input yields an empty string.
    /// </summary>
    string INAPPStrings ( string playerName ) {
        string idtoSend = string.Empty;

        switch ( playerName ) {
            case "John Tayler":
                idtoSend = "john_Tayler";
                break;

            case "Jacob":
                idtoSend = "jacob";
                break;

            case "Dylan Stone":
                idtoSend = "dylan_stone";
                break;

            case "john_Tayler":
                idtoSend = "John Tayler";
                break;

            case "jacob":
                idtoSend = "Jacob";
                break;

            case "dylan_stone":
                idtoSend = "Dylan Stone";
                break;

        }
        return idtoSend;
    }

    public void PurchaseBtnClicked ( ) {
        if ( ref_ButtonClickActions != null ) {
            ref_ButtonClickActions.click();
        }
        SetCurrentIndex();
        if ( AdsManager.Instance ) {
            // Subscribing before PurchaseProduct lets the handler receive the result of this
            // request.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(INAPPStrings(AllPlayers[ Index ].gameObject.name));
        }
    }

    void AdsManager_Instance_OnItemPurchased ( bool _result , string _productID ) {
        if ( _result && _productID.Equals(INAPPStrings(AllPlayers[ Index ].gameObject.name)) ) {
            // The product ID is mapped back to a display name so the key matches the
            // "<name>Status" key that UpdatePlayerStatus reads.
            PlayerPrefs.SetString(INAPPStrings(_productID) + "Status" , "Unlocked");
            UpdatePlayerStatus(INAPPStrings(_productID));
        }
        // The handler removes itself on every callback, successful or not, so a later click starts
        // with a fresh subscription.
        AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
    }

    public void EquipBtnClicked ( ) {
        if ( ref_ButtonClickActions != null ) {
            ref_ButtonClickActions.click();
        }

        BuyBtn.SetActive(false);
        EquipBtn.SetActive(false);

        ah_CharacterSelection.Instance.EquipPlayer(AllPlayers[ Index ].gameObject.name);
    }

    public void SetCurrentIndex ( ) {
        // Scans every entry, so if several models are active the last one wins; if none is active,
        // Index keeps its previous value.
        for ( int i = 0 ; i < AllPlayers.Length ; i++ ) {
            if ( AllPlayers[ i ].activeSelf ) {
                Index = i;
            }
        }
    }

    public void NextPlayer ( ) {
        if ( ref_ButtonClickActions != null ) {
            ref_ButtonClickActions.click();
        }
        SetCurrentIndex();
        Index++;
        // Wraps after the last entry of AllPlayers.
        if ( Index >= AllPlayers.Length ) {
            Index = 0;
        }
        UpdatePlayerStatus(AllPlayers[ Index ].gameObject.name);
    }
    public void PrePlayer ( ) {
        if ( ref_ButtonClickActions != null ) {
            ref_ButtonClickActions.click();
        }
        SetCurrentIndex();
        Index--;
        if ( Index < 0 ) {
            Index = AllPlayers.Length - 1;
        }
        // Clamp keeps the index inside the array.
        Index = Mathf.Clamp(Index , 0 , AllPlayers.Length - 1);
        UpdatePlayerStatus(AllPlayers[ Index ].gameObject.name);
    }
}
