using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Opens the seven-day reward panel on launch when no login flag exists or more than a day has
/// passed since the saved time. The saved time is written with DateTime.ToString and read back with
/// Convert.ToDateTime, both using the invariant culture, so a change of the device's locale between
/// launches reads it back the same.
/// </summary>
public class CheckDailyBonuns : MonoBehaviour {
	//The DailyBonus GameObject that contains 7 images to collect added inside this field in unity
	public GameObject DailyBonus;
	private DailyBonusUiController refDailyBonusUIController;
	
	
	void  Start (){
		//get the current time
		DateTime CurrentTime = System.DateTime.Now;
		// RewardCollected sets HasLogin to 0, and that counts as having the key. So until the
		// first reward is taken, every launch takes this branch and offers the reward again.
		if (!PlayerPrefs.HasKey("HasLogin")) {
			print("user has login first time");
			//save the time in user default
			PlayerPrefs.SetString("LoginDayTime",CurrentTime.ToString(CultureInfo.InvariantCulture));
			
			print("use is login first time . give reward");
			ShowDailyBonusPopUp();
			ShowRewardButton();
			
		}
		else{
			print("pprevious time is :  "+Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"), CultureInfo.InvariantCulture));
			//get the diffenrence between previous time to current time
			TimeSpan TimeDifference = CurrentTime - Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"), CultureInfo.InvariantCulture);
			print("time difference is : "+TimeDifference.Hours+" dfsd"+TimeDifference.TotalHours+"days : "+TimeDifference.TotalDays);
			
			//check the time defference is greater then one day, if yes than give reward on login
			if (TimeDifference.TotalHours > 24 || TimeDifference.TotalDays > 1) {
				print("it is login after 24 hours");
				ShowDailyBonusPopUp();
				ShowRewardButton();
			}
			
		}
	}
	
	void Awake(){
		// Runs before Start, so the controller reference is ready when Start calls
		// ShowRewardButton. DailyBonus must be assigned, or this throws.
		refDailyBonusUIController  = DailyBonus.GetComponent<DailyBonusUiController>();
	}
	
	void Update () {
		
	}
	
	public void ShowDailyBonusPopUp(){
		DailyBonus.SetActive(true);
	}
	
	public void ShowRewardButton(){
		if (refDailyBonusUIController != null) {
			refDailyBonusUIController.ActiveRewardImage();
		}
	}
	
	public int CurrentGiftStatus(){
		int status = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
		
		print("current gift status is : "+ status);
		return status;
	}
	
	/// <summary>
	/// Advances the day index and wraps it. With gift 6 the stored value is briefly 7, then reset
	/// to 0, so the next cycle starts at day one. The login time is also restarted, so the next
	/// reward needs another full day.
	/// </summary>
	public void RewardCollected(int reward){
		//disable all the Rewards as user can collect rewards once in a day.
		PlayerPrefs.SetInt("HasLogin", 0);
		//set current gift of user to database
		int gift = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
		PlayerPrefs.SetInt("CurrentGiftCollected", gift+1);

		// Requires a MenuController on this same GameObject.
		GetComponent<MenuController>().UpdateCash(reward);
		//rest gift collection time
		if (gift  >= 6) {
			PlayerPrefs.SetInt("CurrentGiftCollected", 0);
		}
		ResetTime();
	}
	
	public void ResetTime(){
		DateTime CurrentTime = System.DateTime.Now;
		// save the current date as login as user has already collected reward
		PlayerPrefs.SetString("LoginDayTime",CurrentTime.ToString(CultureInfo.InvariantCulture));
	}
	
}
