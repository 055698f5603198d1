/// <summary>
/// Class that contains the parameters of a collectable entry in the collectables list
/// </summary>

using UnityEngine;

/// <summary>
/// One row of a collectables category, holding the progress counts of a single entry.
/// </summary>
public class CollectablesEntryInfo 
{
public string categoryName;

	//the sprite of the icon of the category this entry belongs to
	public string categoryIconName; 
	
	//the sprite of the collectable of this entry
	public string collectableIconName;
	
	/// <summary>
	/// The category shows collectablesGot over collectablesTotal and adds both across its entries.
	/// 3 of 5 plus 2 of 5 shows "5/10".
	/// </summary>
	public int collectablesGot;
	public int collectablesTotal;
	
}
