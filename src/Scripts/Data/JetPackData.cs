/*
 * Holds the jetpack catalogue. JetPackData describes one jetpack's price, unlock level, starting
 * fuel capacity and speed boost. JetPackDataHelper fills a dictionary keyed by EagleAttachmentType
 * with twenty jetpacks, four levels of five styles each. The helper is created on the first
 * GetItemData or GetItemList call and then reused, and callers receive the stored objects rather
 * than copies. Within a level every style shares price, unlock level, capacity and boost values;
 * styles are told apart by Type, Name and TextureName.
 */
using UnityEngine;

/// <summary>
/// Plain record filled through object initializers. The explicit parameterless constructor is the
/// one those initializers use, and every property stays writable afterwards.
/// </summary>
public class JetPackData {
	public JetPackData() {}
	
	/// <summary>
	/// Always the same enum member as the entry's dictionary key. The enum is shared with helmets,
	/// so this helper and HelmetDataHelper key on different members of one enum.
	/// </summary>
	public EagleAttachmentType Type { get; set; }
	public string Name { get; set; } 
	public string Description { get; set; } 
	public int Price { get; set; }
	public int UnlockLevel { get; set; }
	/// <summary>
	/// Starting fuel canisters: 2, 3, 4 and 6 for levels 1 to 4, matching the figure quoted in each
	/// Description.
	/// </summary>
	public int Capacity { get; set; }
	/// <summary>
	/// Stored as the increase over normal speed rather than the total. For example, 0.50f is paired
	/// with the text 150% and 0.80f with 180%, so the description shows (1 + BoostFactor) × 100.
	/// </summary>
	public float BoostFactor { get; set; }
	/// <summary>
	/// Set to 5f for levels 1 and 2 and to 7f for levels 3 and 4.
	/// </summary>
	public float BoostDuration { get; set; }
	/// <summary>
	/// Reuses the names BodyArmorMetal1 to BodyArmorMetal5 by style number, so the same five names
	/// repeat across all four levels. For example, Level 1 Style 3 and Level 4 Style 3 both use
	/// "BodyArmorMetal3".
	/// </summary>
	public string TextureName { get; set; }
}

public class JetPackDataHelper {
	/// <summary>
	/// Built once in the constructor and reached only through the static accessors and
	/// _sharedInstance.
	/// </summary>
	private System.Collections.Generic.Dictionary<EagleAttachmentType, JetPackData> ItemList;
	/// <summary>
	/// Adds twenty entries with Dictionary.Add, which throws ArgumentException if two share a key.
	/// Entries are grouped by level, five styles per group, and each group raises price, unlock
	/// level, capacity and boost over the one before.
	/// </summary>
	public JetPackDataHelper() {
		var data = new System.Collections.Generic.Dictionary<EagleAttachmentType, JetPackData>();
		// Level 1: price 5000, unlock level 1, capacity 2, BoostFactor 0.50f, BoostDuration 5f.
		data.Add(EagleAttachmentType.JetpackLevel1Style1, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel1Style1, 	
				Name="Level 1 Style 1",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 150% for 5 seconds per game\n\nJetpack Capacity: 2 fuel canisters to begin each round",						
				Price=5000,	UnlockLevel=1, Capacity=2, BoostFactor=0.50f, BoostDuration=5f, TextureName="BodyArmorMetal1"});
		data.Add(EagleAttachmentType.JetpackLevel1Style2, 	
		    new JetPackData{Type=EagleAttachmentType.JetpackLevel1Style2, 	
				Name="Level 1 Style 2",	
		        Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 150% for 5 seconds per game\n\nJetpack Capacity: 2 fuel canisters to begin each round",						 
				Price=5000,	UnlockLevel=1, Capacity=2, BoostFactor=0.50f, BoostDuration=5f, TextureName="BodyArmorMetal2"});
		data.Add(EagleAttachmentType.JetpackLevel1Style3,	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel1Style3,	
				Name="Level 1 Style 3",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 150% for 5 seconds per game\n\nJetpack Capacity: 2 fuel canisters to begin each round",						
				Price=5000,	UnlockLevel=1, Capacity=2, BoostFactor=0.50f, BoostDuration=5f, TextureName="BodyArmorMetal3"});
		data.Add(EagleAttachmentType.JetpackLevel1Style4,	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel1Style4,	
				Name="Level 1 Style 4",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 150% for 5 seconds per game\n\nJetpack Capacity: 2 fuel canisters to begin each round",						
				Price=5000,	UnlockLevel=1, Capacity=2, BoostFactor=0.50f, BoostDuration=5f, TextureName="BodyArmorMetal4"});
		data.Add(EagleAttachmentType.JetpackLevel1Style5,	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel1Style5,	
				Name="Level 1 Style 5",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 150% for 5 seconds per game\n\nJetpack Capacity: 2 fuel canisters to begin each round",						
				Price=5000,	UnlockLevel=1, Capacity=2, BoostFactor=0.50f, BoostDuration=5f, TextureName="BodyArmorMetal5"});
		
		// Level 2: double the price at 10000, unlock level 6, one more canister, and a factor
		// raised by 0.10 to 0.60f, with the same 5f duration.
		data.Add(EagleAttachmentType.JetpackLevel2Style1, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel2Style1, 	
				Name="Level 2 Style 1",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 160% for 5 seconds per game\n\nJetpack Capacity: 3 fuel canisters to begin each round",						
				Price=10000,	UnlockLevel=6, Capacity=3, BoostFactor=0.60f, BoostDuration=5f, TextureName="BodyArmorMetal1"});
		data.Add(EagleAttachmentType.JetpackLevel2Style2, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel2Style2, 	
				Name="Level 2 Style 2",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 160% for 5 seconds per game\n\nJetpack Capacity: 3 fuel canisters to begin each round",						
				Price=10000,	UnlockLevel=6, Capacity=3, BoostFactor=0.60f, BoostDuration=5f, TextureName="BodyArmorMetal2"});
		data.Add(EagleAttachmentType.JetpackLevel2Style3, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel2Style3, 	
				Name="Level 2 Style 3",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 160% for 5 seconds per game\n\nJetpack Capacity: 3 fuel canisters to begin each round",						
				Price=10000,	UnlockLevel=6, Capacity=3, BoostFactor=0.60f, BoostDuration=5f, TextureName="BodyArmorMetal3"});
		data.Add(EagleAttachmentType.JetpackLevel2Style4, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel2Style4, 	
				Name="Level 2 Style 4",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 160% for 5 seconds per game\n\nJetpack Capacity: 3 fuel canisters to begin each round",						
				Price=10000,	UnlockLevel=6, Capacity=3, BoostFactor=0.60f, BoostDuration=5f, TextureName="BodyArmorMetal4"});
		data.Add(EagleAttachmentType.JetpackLevel2Style5, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel2Style5, 	
				Name="Level 2 Style 5",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 160% for 5 seconds per game\n\nJetpack Capacity: 3 fuel canisters to begin each round",						
				Price=10000,	UnlockLevel=6, Capacity=3, BoostFactor=0.60f, BoostDuration=5f, TextureName="BodyArmorMetal5"});
		
		// Level 3: price 20000, unlock level 11, capacity 4, factor 0.70f, and BoostDuration rises
		// to 7f.
		data.Add(EagleAttachmentType.JetpackLevel3Style1, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel3Style1, 	
				Name="Level 3 Style 1",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 170% for 5 seconds per game\n\nJetpack Capacity: 4 fuel canisters to begin each round",						
				Price=20000,	UnlockLevel=11, Capacity=4, BoostFactor=0.70f, BoostDuration=7f, TextureName="BodyArmorMetal1"});
		data.Add(EagleAttachmentType.JetpackLevel3Style2, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel3Style2, 	
				Name="Level 3 Style 2",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 170% for 5 seconds per game\n\nJetpack Capacity: 4 fuel canisters to begin each round",						
				Price=20000,	UnlockLevel=11, Capacity=4, BoostFactor=0.70f, BoostDuration=7f, TextureName="BodyArmorMetal2"});
		data.Add(EagleAttachmentType.JetpackLevel3Style3, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel3Style3, 	
				Name="Level 3 Style 3",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 170% for 5 seconds per game\n\nJetpack Capacity: 4 fuel canisters to begin each round",						 
				Price=20000,	UnlockLevel=11, Capacity=4, BoostFactor=0.70f, BoostDuration=7f, TextureName="BodyArmorMetal3"});
		data.Add(EagleAttachmentType.JetpackLevel3Style4, 	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel3Style4, 	
				Name="Level 3 Style 4",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 170% for 5 seconds per game\n\nJetpack Capacity: 4 fuel canisters to begin each round",						 
				Price=20000,	UnlockLevel=11, Capacity=4, BoostFactor=0.70f, BoostDuration=7f, TextureName="BodyArmorMetal4"});
		data.Add(EagleAttachmentType.JetpackLevel3Style5,	
			new JetPackData{Type=EagleAttachmentType.JetpackLevel3Style5,	
				Name="Level 3 Style 5",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 170% for 5 seconds per game\n\nJetpack Capacity: 4 fuel canisters to begin each round",						 
				Price=20000,	UnlockLevel=11, Capacity=4, BoostFactor=0.70f, BoostDuration=7f, TextureName="BodyArmorMetal5"});
		
		// The top group is keyed by JetpackInsaneStyle1 to JetpackInsaneStyle5 rather than
		// JetpackLevel4 members, while its Name shows "Level 4", so lookups must use the Insane
		// members. Price 40000, unlock level 16, capacity 6, factor 0.80f, duration 7f.
		data.Add(EagleAttachmentType.JetpackInsaneStyle1, 	
			new JetPackData{Type=EagleAttachmentType.JetpackInsaneStyle1, 	
				Name="Level 4 Style 1",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 180% for 5 seconds per game\n\nJetpack Capacity: 6 fuel canisters to begin each round",						
				Price=40000,	UnlockLevel=16, Capacity=6, BoostFactor=0.80f, BoostDuration=7f, TextureName="BodyArmorMetal1"});
		data.Add(EagleAttachmentType.JetpackInsaneStyle2, 	
			new JetPackData{Type=EagleAttachmentType.JetpackInsaneStyle2, 	
				Name="Level 4 Style 2",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 180% for 5 seconds per game\n\nJetpack Capacity: 6 fuel canisters to begin each round",						
				Price=40000,	UnlockLevel=16, Capacity=6, BoostFactor=0.80f, BoostDuration=7f, TextureName="BodyArmorMetal2"});
		data.Add(EagleAttachmentType.JetpackInsaneStyle3, 	
			new JetPackData{Type=EagleAttachmentType.JetpackInsaneStyle3, 	
				Name="Level 4 Style 3",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 180% for 5 seconds per game\n\nJetpack Capacity: 6 fuel canisters to begin each round",						
				Price=40000,	UnlockLevel=16, Capacity=6, BoostFactor=0.80f, BoostDuration=7f, TextureName="BodyArmorMetal3"});
		data.Add(EagleAttachmentType.JetpackInsaneStyle4, 	
			new JetPackData{Type=EagleAttachmentType.JetpackInsaneStyle4, 	
				Name="Level 4 Style 4",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 180% for 5 seconds per game\n\nJetpack Capacity: 6 fuel canisters to begin each round",						
				Price=40000,	UnlockLevel=16, Capacity=6, BoostFactor=0.80f, BoostDuration=7f, TextureName="BodyArmorMetal4"});
		data.Add(EagleAttachmentType.JetpackInsaneStyle5, 	
			new JetPackData{Type=EagleAttachmentType.JetpackInsaneStyle5,
				Name="Level 4 Style 5",	
				Description="The Jetpack gives you a quick boost of speed that saves you time, energy and effort. Race through open spaces, cover long stretches with ease, and save energy for the kill – all gain and no loss!\n\nJetpack Speed Boost: 180% for 5 seconds per game\n\nJetpack Capacity: 6 fuel canisters to begin each round",						
				Price=40000,	UnlockLevel=16, Capacity=6, BoostFactor=0.80f, BoostDuration=7f, TextureName="BodyArmorMetal5"});
		
		// Published only after all twenty Adds succeed. A throw leaves _sharedInstance null, so
		// the next accessor call retries the build.
		ItemList = data;		
	}

	/// <summary>
	/// Shared, lazily created helper, null until the first accessor call and kept from then on.
	/// Nothing in this class resets it.
	/// </summary>
	private static JetPackDataHelper _sharedInstance = null;
	
	/// <summary>
	/// Returns the jetpack for a type, or null for any EagleAttachmentType member not in the table,
	/// such as a helmet type like HelmetMetal1.
	/// </summary>
	public static JetPackData GetItemData(EagleAttachmentType type) {
		if (_sharedInstance == null) {
			_sharedInstance = new JetPackDataHelper();
		}
		
		// Checking first avoids the KeyNotFoundException that the dictionary indexer throws for a
		// missing key.
		if (_sharedInstance.ItemList.ContainsKey(type)) {
			return _sharedInstance.ItemList[type];
		}
		return null;
	}	
	
	/// <summary>
	/// Hands out the stored dictionary, not a copy. Its values are the same objects GetItemData
	/// returns, so edits made through either are visible to every later caller.
	/// </summary>
	public static System.Collections.Generic.Dictionary<EagleAttachmentType, JetPackData> GetItemList()
	{
		// Same lazy creation as in GetItemData, so the two accessors can be called in any order.
		if (_sharedInstance == null) {
			_sharedInstance = new JetPackDataHelper();
		}
		
		return _sharedInstance.ItemList;
	}
}
