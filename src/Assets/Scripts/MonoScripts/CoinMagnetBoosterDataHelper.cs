/*
 * Defines the fixed coin magnet catalogue: four booster levels keyed by CoinMagnetBoosterType,
 * built once into a shared helper on the first static call. Levels differ only in price and
 * duration; range stays 75 and every level unlocks at 1.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Plain record for one booster level. The catalogue returns these stored objects, so edits to them
/// are shared.
/// </summary>
public class CoinMagnetBoosterData
{
	public CoinMagnetBoosterData ()
	{
	}
	
	public CoinMagnetBoosterType Type{ get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public int Price { get; set; }
	/// <summary>
	/// Seconds, matching the durations written in the descriptions.
	/// </summary>
	public float Duration { get; set; }
	public float Range { get; set; }
	public int UnlockLevel { get; set; }
}

public class CoinMagnetBoosterDataHelper
{
	private Dictionary<CoinMagnetBoosterType, CoinMagnetBoosterData> ItemList;
	
	private static CoinMagnetBoosterDataHelper _sharedInstance = null;
	
	/// <summary>
	/// Returns the entry for a level, or null when the type has no entry. The ContainsKey check
	/// keeps the indexer from throwing.
	/// </summary>
	public static CoinMagnetBoosterData GetItemData (CoinMagnetBoosterType type)
	{
		if(_sharedInstance == null)
		{
			_sharedInstance = new CoinMagnetBoosterDataHelper();
		}
		
		if(_sharedInstance.ItemList.ContainsKey(type))
			return _sharedInstance.ItemList[type];
		
		return null;
	}
	
	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public static Dictionary<CoinMagnetBoosterType, CoinMagnetBoosterData> GetItemList()
	{
		if(_sharedInstance == null)
		{
			_sharedInstance = new CoinMagnetBoosterDataHelper();
		}
		
		return _sharedInstance.ItemList;
	}
	
	public CoinMagnetBoosterDataHelper()
	{
		Dictionary<CoinMagnetBoosterType, CoinMagnetBoosterData> list = new Dictionary<CoinMagnetBoosterType, CoinMagnetBoosterData>();
		
		// Level 1 costs 0 and lasts 5 seconds. Unlike the others, its Description gives no
		// duration line.
		list.Add(CoinMagnetBoosterType.CoinMagnetBoosterLevel1, new CoinMagnetBoosterData() 
					        { 		
					Type = CoinMagnetBoosterType.CoinMagnetBoosterLevel1,
					Name = "Coin Magnet Booster",
					Description = "This powerup enhances your eagle’s ability to collect all coins within range. Watch your coin collection grow rapidly and be sure to upgrade your coin magnet power up for longer duration times.",
					Price = 0,
					Duration = 5f, 
					Range = 75f,
					UnlockLevel = 1
		});
		
		// Each upgrade adds 2 seconds (5, 7, 9, 11) while the price doubles (2500, 5000, 10000).
		// The duration in each Description is text only and has to be edited alongside Duration.
		list.Add(CoinMagnetBoosterType.CoinMagnetBoosterLevel2, new CoinMagnetBoosterData() 
					        { 		
					Type = CoinMagnetBoosterType.CoinMagnetBoosterLevel2,
					Name = "Coin Magnet Level 2",
					Description = "This powerup enhances your eagle’s ability to collect all coins within range. Watch your coin collection grow rapidly and be sure to upgrade your coin magnet power up for longer duration times. \n\nEnhanced Magnetic Duration: 7 seconds",
					Price = 2500,
					Duration = 7f, 
					Range = 75f,
					UnlockLevel = 1
		});
		
		list.Add(CoinMagnetBoosterType.CoinMagnetBoosterLevel3, new CoinMagnetBoosterData() 
					        { 		
					Type = CoinMagnetBoosterType.CoinMagnetBoosterLevel3,
					Name = "Coin Magnet Level 3",
					Description = "This powerup enhances your eagle’s ability to collect all coins within range. Watch your coin collection grow rapidly and be sure to upgrade your coin magnet power up for longer duration times. \n\nEnhanced Magnetic Duration: 9 seconds",
					Price = 5000,
					Duration = 9f, 
					Range = 75f,
					UnlockLevel = 1
		});
		
		list.Add(CoinMagnetBoosterType.CoinMagnetBoosterLevel4, new CoinMagnetBoosterData() 
					        { 		
					Type = CoinMagnetBoosterType.CoinMagnetBoosterLevel4,
					Name = "Coin Magnet Level 4",
					Description = "This powerup enhances your eagle’s ability to collect all coins within range. Watch your coin collection grow rapidly and be sure to upgrade your coin magnet power up for longer duration times. \n\nEnhanced Magnetic Duration: 11 seconds",
					Price = 10000,
					Duration = 11f, 
					Range = 75f,
					UnlockLevel = 1
		});
		
	
		// Assigned only after all four Add calls; a duplicate key would throw before this line and
		// fail the constructor.
		ItemList = list;
	}
	
}
