/*
 * Shows the child skinned mesh after a 0.3 second delay and hides it at once, and a hide cancels
 * any show still waiting.
 */
using UnityEngine;
using System.Collections;

public class MainMenuDeerShowHide : MonoBehaviour {

    public SkinnedMeshRenderer DeerObjSkin;
       
       void Start () {
        // A mesh found among the children replaces any assigned in the Inspector; if none is
        // found, the assigned one stays.
        if(transform.GetComponentInChildren<SkinnedMeshRenderer>())
        {
            DeerObjSkin = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        }
	}

    public void HideDeer () {
        // A pending ShowDeer must not show the model after this.
        StopAllCoroutines();

        if (DeerObjSkin != null)
        {
            DeerObjSkin.enabled = false;
        }
    }

	public void ShowDeer()
	{
		StartCoroutine (displayWait ());
	}

	IEnumerator displayWait()
	{
		yield return new WaitForSeconds(0.3f);

		if (DeerObjSkin != null)
		{
			DeerObjSkin.enabled = true;
		}
	}
}
