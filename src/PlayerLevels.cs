/*
 * At Start, reads the PlayerLevels XML from Resources and keeps xp_need and player_level from the
 * entry whose element name is "xp_" followed by the saved curr_lvl. For example, curr_lvl 4
 * matches <xp_4>, and a missing key matches <xp_0>. If no entry matches, xpNeeded and levelNo keep
 * their inspector values.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class PlayerLevels : MonoBehaviour {

		int size;
		public int xpNeeded;
		public int levelNo;
	
		void checkFileExists(string file){
		if(File.Exists(getPath(file)+".xml")){
			readingData(File.ReadAllText(getPath(file)+".xml"));		
		}
	}
	
	string getPath(string name){
	
		return Application.persistentDataPath+(name);
	}
	
	string GetiPhoneDocumentsPath() 
	{
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		// Strip "/Data" from path 
		path = path.Substring(0, path.LastIndexOf('/'));

		return path + "/Documents";
	}

	// Use this for initialization
	void Start () {
		TextAsset txt = Resources.Load("CustomData/PlayerLevels") as TextAsset; 
		readingData(txt.text);	
	}
	
	
	void readingData(string file){
		
		XmlDocument document = new XmlDocument ();
		document.LoadXml(file);
		
		// Entries are the children of the root element's last child.
		XmlNode node = document.LastChild.LastChild;
		int children = node.ChildNodes.Count;

		for(int i = 0; i < children; ++i){					
			XmlNode child = node.ChildNodes.Item(i);//level	

			if(child.Name.Equals("xp_"+PlayerPrefs.GetInt("curr_lvl").ToString()))
			{
				int childChildren = child.ChildNodes.Count;
				
				for (int j = 0; j < childChildren; ++j) {//level data
				XmlNode childChild = child.ChildNodes.Item (j);				
				if (childChild.Name == "xp_need") 
				{
					// int.Parse throws on text that is not numeric.
					xpNeeded = int.Parse(childChild.InnerText);
				}
				else
				if (childChild.Name == "player_level") 
				{
					levelNo = int.Parse(childChild.InnerText);
				}	
				}
			}
		}
		
	}
}
