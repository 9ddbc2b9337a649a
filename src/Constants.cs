using UnityEngine;

/// <summary>
/// Stores all the constant variables used in the game.
/// This is to be able to make changes to different variables in one file when in development.
/// </summary>

public class Constants
{
	/// <summary>
	/// Store product identifiers: the string values, not the constant names, are what the store
	/// must recognise.
	/// </summary>
	public const string SKU_RemoveAdd	= "remove_ads";

	public const string SKU_UL			= "unlock_levels";
	
	/****************************** Cash packs ******************************/

	public const string SKU_CASHPACK1   = "cashpack1"; 		
	
	public const string SKU_CASHPACK2   = "cashpack2"; 		

	public const string SKU_CASHPACK3	= "cashpack3"; 		
	
	public const string SKU_CASHPACK4   = "cashpack4"; 		
	
	
    
}
