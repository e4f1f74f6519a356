/*
 * Holds the shop table of jet fuel canister packs. JetFuelPackDataHelper fills a dictionary keyed
 * by JetFuelPackType with four packs and builds it lazily on the first call to either static
 * accessor. It then hands the same stored objects to every caller.
 */
using UnityEngine;

public class JetFuelPackData {
	public JetFuelPackData() {}
	
	public JetFuelPackType Type { get; set; }
	public string Name { get; set; } 
	public string Description { get; set; } 
	/// <summary>
	/// Number of canisters the pack stands for. The Name string repeats this count, so the two have
	/// to be changed together.
	/// </summary>
	public int JetFuels { get; set; }
	public int Price { get; set; }
	public int UnlockLevel { get; set; }
}

public class JetFuelPackDataHelper {
	private System.Collections.Generic.Dictionary<JetFuelPackType, JetFuelPackData> ItemList;
	public JetFuelPackDataHelper() {
		var data = new System.Collections.Generic.Dictionary<JetFuelPackType, JetFuelPackData>();
		// Every pack costs 50 per canister: 2 for 100, 4 for 200, 8 for 400 and 20 for 1000, all
		// open from level 1.
		data.Add(JetFuelPackType.JetFuelPack1, 	
			new JetFuelPackData{Type=JetFuelPackType.JetFuelPack1, 	
				Name="2 Jetpack Fuel Canisters",	
				Description="Get fuel for your Jetpacks right here! One Jetpack Fuel Canister gives you one boost of jet speed. Keep your fuel stock ready to rev up to full throttle anytime! \n\nMust have Jetpacks equipped to use jetpack fuel",						
				JetFuels=2, Price=100, UnlockLevel=1});
		data.Add(JetFuelPackType.JetFuelPack2, 	
			new JetFuelPackData{Type=JetFuelPackType.JetFuelPack2, 	
				Name="4 Jetpack Fuel Canisters",	
				Description="Get fuel for your Jetpacks right here! One Jetpack Fuel Canister gives you one boost of jet speed. Keep your fuel stock ready to rev up to full throttle anytime! \n\nMust have Jetpacks equipped to use jetpack fuel",						
				JetFuels=4, Price=200, UnlockLevel=1});
		data.Add(JetFuelPackType.JetFuelPack3, 	
			new JetFuelPackData{Type=JetFuelPackType.JetFuelPack3, 	
				Name="8 Jetpack Fuel Canisters",	
				Description="Get fuel for your Jetpacks right here! One Jetpack Fuel Canister gives you one boost of jet speed. Keep your fuel stock ready to rev up to full throttle anytime! \n\nMust have Jetpacks equipped to use jetpack fuel",						
				JetFuels=8, Price=400, UnlockLevel=1});
		data.Add(JetFuelPackType.JetFuelPack4, 	
			new JetFuelPackData{Type=JetFuelPackType.JetFuelPack4, 	
				Name="20 Jetpack Fuel Canisters",	
				Description="Get fuel for your Jetpacks right here! One Jetpack Fuel Canister gives you one boost of jet speed. Keep your fuel stock ready to rev up to full throttle anytime! \n\nMust have Jetpacks equipped to use jetpack fuel",
		        JetFuels=20, Price=1000, UnlockLevel=1});

		// Reached only if all four Adds succeed. A repeated key throws before this point and
		// leaves _sharedInstance null, so the next accessor call rebuilds from scratch.
		ItemList = data;		
	}
	
	private static JetFuelPackDataHelper _sharedInstance = null;
	
	/// <summary>
	/// Returns the pack for a type, or null when the type has no entry. GetItemList returns the
	/// same live dictionary, so changes made through it affect later lookups here.
	/// </summary>
	public static JetFuelPackData GetItemData(JetFuelPackType type) {
		if (_sharedInstance == null) {
			_sharedInstance = new JetFuelPackDataHelper();
		}

		if (_sharedInstance.ItemList.ContainsKey(type)) {
			return _sharedInstance.ItemList[type];
		}
		return null;
	}	

	public static System.Collections.Generic.Dictionary<JetFuelPackType, JetFuelPackData> GetItemList()
	{
		if (_sharedInstance == null) {
			_sharedInstance = new JetFuelPackDataHelper();
		}
		
		return _sharedInstance.ItemList;
	}
}
