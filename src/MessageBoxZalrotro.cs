/*
 * Opens a message box and types message into its Text one character at a time. It waits
 * characterDelay seconds before each character and plays the box's AudioSource if there is one.
 * UpdateMessage swaps in new text, and optionally a new delay, then restarts the typing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MessageBoxZalrotro : MonoBehaviour
{
	public GameObject messageBox; 
	public Text messageBoxText;
	//http://answers.unity3d.com/questions/598270/textarea-formating.html
	
	public string message;
	public float characterDelay = 0.1f; 
	
	public void InteractEvent()
	{
		messageBox.SetActive(true);
		// Stopping the running loop first keeps two typing loops from appending to the same text.
		StopAllCoroutines();
		StartCoroutine(TypeMessage());
	}

	IEnumerator TypeMessage()
	{
		messageBoxText.text = string.Empty;             
		foreach(char c in message)
		{ 
			yield return new WaitForSeconds(characterDelay);
			messageBoxText.text += c;
			if(messageBox.GetComponent<AudioSource>() != null)
			{
				messageBox.GetComponent<AudioSource>().Play();
			}
		}
	}
	public void UpdateMessage(string msg){
		message = msg;
		StopAllCoroutines();
		messageBox.SetActive(false);
		InteractEvent();
	}
	public void UpdateMessage(string msg, float speed){
		message = msg;
		characterDelay = speed;
		StopAllCoroutines();
		messageBox.SetActive(false);
		InteractEvent();
	}
}
