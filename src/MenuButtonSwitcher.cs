/*
 * Turns the label black while the pointer is over it and white when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonSwitcher : MonoBehaviour {

    public Text theText = null;
    
    public void PointerEnter()
    {
        theText.color = Color.black;
    }

    public void PointerExit()
    {
        theText.color = Color.white;
    }
}
