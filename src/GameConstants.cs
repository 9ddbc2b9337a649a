/*
 * Wraps PlayerPrefs keys for kill counters, the contract count and the daily mission status.
 * Constructing an instance seeds any missing key with 0 or "NotDone" and leaves existing values
 * alone. The static accessors read and write the same keys directly, so they work whether or not
 * an instance was ever created, because a missing integer key reads as 0. Daily counters take an
 * increment, while each per-game counter adds one per call.
 */
using UnityEngine;
using System;


public class GameConstants {

	public GameConstants () {
		if (!PlayerPrefs.HasKey ("Daily_Chiefs_kills")) {
			PlayerPrefs.SetInt ("Daily_Chiefs_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Daily_Soldiers_kills")) {
			PlayerPrefs.SetInt ("Daily_Soldiers_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Daily_Rangers_kills")) {
			PlayerPrefs.SetInt ("Daily_Rangers_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Daily_Enemy_kills")) {
			PlayerPrefs.SetInt ("Daily_Enemy_kills", 0);
		}

		if (!PlayerPrefs.HasKey ("Game_Chiefs_kills")) {
			PlayerPrefs.SetInt ("Game_Chiefs_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Game_Soldiers_kills")) {
			PlayerPrefs.SetInt ("Game_Soldiers_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Game_Rangers_kills")) {
			PlayerPrefs.SetInt ("Game_Rangers_kills", 0);
		}
		if (!PlayerPrefs.HasKey ("Game_Enemy_kills")) {
			PlayerPrefs.SetInt ("Game_Enemy_kills", 0);
		}
		if(!PlayerPrefs.HasKey("Game_Contracts")){
			PlayerPrefs.SetInt ("Game_Contracts", 0);
		}

		// The status is a plain string: GamePlayController.OnGameUp writes "Done" here after a
		// Daily win, and OnGameOver writes "NotDone" after a Daily loss.
		if (!PlayerPrefs.HasKey ("Game_Daily_Mission")) {
			PlayerPrefs.SetString ("Game_Daily_Mission", "NotDone");
		}
	}

	// Daily Mission
	public static int getDailyChiefs(){
		return PlayerPrefs.GetInt ("Daily_Chiefs_kills");
	}


	/// <summary>
	/// Adds inc to the stored count rather than replacing it: setDailyChiefs(2) on a stored 3
	/// leaves 5. A negative inc subtracts, which resetDailyPrefs relies on.
	/// </summary>
	public static void setDailyChiefs(int inc){
		PlayerPrefs.SetInt ("Daily_Chiefs_kills", getDailyChiefs () + inc);
	}

	public static int getDailySoldiers(){
		return PlayerPrefs.GetInt ("Daily_Soldiers_kills");
	}


	public static void setDailySoldiers(int inc){
		PlayerPrefs.SetInt ("Daily_Soldiers_kills", getDailySoldiers () + inc);
	}

	public static int getDailyRangers(){
		return PlayerPrefs.GetInt ("Daily_Rangers_kills");
	}


	public static void setDailyRangers(int inc){
		PlayerPrefs.SetInt ("Daily_Rangers_kills", getDailyRangers () + inc);
	}

	public static int getDailyEnemy(){
		return PlayerPrefs.GetInt ("Daily_Enemy_kills");
	}


	public static void setDailyEnemy(int inc){
		PlayerPrefs.SetInt ("Daily_Enemy_kills", getDailyEnemy () + inc);
	}

	/// <summary>
	/// Each daily counter is zeroed by adding its negated value, for example 7 + (-7) = 0. It then
	/// writes "NotDone" under "DailyTaskAll", a key separate from "Game_Daily_Mission".
	/// </summary>
	public static void resetDailyPrefs(){
		setDailySoldiers (getDailySoldiers () * -1);
		setDailyChiefs (getDailyChiefs () * -1);
		setDailyRangers (getDailyRangers () * -1);
		setDailyEnemy (getDailyEnemy () * -1);
		PlayerPrefs.SetString ("DailyTaskAll", "NotDone");
	}

	// Single Game Mission
	public static int getGameChiefs(){
		return PlayerPrefs.GetInt ("Game_Chiefs_kills");
	}


	public static void setGameChiefs(){
		PlayerPrefs.SetInt ("Game_Chiefs_kills", getGameChiefs () + 1);
	}

	public static int getGameSoldiers(){
		return PlayerPrefs.GetInt ("Game_Soldiers_kills");
	}


	public static void setGameSoldiers(){
		PlayerPrefs.SetInt ("Game_Soldiers_kills", getGameSoldiers () + 1);
	}

	public static int getGameRangers(){
		return PlayerPrefs.GetInt ("Game_Rangers_kills");
	}


	public static void setGameRangers(){
		PlayerPrefs.SetInt ("Game_Rangers_kills", getGameRangers () + 1);
	}

	public static int getGameEnemy(){
		return PlayerPrefs.GetInt ("Game_Enemy_kills");
	}


	public static void setGameEnemy(){
		PlayerPrefs.SetInt ("Game_Enemy_kills", getGameEnemy () + 1);
	}

	public static int getGameContracts(){
		return PlayerPrefs.GetInt ("Game_Contracts");
	}


	/// <summary>
	/// GamePlayController.OnGameUp calls this once per completed Support mission.
	/// </summary>
	public static void setGameContracts(){
		PlayerPrefs.SetInt ("Game_Contracts", getGameContracts () + 1);
	}


	// Daily Mission
	public static string getDailyMission(){
		return PlayerPrefs.GetString ("Game_Daily_Mission");
	}


	public static void setDailyMission(string value){
		PlayerPrefs.SetString ("Game_Daily_Mission", value);
	}

	/// <summary>
	/// This class never seeds these three keys, so an absent key reads as 0.
	/// </summary>
	public static int getTotalCash(){
		return PlayerPrefs.GetInt ("total_cash");
	}

	public static int getTotalGold(){
		return PlayerPrefs.GetInt ("total_gold");
	}

	public static int getPlayerLevel(){
		return PlayerPrefs.GetInt ("curr_lvl");
	}


}
