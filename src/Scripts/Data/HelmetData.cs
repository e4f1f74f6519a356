/*
 * Holds the fixed helmet catalogue. HelmetData carries one item's shop fields. HelmetDataHelper
 * fills a dictionary keyed by EagleAttachmentType with twenty helmets in four tiers of five. Both
 * static accessors create the single shared helper on their first call, so the table is built
 * lazily and then reused. GetItemData answers one key or null, and GetItemList hands back the
 * whole dictionary. Callers receive the stored objects themselves rather than copies, so any
 * change they make to a HelmetData or to the dictionary is seen by every later lookup.
 */
using UnityEngine;

/// <summary>
/// Plain item record with no behaviour of its own. The public parameterless constructor is what the
/// object initializers in HelmetDataHelper call before setting each property, and every property
/// stays writable afterwards.
/// </summary>
public class HelmetData {
	public HelmetData() {}

	/// <summary>
	/// Set equal to the dictionary key in every entry, so an item taken from GetItemList's values
	/// still knows which attachment it describes. The constructor does not compare the two, so a
	/// new entry must keep them in step itself.
	/// </summary>
	public EagleAttachmentType Type { get; set; }
	public string Name { get; set; } 
	/// <summary>
	/// Shop text only. The protection percentage at its end (50%, 75%, 85% or 90% by tier) is held
	/// in no numeric field of this record.
	/// </summary>
	public string Description { get; set; } 
	/// <summary>
	/// Cost per helmet, equal within a tier: 5000 leather, 10000 metal, 20000 carbon fiber, 50000
	/// diamond.
	/// </summary>
	public int Price { get; set; }
	/// <summary>
	/// Rises with tier as 1, 2, 3, 5, so the diamond step adds two where each earlier step adds
	/// one.
	/// </summary>
	public int HitCapacity { get; set; }
	/// <summary>
	/// Values are 1, 6, 11 and 16 for the four tiers, so each tier opens five levels after the one
	/// before it.
	/// </summary>
	public int UnlockLevel { get; set; }
	/// <summary>
	/// In every entry this string is the same as the enum member name of Type, e.g. "HelmetMetal3"
	/// for EagleAttachmentType.HelmetMetal3.
	/// </summary>
	public string TextureName { get; set; }
}

public class HelmetDataHelper {
	/// <summary>
	/// Filled once by the constructor and never replaced afterwards. Only the static accessors
	/// below reach it, through _sharedInstance.
	/// </summary>
	private System.Collections.Generic.Dictionary<EagleAttachmentType, HelmetData> ItemList;
	/// <summary>
	/// Builds the whole table with Dictionary.Add, which throws ArgumentException on a repeated
	/// key. An entry that reuses an enum member therefore makes the first lookup fail instead of
	/// quietly overwriting another helmet. Entries within a tier share Price, HitCapacity and
	/// UnlockLevel and differ in Type, Name and TextureName.
	/// </summary>
	public HelmetDataHelper() {
		var data = new System.Collections.Generic.Dictionary<EagleAttachmentType, HelmetData>();
		// Leather tier, members 1 to 5: the cheapest helmets, with HitCapacity 1 and open from
		// level 1.
		data.Add(EagleAttachmentType.HelmetLeather1,	
			new HelmetData{Type=EagleAttachmentType.HelmetLeather1,	
				Name="Leather Helmet 1",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 50%",	
				Price=5000,	HitCapacity=1, UnlockLevel=1, TextureName = "HelmetLeather1"});
		data.Add(EagleAttachmentType.HelmetLeather2,	
			new HelmetData{Type=EagleAttachmentType.HelmetLeather2,	
				Name="Leather Helmet 2",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection! \n\nProtection Level: 50%",	
				Price=5000,	HitCapacity=1, UnlockLevel=1, TextureName = "HelmetLeather2"});
		data.Add(EagleAttachmentType.HelmetLeather3,	
			new HelmetData{Type=EagleAttachmentType.HelmetLeather3,	
				Name="Leather Helmet 3",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 50%",	
				Price=5000,	HitCapacity=1, UnlockLevel=1, TextureName = "HelmetLeather3"});
		data.Add(EagleAttachmentType.HelmetLeather4,	
			new HelmetData{Type=EagleAttachmentType.HelmetLeather4,	
				Name="Leather Helmet 4",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 50%",	
				Price=5000,	HitCapacity=1, UnlockLevel=1, TextureName = "HelmetLeather4"});
		data.Add(EagleAttachmentType.HelmetLeather5,	
			new HelmetData{Type=EagleAttachmentType.HelmetLeather5,	
				Name="Leather Helmet 5",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 50%",	
				Price=5000,	HitCapacity=1, UnlockLevel=1, TextureName = "HelmetLeather5"});
		
		// Metal tier: double the leather price at 10000, HitCapacity 2, unlocked at level 6.
		data.Add(EagleAttachmentType.HelmetMetal1,	
			new HelmetData{Type=EagleAttachmentType.HelmetMetal1,	
				Name="Metal Helmet 1",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 75%",	
				Price=10000,	HitCapacity=2, UnlockLevel=6, TextureName = "HelmetMetal1"});
		data.Add(EagleAttachmentType.HelmetMetal2,	
			new HelmetData{Type=EagleAttachmentType.HelmetMetal2,	
				Name="Metal Helmet 2",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 75%",	
				Price=10000,	HitCapacity=2, UnlockLevel=6, TextureName = "HelmetMetal2"});
		data.Add(EagleAttachmentType.HelmetMetal3,	
			new HelmetData{Type=EagleAttachmentType.HelmetMetal3,	
				Name="Metal Helmet 3",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 75%",	
				Price=10000,	HitCapacity=2, UnlockLevel=6, TextureName = "HelmetMetal3"});
		data.Add(EagleAttachmentType.HelmetMetal4,	
			new HelmetData{Type=EagleAttachmentType.HelmetMetal4,	
				Name="Metal Helmet 4",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 75%",	
				Price=10000,	HitCapacity=2, UnlockLevel=6, TextureName = "HelmetMetal4"});
		data.Add(EagleAttachmentType.HelmetMetal5,	
			new HelmetData{Type=EagleAttachmentType.HelmetMetal5,	
				Name="Metal Helmet 5",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 75%",	
				Price=10000,	HitCapacity=2, UnlockLevel=6, TextureName = "HelmetMetal5"});
		
		// Carbon fiber tier: 20000 each, HitCapacity 3, unlocked at level 11.
		data.Add(EagleAttachmentType.HelmetCarbonFiber1,	
			new HelmetData{Type=EagleAttachmentType.HelmetCarbonFiber1,
				Name="Carbon Fiber Helmet 1",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 85%",	
				Price=20000,	HitCapacity=3, UnlockLevel=11, TextureName = "HelmetCarbonFiber1"});
		data.Add(EagleAttachmentType.HelmetCarbonFiber2,	
			new HelmetData{Type=EagleAttachmentType.HelmetCarbonFiber2,	
				Name="Carbon Fiber Helmet 2",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 85%",	
				Price=20000,	HitCapacity=3, UnlockLevel=11, TextureName = "HelmetCarbonFiber2"});
		data.Add(EagleAttachmentType.HelmetCarbonFiber3,	
			new HelmetData{Type=EagleAttachmentType.HelmetCarbonFiber3,	
				Name="Carbon Fiber Helmet 3",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 85%",	
				Price=20000,	HitCapacity=3, UnlockLevel=11, TextureName = "HelmetCarbonFiber3"});
		data.Add(EagleAttachmentType.HelmetCarbonFiber4,	
			new HelmetData{Type=EagleAttachmentType.HelmetCarbonFiber4,	
				Name="Carbon Fiber Helmet 4",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 85%",	
				Price=20000,	HitCapacity=3, UnlockLevel=11, TextureName = "HelmetCarbonFiber4"});
		data.Add(EagleAttachmentType.HelmetCarbonFiber5,	
			new HelmetData{Type=EagleAttachmentType.HelmetCarbonFiber5,	
				Name="Carbon Fiber Helmet 5",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 85%",	
				Price=20000,	HitCapacity=3, UnlockLevel=11, TextureName = "HelmetCarbonFiber5"});
		
		// Diamond tier: 50000 each, HitCapacity 5, unlocked at level 16. This is the last group,
		// so any EagleAttachmentType outside these twenty keys gets null from GetItemData.
		data.Add(EagleAttachmentType.HelmetDiamond1,	
			new HelmetData{Type=EagleAttachmentType.HelmetDiamond1,	
				Name="Diamond Helmet 1",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 90%",	
				Price=50000,	HitCapacity=5, UnlockLevel=16, TextureName = "HelmetDiamond1"});
		data.Add(EagleAttachmentType.HelmetDiamond2,	
			new HelmetData{Type=EagleAttachmentType.HelmetDiamond2,	
				Name="Diamond Helmet 2",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 90%",	
				Price=50000,	HitCapacity=5 , UnlockLevel=16, TextureName = "HelmetDiamond2"});
		data.Add(EagleAttachmentType.HelmetDiamond3,	
			new HelmetData{Type=EagleAttachmentType.HelmetDiamond3,	
				Name="Diamond Helmet 3",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 90%",	
				Price=50000,	HitCapacity=5, UnlockLevel=16, TextureName = "HelmetDiamond3"});
		data.Add(EagleAttachmentType.HelmetDiamond4,	
			new HelmetData{Type=EagleAttachmentType.HelmetDiamond4,	
				Name="Diamond Helmet 4",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 90%",	
				Price=50000,	HitCapacity=5, UnlockLevel=16, TextureName = "HelmetDiamond4"});
		data.Add(EagleAttachmentType.HelmetDiamond5,	
			new HelmetData{Type=EagleAttachmentType.HelmetDiamond5,	
				Name="Diamond Helmet 5",	
				Description="Leave nothing to chance! Equip helmets for added protection from obstacles during flight. Your eagle will be able to last longer and fly further with each helmet upgrade. Combine your helmets with any Armor pack for added protection!\n\nProtection Level: 90%",	
				Price=50000,	HitCapacity=5, UnlockLevel=16, TextureName = "HelmetDiamond5"});
		
		// Assigned only after every Add has succeeded. The new helper reaches _sharedInstance only
		// once this constructor returns, so a throwing entry leaves _sharedInstance null and the
		// next accessor call tries to build the table again.
		ItemList = data;		
	}

	/// <summary>
	/// Lazily created single helper shared by both static methods. It stays null until the first
	/// GetItemData or GetItemList call, and nothing in this class resets it afterwards.
	/// </summary>
	private static HelmetDataHelper _sharedInstance = null;

	/// <summary>
	/// Looks up one helmet by attachment type, building the table first if needed.
	/// EagleAttachmentType also names jetpacks, so passing e.g. JetpackLevel1Style1 here is legal
	/// and returns null, which callers must handle.
	/// </summary>
	public static HelmetData GetItemData(EagleAttachmentType type) {
		if (_sharedInstance == null) {
			_sharedInstance = new HelmetDataHelper();
		}
			
		// ContainsKey guards the indexer, which would throw KeyNotFoundException for a key that is
		// not in the table.
		if (_sharedInstance.ItemList.ContainsKey(type)) {
			return _sharedInstance.ItemList[type];
		}
		return null;
	}	

	/// <summary>
	/// Returns the stored dictionary itself, not a copy, so adding, removing or editing entries
	/// through it changes what GetItemData finds afterwards.
	/// </summary>
	public static System.Collections.Generic.Dictionary<EagleAttachmentType, HelmetData> GetItemList()
	{
		// Same lazy creation as in GetItemData, so either method may be the first one called.
		if (_sharedInstance == null) {
			_sharedInstance = new HelmetDataHelper();
		}

		return _sharedInstance.ItemList;
	}
}
