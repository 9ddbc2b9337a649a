/*
 * Drives the seven reward buttons of the daily bonus panel. Awake finds the CheckDailyBonuns in
 * the scene, disables every button, labels each with its amount and shows the collected marker on
 * each day already taken. CheckDailyBonuns then calls ActiveRewardImage to enable the next day's
 * button. Pressing that button passes its amount to RewardCollected, marks the day collected,
 * disables the button and plays the coin effect and sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DailyBonusUiController : MonoBehaviour {
	private CheckDailyBonuns  refCheckDailyBonus;
	//The array that contains images of reward
	public List<Button> RewardImages;
	//the amount an user will get disregarding the daywise gifts that use collect d to add sed in unity
	public List<int> RewardAmount;
	public GameObject CoinsEffect;
	public AudioClip CoinSound;
	

	void Start(){
		
	}
	void Awake(){
		refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();
		if (refCheckDailyBonus != null) {
			int GiftStatus =  refCheckDailyBonus.CurrentGiftStatus();
			
			//Active Rewrds according to current gift status of user
			for (int i =0; i <7; i++) {
				// Both lists need at least seven entries. Child 1 of each button holds the label,
				// so a RewardAmount[2] of 50 shows "X50".
				RewardImages[i].interactable = false;
				RewardImages[i].gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text = "X"+RewardAmount[i];
			}
			
			// GiftStatus counts the days already collected, so a count of 3 turns on the marker
			// (child 0) of buttons 0, 1 and 2. After the seventh collection the stored count goes
			// back to 0, so no markers show on the next load.
			if (GiftStatus != 0) {
				for (int i =0; i < GiftStatus; i++) {
					RewardImages[i].gameObject.transform.GetChild(0).gameObject.SetActive(true);
				}
			}
		}
	}
	
	void  Update (){
		
	}
	
	//This Function is called when close button is pressed
	
	public void  ClosePress (){
		gameObject.SetActive(false);
	}
	//These functions are called when relative day is opened by hitting big chest button
	public void  RewardCollected_Day1 (){
		// The stored count advances before this button is marked. Days 2 to 7 follow the same
		// steps with their own index.
		refCheckDailyBonus.RewardCollected(RewardAmount[0]);
		RewardImages[0].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[0].interactable = false;
		ShowCoins_Effect_And_Sound(0);
	}
	public void  RewardCollected_Day2 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[1]);
		RewardImages[1].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[1].interactable = false;
		ShowCoins_Effect_And_Sound(1);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	public void  RewardCollected_Day3 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[2]);
		RewardImages[2].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[2].interactable = false;
		
		ShowCoins_Effect_And_Sound(2);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	public void  RewardCollected_Day4 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[3]);
		RewardImages[3].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[3].interactable = false;
		ShowCoins_Effect_And_Sound(3);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	public void  RewardCollected_Day5 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[4]);
		RewardImages[4].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[4].interactable = false;
		ShowCoins_Effect_And_Sound(4);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	public void  RewardCollected_Day6 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[5]);
		RewardImages[5].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[5].interactable = false;
		
		ShowCoins_Effect_And_Sound(5);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	public void  RewardCollected_Day7 (){
		refCheckDailyBonus.RewardCollected(RewardAmount[6]);
		RewardImages[6].gameObject.transform.GetChild(0).gameObject.SetActive(true);
		RewardImages[6].interactable = false;
		ShowCoins_Effect_And_Sound(6);
		if(AdsManager.Instance)
			AdsManager.Instance.OnSettingsScreen();
	}
	//display Coin effect bySound and activate particle on game object
	
	public void  ShowCoins_Effect_And_Sound (int id ){
		GameObject Effect = Instantiate(CoinsEffect);
		// Passing false keeps the effect's local placement, so it appears on the button.
		Effect.transform.SetParent(RewardImages[id].gameObject.transform,false);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.transform.position);
		print("particle has been shown");
		Destroy(Effect,3.0f);
	}
	public void ActiveRewardImage(){
		// The count stays between 0 and 6, so the index always falls inside the seven buttons. For
		// example, a count of 2 enables the Day 3 button.
		int GiftStatus =  refCheckDailyBonus.CurrentGiftStatus();
		RewardImages[GiftStatus].interactable = true;
	}
	
}
