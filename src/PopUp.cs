using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {

	public Text title,msg,buttonText;
	public string action;
	public AudioClip clicked,popupSound;

	// Use this for initialization
	void Start () {
		Sound(popupSound);
	}
	
	void Sound(AudioClip aud)
	{
		if(PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			// Played apart from the popup, which a button press may destroy at once.
			AudioSource.PlayClipAtPoint(aud, Camera.main.transform.position);
		}
	}
	
	public void setPopUp(string label,string des,string btnText,string act)
	{
		action = act;
		title.text = label;
		msg.text = des;
		buttonText.text = btnText;
	}
	
	/// <summary>
	/// Pays the Watch Video reward only for a completed video; the handler removes itself after
	/// any result.
	/// </summary>
	void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
	{
		if(_result == RewardVideoResults.completed && _rewardType == RewardType.cash)
		{
			FindObjectOfType<MenuController>().UpdateCash(_valueOfReward);
		}
		AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
	}

	public void PopUpAction()
	{
		Sound(clicked);
	
		if(action.Equals("quit"))
		{
			#if UNITY_ANDROID
			PlayerPrefs.SetString("NowDate",System.DateTime.Now.ToBinary ().ToString());
			closePopUp();
			Application.Quit();
			#endif
			
		}else
		if(action.Equals("review"))
		{
			PlayerPrefs.SetString("Review","Done");
			
			Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
			
			closePopUp();
		}else
		if(action.Equals("RewardedVideo"))
		{
			if(AdsManager.Instance)
			{
				AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
				AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.cash, 100);
			}
			closePopUp();
		}		
		else
		if(action.Equals("energyLowForPlay"))
		{
			closePopUp();			
		}		
		else
		if(action.Equals("hint"))
		{
			PlayerPrefs.SetString("Hint","Done");
			
			closePopUp();
		}else
		if(action.Equals("sens"))
		{
			FindObjectOfType<GamePlayController>().setPauseStatus(false);			
			closePopUp();
		}else
		if(action.Equals("ok"))
		{
			closePopUp();
		}else
		if(action.Equals("energyPurchase"))
		{
			if(PlayerPrefs.GetInt("total_cash")>=100)
			{
				if(PlayerPrefs.GetInt("curr_energy")>=10)
				{
					setPopUp("Energy FULL", "Enjoy your hunt!","OK","ok");
				}
				else
				{
					closePopUp();
				}
			}
		}
		else
		if(action.Equals("nogold"))
		{						
			FindObjectOfType<MenuController>().OpenMenu("GameStore");			
			FindObjectOfType<InappStore>().showPack("GoldPacks");				
			
			closePopUp();			
		}
		else
		if(action.Equals("addreward"))
		{
			FindObjectOfType<MenuController>().UpdateCash(100);	
			
			closePopUp();
		}		
		else
		if(action.Equals("nocash"))
		{
			FindObjectOfType<MenuController>().OpenMenu("GameStore");
			FindObjectOfType<InappStore>().showPack("CashPacks");
			closePopUp();
		}		
		else
		if(action.Equals("purchaseSeasonAutumn"))
		{
			if(PlayerPrefs.GetInt("total_gold") >= 200) 
			{
				FindObjectOfType<MenuController>().UpdateGold(-200);
				PlayerPrefs.SetString("autumn","unlocked");			

				closePopUp();
			}else{
				GameObject obj = Instantiate(FindObjectOfType<MenuController>().popup);
				obj.GetComponent<PopUp>().setPopUp("Not Enough Gold", "Do you want to purchase Gold packs?","YES","nogold");
                obj.transform.SetParent(FindObjectOfType<MenuController>().gameObject.transform, false);
				
				closePopUp();					
			}
		}	
		else
		if(action.Equals("purchaseSeasonSnow"))
		{
			if(PlayerPrefs.GetInt("total_gold") >= 200) 
			{
				FindObjectOfType<MenuController>().UpdateGold(-200);
				PlayerPrefs.SetString("snow","unlocked");	
				closePopUp();
			}else{
				GameObject obj = Instantiate(FindObjectOfType<MenuController>().popup);
				obj.GetComponent<PopUp>().setPopUp("Not Enough Gold", "Do you want to purchase Gold packs?","YES","nogold");
                obj.transform.SetParent(FindObjectOfType<MenuController>().gameObject.transform, false);
				
				closePopUp();					
			}
		}
		else
		if(action.Equals("addcash200"))
		{
			FindObjectOfType<MenuController>().UpdateCash(200);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash400"))
		{
			FindObjectOfType<MenuController>().UpdateCash(400);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash600"))
		{
			FindObjectOfType<MenuController>().UpdateCash(600);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash800"))
		{
			FindObjectOfType<MenuController>().UpdateCash(800);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash1000"))
		{
			FindObjectOfType<MenuController>().UpdateCash(1000);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash1200"))
		{
			FindObjectOfType<MenuController>().UpdateCash(1200);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}else
		if(action.Equals("addcash1400"))
		{
			FindObjectOfType<MenuController>().UpdateCash(1400);	
			PlayerPrefs.SetString("Login","NotDone");

			closePopUp();
		}
		else
		if(action.Equals("M1911")||action.Equals("MP5")||action.Equals("M4")||
			action.Equals("Shotgun")||action.Equals("MK 11")||action.Equals("M4A 1"))
		{
			FindObjectOfType<MenuController>().OpenMenu("GunStore");
			FindObjectOfType<GunStoreUICnotroller>().openGunName(action);
			closePopUp();
		}
		else
		if(action.Equals("PolicyYes"))
		{
			PlayerPrefs.SetFloat("PolicyAgreed",1);
			closePopUp();
		}
		else
		if(action.Equals("RemoveAds"))
		{			
			action = string.Empty;
			closePopUp();
		}
		
		
	}	
	
	public void closePopUp()
	{
		if(action.Equals("sens"))
		{
			FindObjectOfType<GamePlayController>().setPauseStatus(false);
			Destroy(gameObject);
		}else
		{
			Destroy(gameObject);
		}
	}
}
