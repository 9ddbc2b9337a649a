using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads the seasons, their series and the levels of each series from Resources
/// "CustomData/GameData" for the mission-selection screen.
/// </summary>
public class GameDataReader : MonoBehaviour {

	public static GameDataReader Instance;
	public MenuController menuController;
	public List<Season> AllSeason = new List<Season>();

	[System.Serializable]
	public class Season {
		public string Name;
		public List<Series> listOfSeries = new List<Series>();
	}

	[System.Serializable]
	public class Series {
		public string Name;
		public List<Level> listOfLevels = new List<Level>();
	}

	[System.Serializable]
	public class Level {
		public int levelNo;
		public string Objective;
		public int CashReward, GoldReward, Xp;
	}

	void Awake () {
		Instance = this;
		TextAsset txt = Resources.Load("CustomData/GameData") as TextAsset;
		readingData(txt.text);
	}

	/// <summary>
	/// The seasons are the last child of the root; each season holds its name and its series, and
	/// each series its name and levels.
	/// </summary>
	void readingData (string file) {
		XmlDocument document = new XmlDocument();
		document.LoadXml(file);
		AllSeason.Clear();
		XmlNode node = document.LastChild.LastChild;
		foreach (XmlNode seasonNode in node.ChildNodes) {
			Season season = new Season();
			foreach (XmlNode child in seasonNode.ChildNodes) {
				if (child.Name == "name") {
					season.Name = child.InnerText;
				}
				if (child.Name == "series") {
					season.listOfSeries.Add(readingSeries(child));
				}
			}
			AllSeason.Add(season);
		}
	}

	Series readingSeries (XmlNode seriesNode) {
		Series series = new Series();
		foreach (XmlNode child in seriesNode.ChildNodes) {
			if (child.Name == "name") {
				series.Name = child.InnerText;
			}
			if (child.Name == "level") {
				Level level = new Level();
				foreach (XmlNode data in child.ChildNodes) {
					if (data.Name == "number") {
						level.levelNo = int.Parse(data.InnerText);
					}
					if (data.Name == "objective") {
						level.Objective = data.InnerText;
					}
					if (data.Name == "reward_cash") {
						level.CashReward = int.Parse(data.InnerText);
					}
					if (data.Name == "reward_gold") {
						level.GoldReward = int.Parse(data.InnerText);
					}
					if (data.Name == "xp") {
						level.Xp = int.Parse(data.InnerText);
					}
				}
				series.listOfLevels.Add(level);
			}
		}
		return series;
	}
}
