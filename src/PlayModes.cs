/*
 * Loads two level tables from XML text assets into GameSeries, with index 0 for rifle and index 1
 * for shotgun, then fills the mode panel for the series that PlayerPrefs "CurrentSeries" names.
 * Start must run first, because Load and the two drawing methods index the arrays the readers
 * build, using the saved 1-based level counters. Drawing a series sets seriesName. PlayGame writes
 * seriesName back to PlayerPrefs, stores that level's cash, gold and XP rewards, and spawns the
 * loading object for the next scene. When saved energy is zero or less, PlayGame opens a popup
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class PlayModes : MonoBehaviour {

	/// <summary>
	/// Holds the level count of whichever XML was read most recently; each reader overwrites it and
	/// then sizes its arrays from it.
	/// </summary>
	int size;
	public AudioClip click;

	/// <summary>
	/// The GameSeries array below needs at least two entries set in the inspector: the rifle reader
	/// and drawer use index 0 and the shotgun ones use index 1.
	/// </summary>
	[Header("Custom data")]

	public series[] GameSeries;
	
	public Button PlayGameBtn;
	public Sprite sunnyIcon,cloudyIcon;
	public Button SniperSeriesBtn;
	public Button AssaultSeriesBtn;
	public GunStoreUICnotroller GS;
	public MenuController GC;
	public GameObject LoadingObj;
	/// <summary>
	/// seriesName names the series last loaded or drawn; PlayGame saves it and uses it to choose
	/// which reward arrays to read.
	/// </summary>
	string gunName,seriesName;

	public void SoundsPlay()
	{
		// Plays only when "Sounds" is exactly "True"; a missing key reads as an empty string, so
		// there is no sound.
		if(PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			this.GetComponent<AudioSource>().PlayOneShot(click);		
		}
	}

	void Awake()
	{
		// Seeds both level counters to 1 so that the drawers' "level - 1" index starts at 0 on a
		// first run.
		if(!PlayerPrefs.HasKey("CurrentRifleLevel")) {PlayerPrefs.SetInt("CurrentRifleLevel",1);}
		if(!PlayerPrefs.HasKey("CurrentShotgunLevel")) {PlayerPrefs.SetInt("CurrentShotgunLevel",1);}
	}
	
	// Use this for initialization
	public void Start () {
		GS = FindObjectOfType<GunStoreUICnotroller>();
		GC = FindObjectOfType<MenuController>();

		// Resources.Load gives null for a missing asset, so the "as" cast yields null and txt.text
		// then throws.
		TextAsset txt = Resources.Load("CustomData/RifleSeries") as TextAsset; 
		// The readers have to run before Load, since the drawing code indexes the arrays they
		// create.
		readingDataRifle(txt.text);

		TextAsset txt2 = Resources.Load("CustomData/ShotgunSeries") as TextAsset; 
		readingDataShotgun(txt2.text);

		if(!PlayerPrefs.HasKey("CurrentRifleLevel")) {PlayerPrefs.SetInt("CurrentRifleLevel",1);}
		if(!PlayerPrefs.HasKey("CurrentShotgunLevel")) {PlayerPrefs.SetInt("CurrentShotgunLevel",1);}

		print("Main Rifle "+PlayerPrefs.GetInt("CurrentRifleLevel"));
		print("Main Shotgun "+PlayerPrefs.GetInt("CurrentShotgunLevel"));
		print("Main "+PlayerPrefs.GetString("CurrentSeries"));
		print("shotgun  "+PlayerPrefs.GetString("current_shotgun"));
		print("rifle  "+PlayerPrefs.GetString("current_rifle"));

		// On a first run the series defaults to "rifle"; a stored value other than "rifle" or
		// "shotgun" matches neither branch in Load, so nothing is drawn.
		if(!PlayerPrefs.HasKey("CurrentSeries")) {
            PlayerPrefs.SetString("CurrentSeries","rifle");
        }

		// Copied here so that PlayGame has a series even if no draw method has run since Start.
		seriesName = PlayerPrefs.GetString("CurrentSeries");

		Load();
	}
	
	//check if data files are exists
	void checkFileExists_rifle(string file){
		// Reads a saved XML copy, when one exists, through the same rifle reader, replacing the
		// table built from Resources.
		if(File.Exists(getPath(file)+".xml")){
			readingDataRifle(File.ReadAllText(getPath(file)+".xml"));
		}
	}

	//check if data files are exists
	void checkFileExists_shotgun(string file){
		if(File.Exists(getPath(file)+".xml")){
			readingDataShotgun(File.ReadAllText(getPath(file)+".xml"));
		}
	}

	string getPath(string name){	
		// Joins the name straight onto persistentDataPath with no separator, so "/RifleSeries"
		// gives "<persistentDataPath>/RifleSeries".
		return Application.persistentDataPath+(name);
	}

	string GetiPhoneDocumentsPath() 
	{
		// Drops the last five characters and then everything from the final slash onward; for
		// example "/var/x/App.app/Data" becomes "/var/x/App.app", then "/var/x", then
		// "/var/x/Documents".
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		// Strip "/Data" from path 
		path = path.Substring(0, path.LastIndexOf('/'));

		return path + "/Documents";
	}

	//show data
	public void Load(){

		// Uses an exact, case-sensitive match to pick the drawer that fits the saved series.
		if(PlayerPrefs.GetString("CurrentSeries").Equals("rifle"))	
		{
			DrawingUI_rifle();
		}
		else if(PlayerPrefs.GetString("CurrentSeries").Equals("shotgun")){
			DrawingUI_shotgun();
		}
	}

	//Reading data
	void readingDataRifle(string file){
			
		XmlDocument document = new XmlDocument ();
		document.LoadXml(file);
		
		// The level list is taken to be the last child of the document's last node (the root
		// element), with one child element per level.
		XmlNode node = document.LastChild.LastChild;
		int children = node.ChildNodes.Count;
		// Every array is sized to the level count, and level i's fields go into index i, which
		// keeps the arrays parallel.
		size = children;

		//array
		GameSeries[0].level_number = new int[size];
		GameSeries[0].level_objectives = new string[size];
		GameSeries[0].level_reward_cash = new int[size];
		GameSeries[0].level_reward_gold = new int[size];
		GameSeries[0].level_gun_type = new string[size];
		GameSeries[0].xp = new int[size];
		
		for(int i = 0; i < children; ++i){					
			XmlNode child = node.ChildNodes.Item(i);//level
			int childChildren = child.ChildNodes.Count;
			
			for (int j = 0; j < childChildren; ++j) {//level data
				XmlNode childChild = child.ChildNodes.Item (j);				
				// Fields are matched by element name, and unknown names are ignored. A missing
				// field leaves 0 or null at that index, and int.Parse throws on text that is not
				// numeric.
				if (childChild.Name == "number") 
				{
					GameSeries[0].level_number[i] = int.Parse(childChild.InnerText);
				}

				if (childChild.Name == "objective") {
					GameSeries[0].level_objectives[i] = childChild.InnerText;
				}

				if (childChild.Name == "reward_cash") {
					GameSeries[0].level_reward_cash[i] =  int.Parse(childChild.InnerText);					
				}

				if (childChild.Name == "reward_gold") {
					GameSeries[0].level_reward_gold[i] =  int.Parse(childChild.InnerText);					
				}

				if (childChild.Name == "gun") {
					GameSeries[0].level_gun_type[i] = childChild.InnerText;
				}

				// There is only one weatherName per series, so each level that has a weather
				// element overwrites it and the last such level wins.
				if (childChild.Name == "weather") {
					GameSeries[0].weatherName = childChild.InnerText;
				}

                if (childChild.Name == "xp")
                {
                    GameSeries[0].xp[i] = int.Parse(childChild.InnerText);
                }
			}
		}
	
			
	}

	public void BtnAction()
	{
		if(PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			this.GetComponent<AudioSource>().PlayOneShot(click);		
		}
	}

	public void PlayGame()
	{
		if(PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			this.GetComponent<AudioSource>().PlayOneShot(click);		
		}

		if(AdsManager.Instance)
		{
			AdsManager.Instance.HideBanner();
		}


		// A missing energy key reads as 0, so the popup opens. Its "energyLowForPlay" action lets
		// the popup close itself when pressed.
		if(PlayerPrefs.GetInt("curr_energy")<=0)
		{
			GC = FindObjectOfType<MenuController>();
			GameObject obj = Instantiate(GC.popup);
			obj.GetComponent<PopUp>().setPopUp("Low Energy","Do you want to Fill energy? or wait for 15 minutes!","PURCHASE","energyLowForPlay");
			obj.gameObject.transform.SetParent(GC.gameObject.transform, false);
		}
		else
		{

			// Saves the series last drawn so the next scene knows which series was chosen.
			PlayerPrefs.SetString("CurrentSeries",seriesName);		


			if(seriesName.Equals("rifle")){
				// The counter is 1-based: CurrentRifleLevel 3 reads index 2. A counter above the
				// number of levels throws IndexOutOfRangeException.
				PlayerPrefs.SetInt("CashReward",GameSeries[0].level_reward_cash[PlayerPrefs.GetInt("CurrentRifleLevel") - 1]);
				PlayerPrefs.SetInt("GoldReward",GameSeries[0].level_reward_gold[PlayerPrefs.GetInt("CurrentRifleLevel") - 1]);
				PlayerPrefs.SetInt("XpReward",GameSeries[0].xp[PlayerPrefs.GetInt("CurrentRifleLevel") - 1]);
			}
			else if(seriesName.Equals("shotgun")){
				PlayerPrefs.SetInt("CashReward",GameSeries[1].level_reward_cash[PlayerPrefs.GetInt("CurrentShotgunLevel") - 1]);
				PlayerPrefs.SetInt("GoldReward",GameSeries[1].level_reward_gold[PlayerPrefs.GetInt("CurrentShotgunLevel") - 1]);
				PlayerPrefs.SetInt("XpReward",GameSeries[1].xp[PlayerPrefs.GetInt("CurrentShotgunLevel") - 1]);
			}

			// The local is named Load, which hides the method of the same name inside this block.
			GameObject Load = Instantiate(LoadingObj);
			Load.GetComponent<Loading> ().levelName ("Favela_Scene");
			// Passing false keeps the prefab's local layout under the MenuController object
			// instead of its world position.
			Load.gameObject.transform.SetParent(GC.gameObject.transform, false);

            // Adds the time spent in this scene since it loaded to the running total kept in
            // "Timer".
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
        }
		
	}

	//Drawing Data
	public void DrawingUI_rifle(){

		GameSeries[0].panel_title_series.text = "Sniper Series";
		// The text shows the level's "number" element over the level count, for example "3/20".
		// GetInt defaults to 1 here, so a missing key reads index 0.
		GameSeries[0].panel_currentLevelText.text = GameSeries[0].level_number[PlayerPrefs.GetInt("CurrentRifleLevel",1)-1].ToString()+"/"+GameSeries[0].level_number.Length.ToString();
		GameSeries[0].currentLevel_info.text = GameSeries[0].level_number[PlayerPrefs.GetInt("CurrentRifleLevel",1)-1].ToString()+"/"+GameSeries[0].level_number.Length.ToString();
		GameSeries[0].panel_currentObjText.text = GameSeries[0].level_objectives[PlayerPrefs.GetInt("CurrentRifleLevel",1)-1].ToString();
		GameSeries[0].panel_currentCashRewardText.text = GameSeries[0].level_reward_cash[PlayerPrefs.GetInt("CurrentRifleLevel",1)-1].ToString();
		GameSeries[0].panel_currentGoldRewardText.text = GameSeries[0].level_reward_gold[PlayerPrefs.GetInt("CurrentRifleLevel",1)-1].ToString();
		// Weather values other than "sunny" or "cloudy" leave the icon as it was.
		if(GameSeries[0].weatherName.Equals("sunny"))
		{
			GameSeries[0].weatherIcon.sprite = sunnyIcon;
		}
		else if(GameSeries[0].weatherName.Equals("cloudy"))
		{
			GameSeries[0].weatherIcon.sprite = cloudyIcon;
		}
		
		seriesName = "rifle";
		
		// Finds the sprite whose name equals the current level's gun text. If none matches, the
		// gun image and both buttons keep their previous state.
		foreach(Sprite img in GameSeries[0].myGuns)
		{			
			if(img.name == GameSeries[0].level_gun_type[PlayerPrefs.GetInt("CurrentRifleLevel")-1])
			{
				GameSeries[0].panel_currentGun.sprite = img;
				GameSeries[0].panel_currentGunText.text = "Required "+GameSeries[0].level_gun_type[PlayerPrefs.GetInt("CurrentRifleLevel")-1];
				
				// Only the exact value "none" counts as no rifle equipped; any other value,
				// including the empty string for a missing key, enables Play.
				if(!PlayerPrefs.GetString("current_rifle").Equals("none"))
				{
					
					GameSeries[0].equipBtn.image.sprite = GameSeries[0].equiped;
					GameSeries[0].equipBtn.interactable = false;
					
					PlayGameBtn.interactable = true;
				}
				else
				{
					GameSeries[0].equipBtn.image.sprite = GameSeries[0].equip;
					GameSeries[0].equipBtn.interactable = true;					
					gunName = img.name;

					// Play stays disabled while the equip button is offered.
					PlayGameBtn.interactable = false;
				}
			}
		}		
		
	}
	
	
	//Reading data
	void readingDataShotgun(string file){
			
		XmlDocument document = new XmlDocument ();
		document.LoadXml(file);
		
		XmlNode node = document.LastChild.LastChild;
		int children = node.ChildNodes.Count;
		// Parses the same structure as the rifle reader but fills GameSeries[1], and it overwrites
		// size as well.
		size = children;
		
		//array
		GameSeries[1].level_number = new int[size];
		GameSeries[1].level_objectives = new string[size];
		GameSeries[1].level_reward_cash = new int[size];
		GameSeries[1].level_reward_gold = new int[size];
		GameSeries[1].level_gun_type = new string[size];
        GameSeries[1].xp = new int[size];

		
		for(int i = 0; i < children; ++i){					
			XmlNode child = node.ChildNodes.Item(i);//level
			int childChildren = child.ChildNodes.Count;
			
			for (int j = 0; j < childChildren; ++j) {//level data
				XmlNode childChild = child.ChildNodes.Item (j);				
				if (childChild.Name == "number") 
				{
					GameSeries[1].level_number[i] = int.Parse(childChild.InnerText);
				}
				
				if (childChild.Name == "objective") {
					GameSeries[1].level_objectives[i] = childChild.InnerText;
				}
				
				if (childChild.Name == "reward_cash") {
					GameSeries[1].level_reward_cash[i] =  int.Parse(childChild.InnerText);					
				}
				
				if (childChild.Name == "reward_gold") {
					GameSeries[1].level_reward_gold[i] =  int.Parse(childChild.InnerText);					
				}
				
				if (childChild.Name == "gun") {
					GameSeries[1].level_gun_type[i] = childChild.InnerText;
				}
				
				if (childChild.Name == "weather") {
					GameSeries[1].weatherName = childChild.InnerText;
				}

                if (childChild.Name == "xp")
                {
                    GameSeries[1].xp[i] = int.Parse(childChild.InnerText);
                }
			}
		}
		
		
	}
	
	//Drawing Data
	public void DrawingUI_shotgun(){
		
		GameSeries[1].panel_title_series.text = "Assault Series";
		// Unlike the rifle drawer, this calls GetInt without a default, so it depends on Awake
		// having stored 1; a missing key would read index -1.
		GameSeries[1].panel_currentLevelText.text = GameSeries[1].level_number[PlayerPrefs.GetInt("CurrentShotgunLevel")-1].ToString()+"/"+GameSeries[1].level_number.Length.ToString();
		GameSeries[1].currentLevel_info.text = GameSeries[1].level_number[PlayerPrefs.GetInt("CurrentShotgunLevel")-1].ToString()+"/"+GameSeries[1].level_number.Length.ToString();
		GameSeries[1].panel_currentObjText.text = GameSeries[1].level_objectives[PlayerPrefs.GetInt("CurrentShotgunLevel")-1].ToString();
		GameSeries[1].panel_currentCashRewardText.text = GameSeries[1].level_reward_cash[PlayerPrefs.GetInt("CurrentShotgunLevel")-1].ToString();
		GameSeries[1].panel_currentGoldRewardText.text = GameSeries[1].level_reward_gold[PlayerPrefs.GetInt("CurrentShotgunLevel")-1].ToString();
		if(GameSeries[1].weatherName.Equals("sunny"))
		{
			GameSeries[1].weatherIcon.sprite = sunnyIcon;
		}
		else if(GameSeries[1].weatherName.Equals("cloudy"))
		{
			GameSeries[1].weatherIcon.sprite = cloudyIcon;
		}
		
		seriesName = "shotgun";
		
		
		foreach(Sprite img in GameSeries[1].myGuns)
		{			
			if(img.name == GameSeries[1].level_gun_type[PlayerPrefs.GetInt("CurrentShotgunLevel")-1])
			{
				GameSeries[1].panel_currentGun.sprite = img;
				GameSeries[1].panel_currentGunText.text = "Required "+GameSeries[1].level_gun_type[PlayerPrefs.GetInt("CurrentShotgunLevel")-1];
				
				// Same rule as the rifle check, applied to the "current_shotgun" key.
				if(!PlayerPrefs.GetString("current_shotgun").Equals("none"))
				{
					
					GameSeries[1].equipBtn.image.sprite = GameSeries[1].equiped;
					GameSeries[1].equipBtn.interactable = false;
					
					PlayGameBtn.interactable = true;
				}
				else
				{
					GameSeries[1].equipBtn.image.sprite = GameSeries[1].equip;
					GameSeries[1].equipBtn.interactable = true;					
					gunName = img.name;

					PlayGameBtn.interactable = false;
				}
			}
		}		
		
	}

	/// <summary>
	/// Serializable so that each series' UI references and level tables can be set and inspected in
	/// the editor.
	/// </summary>
	[System.Serializable]
	public class series
	{
		public type Series_type;
		public enum type{ Rifle,Shot_Gun };

		public Text panel_title_series,panel_currentLevelText,panel_currentObjText,panel_currentCashRewardText,panel_currentGoldRewardText,panel_currentGunText;
		public Image weatherIcon,panel_currentGun;
		public Sprite[] myGuns;
		public Sprite equip,equiped;
		public Button equipBtn;	
		
		[Header("\tMain Button")]
		[Space(10)]
		
		public Text currentLevel_info;
		public Sprite[] normalBtn;
		public Sprite[] pressedBtn;
		public Button mainButton;
		public string weatherName;
        /// <summary>
        /// xp runs parallel to the XML level arrays below: index i is level i's experience reward.
        /// </summary>
        public int[] xp;

        [Header("\tXML data")]
		[Space(10)]
			
		public int[] level_number;
		public string[] level_objectives;
		public int[] level_reward_cash;
		public int[] level_reward_gold;
		public string[] level_gun_type;

	}	
}
