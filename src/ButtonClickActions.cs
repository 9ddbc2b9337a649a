using UnityEngine;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif
using System;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour {

	public MenuController GC;

	[Header("Unlock")]
	public GameObject UnlockAllPopUp;
	public UnityEngine.UI.Text UnlockText;

	[Header("SettingIcons")]
	public GameObject[] MusicOn;
	public GameObject[] SoundOn;

	[Header("Music References")]
	public AudioSource MusicSource;

	[Header("Sound References")]
	public AudioClip ClickSound;

    public UIManager ref_UIManager;

	void Awake(){



		if(!PlayerPrefs.HasKey("Sounds")) PlayerPrefs.SetString("Sounds","True");
		if(!PlayerPrefs.HasKey("Musics")) PlayerPrefs.SetString("Musics","True");

        if (ref_UIManager == null)
        {
            ref_UIManager = FindObjectOfType<UIManager>();
        }

		musicSetting();
		soundSetting();
	}
	void Start () {
        GC = FindObjectOfType<MenuController> ();
	}

	public void UnlockEverything(){
		click ();
		UnlockAllPopUp.SetActive (true);
	}
    public void PlayButtonPressed()
    {
        click();
        actionOfButton("MapSelection");
    }

    public void PlaGame()
    {
        click();
        ref_UIManager.PlayGame();
    }
	public void click(){
		if(PlayerPrefs.GetString("Sounds").Equals("True")){
			GetComponent<AudioSource>().volume = 1;
			GetComponent<AudioSource>().PlayOneShot(ClickSound);
		}
	}
	void musicSetting(){
		if (PlayerPrefs.GetString ("Musics").Equals ("True")) {
			MusicSource.Play ();
			MusicOn [1].SetActive (true);
			MusicOn [0].SetActive (false);
		} else {
			MusicSource.Stop ();
			MusicOn [1].SetActive (false);
			MusicOn [0].SetActive (true);
		}
	}
	void soundSetting(){
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
			SoundOn [1].SetActive (true);
			SoundOn [0].SetActive (false);
		} else {
			SoundOn [1].SetActive (false);
			SoundOn [0].SetActive (true);
		}
	}
	public void setSound(bool s){
		PlayerPrefs.SetString ("Sounds", s.ToString());
		soundSetting();
		print("Sound is "+s.ToString());
	}
	public void setMusic(bool m){
		PlayerPrefs.SetString ("Musics", m.ToString());
		musicSetting();
		print("Music is "+m.ToString());
	}

	public void actionOfButton(string btn_type) {
		if (btn_type == "CharacterSelection") {
			click ();
			GC.OpenMenu ("CharacterSelection");
		} else if (btn_type == "SkinPage") {
			click ();
			GC.OpenMenu ("SkinPage");
		} else if (btn_type == "MissionSelection") {
            ref_UIManager.SetLevelAccordingToMap();
            GC.OpenMenu("MissionSelection");
		} else if (btn_type == "play_to_levels") {
			click ();
			GC.OpenMenu ("SeasonSelection");
		} else if(btn_type=="game_tasks")
		{
			click ();
			GC.OpenMenu ("Tasks");
			GC.OpenTask ("DailyTasks");
		}else if(btn_type=="achievements")
		{
			click ();
			GC.OpenTask ("GameAch");
		}else if(btn_type=="leaderboard")
		{
			click ();
			Application.LoadLevel (3);
		}else if(btn_type=="daily_tasks")
		{
			click ();
			GC.OpenTask ("DailyTasks");
		}else if(btn_type=="GunStore")
		{
			click ();
			GC.OpenMenu ("GunStore");
		}
		else if(btn_type == "settings")
		{
			GC.OpenMenu ("Settings");
			click ();
		}else if(btn_type=="cash")
		{
			GC.UpdateCash (50);
		}else if(btn_type=="gold")
		{
			GC.UpdateGold (100);
		}else if(btn_type=="xp")
		{
			GC.UpdateXP (10);
		}else if(btn_type=="energy")
		{
			GC.UpdateEnergy (1);
		}else if(btn_type=="back")
		{
			click ();
			GC.Back ();
		}else if(btn_type=="PopUpBeforeVideo")
		{
			click ();
			GameObject pop=Instantiate(GC.popup);
			pop.name="WatchVideo";
			pop.GetComponent<PopUp>().setPopUp("Watch Video!", "Watch Video and get reward of 100 Cash", "Watch Now", "RewardedVideo");
			pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
		}else if(btn_type=="rateus")
		{
			click ();
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		}else if(btn_type=="MapSelection")
		{
			GC.OpenMenu ("MapSelection");
		}
        else if (btn_type == "NextMap")
        {
            GC.NextMap();
        }
        else if (btn_type == "PreviousMap")
        {
            GC.PreviousMap();
        }
	}
}
