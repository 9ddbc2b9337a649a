using UnityEngine;

/// <summary>
/// Tells the in-game controller which item the player is touching so its pick-up button can act on
/// it.
/// </summary>
public class ah_ItemPickable : MonoBehaviour {
    private bool isCollected;
    string ItemGame = string.Empty;

    void Start ( ) {
        ItemGame = transform.gameObject.name;
    }

    void OnCollisionEnter ( Collision other ) {
        if ( other.gameObject.tag.Equals("Player") ) {
            ah_InGameController.Instance.PickableItemName = ItemGame;
            ah_InGameController.Instance.ItemPickableComponent = transform.GetComponent<ah_ItemPickable>();
            ah_InGameController.Instance.ItemPickableButton.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the controller's reference on leaving, so pressing the button after walking away does
    /// nothing to this item; a reference to another item the player still touches is kept.
    /// </summary>
    void OnCollisionExit ( Collision other ) {
        if ( other.gameObject.tag.Equals("Player") && ah_InGameController.Instance.ItemPickableComponent == this ) {
            ah_InGameController.Instance.PickableItemName = string.Empty;
            ah_InGameController.Instance.ItemPickableComponent = null;
            ah_InGameController.Instance.ItemPickableButton.SetActive(false);
        }
    }

    public void DestoryThis ( ) {
        Destroy(gameObject);
    }
}
