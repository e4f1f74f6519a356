/*
 * Defines the fixed armor catalogue: twenty ArmorData entries keyed by attachment type, in four
 * tiers of five. Either static method creates the one shared helper on first use, and its
 * constructor fills the table, which both methods then read. Tiers rise in price, hit capacity and
 * unlock level: leather, metal, carbon fiber, diamond.
 */
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Plain record for one armor piece. Every property has a public setter, and the catalogue hands
/// out these same stored objects.
/// </summary>
public class ArmorData
{
	public ArmorData ()
	{
	}
	
	/// <summary>
	/// Matches the dictionary key the entry is stored under.
	/// </summary>
	public EagleAttachmentType Type { get; set;  }
	public string Name { get; set; }
	public string Description { get; set; }
	public int Price { get; set; }
	/// <summary>
	/// Hit count per tier: 1, 2, 3 or 5.
	/// </summary>
	public int HitCapacity { get; set; }
	/// <summary>
	/// Player level at which the piece becomes available; the tiers use 1, 6, 11 and 16.
	/// </summary>
	public int UnlockLevel { get; set; }
	public string TextureName { get; set; }
}

public class ArmorDataHelper
{
	/// <summary>
	/// Filled once by the constructor and not replaced anywhere in this class.
	/// </summary>
	private Dictionary<EagleAttachmentType, ArmorData> ItemList;
	
	/// <summary>
	/// Created by whichever static method runs first, and every later call reuses it, so the table
	/// is built once.
	/// </summary>
	private static ArmorDataHelper _sharedInstance = null;
	
	/// <summary>
	/// Returns the catalogue entry for an armor type, or null for a type with no entry. The object
	/// returned is the stored one, so changing its properties changes it for every later caller.
	/// </summary>
	public static ArmorData GetItemData (EagleAttachmentType type)
	{
		// Lazy creation; without it, ItemList below would be read through a null reference.
		if(_sharedInstance == null)
		{
			_sharedInstance = new ArmorDataHelper();
		}
		
		// ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
		// key.
		if(_sharedInstance.ItemList.ContainsKey(type))
			return _sharedInstance.ItemList[type];
		
		return null;
	}
	
	/// <summary>
	/// Returns the live dictionary, not a copy, so adding or removing entries through it changes
	/// what GetItemData finds.
	/// </summary>
	public static Dictionary<EagleAttachmentType, ArmorData> GetItemList()
	{
		if(_sharedInstance == null)
		{
			// Same lazy creation as GetItemData, so either method may be called first.
			_sharedInstance = new ArmorDataHelper();
		}
		
		return _sharedInstance.ItemList;
	}
	
	/// <summary>
	/// Builds the table in a local dictionary and assigns it only at the end. Dictionary.Add throws
	/// ArgumentException on a duplicate key, so each attachment type may be listed once.
	/// </summary>
	public ArmorDataHelper()
	{
		Dictionary<EagleAttachmentType, ArmorData> list = new Dictionary<EagleAttachmentType, ArmorData>();
		
		// Leather tier costs 5000, takes one hit and is available from level 1. The protection
		// percentage exists only in the Description text, since no ArmorData property holds it.
		// TextureName repeats the enum member name.
		list.Add(EagleAttachmentType.BodyArmorLeather1, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorLeather1, Name="Leather Armor 1", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 50%", Price=5000, HitCapacity=1, UnlockLevel=1 ,TextureName="BodyArmorLeather1"});
		
		// Leather 2 to 5 differ from Leather 1 only in Type, Name and TextureName, and the same
		// holds within each later tier.
		list.Add(EagleAttachmentType.BodyArmorLeather2, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorLeather2, Name="Leather Armor 2", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 50%", Price=5000, HitCapacity=1, UnlockLevel=1, TextureName="BodyArmorLeather2"});
		
		list.Add(EagleAttachmentType.BodyArmorLeather3, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorLeather3, Name="Leather Armor 3", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 50%", Price=5000, HitCapacity=1, UnlockLevel=1, TextureName="BodyArmorLeather3"});
		
		list.Add(EagleAttachmentType.BodyArmorLeather4, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorLeather4, Name="Leather Armor 4", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 50%", Price=5000, HitCapacity=1, UnlockLevel=1, TextureName="BodyArmorLeather4"});
		
		list.Add(EagleAttachmentType.BodyArmorLeather5, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorLeather5, Name="Leather Armor 5", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 50%", Price=5000, HitCapacity=1, UnlockLevel=1, TextureName="BodyArmorLeather5"});
		
		
		// Metal tier costs 10000, twice the leather price, takes two hits and unlocks at level 6.
		list.Add(EagleAttachmentType.BodyArmorMetal1, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorMetal1, Name="Metal Armor 1", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 75%", Price=10000, HitCapacity=2, UnlockLevel=6, TextureName="BodyArmorMetal1"});
		
		list.Add(EagleAttachmentType.BodyArmorMetal2, new ArmorData() 
			{ Type = EagleAttachmentType.BodyArmorMetal2, Name="Metal Armor 2", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 75%", Price=10000, HitCapacity=2, UnlockLevel=6, TextureName="BodyArmorMetal2"});

		list.Add(EagleAttachmentType.BodyArmorMetal3, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorMetal3, Name="Metal Armor 3", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 75%", Price=10000, HitCapacity=2, UnlockLevel=6, TextureName="BodyArmorMetal3"});
		
		list.Add(EagleAttachmentType.BodyArmorMetal4, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorMetal4, Name="Metal Armor 4", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 75%", Price=10000, HitCapacity=2, UnlockLevel=6, TextureName="BodyArmorMetal4"});
		
		list.Add(EagleAttachmentType.BodyArmorMetal5, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorMetal5, Name="Metal Armor 5", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 75%", Price=10000, HitCapacity=2, UnlockLevel=6, TextureName="BodyArmorMetal5"});
		
		
		// Carbon fiber tier costs 20000, takes three hits and unlocks at level 11, so unlock
		// levels step by 5 per tier.
		list.Add(EagleAttachmentType.BodyArmorCarbonFiber1, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorCarbonFiber1, Name="Carbon Fiber Armor 1", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 85%", Price=20000, HitCapacity=3, UnlockLevel=11, TextureName="BodyArmorCarbonFiber1"});
	
		list.Add(EagleAttachmentType.BodyArmorCarbonFiber2, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorCarbonFiber2, Name="Carbon Fiber Armor 2", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 85%", Price=20000, HitCapacity=3, UnlockLevel=11, TextureName="BodyArmorCarbonFiber2"});
		
		list.Add(EagleAttachmentType.BodyArmorCarbonFiber3, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorCarbonFiber3, Name="Carbon Fiber Armor 3", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 85%", Price=20000, HitCapacity=3, UnlockLevel=11, TextureName="BodyArmorCarbonFiber3"});
		
		list.Add(EagleAttachmentType.BodyArmorCarbonFiber4, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorCarbonFiber4, Name="Carbon Fiber Armor 4", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 85%", Price=20000, HitCapacity=3, UnlockLevel=11, TextureName="BodyArmorCarbonFiber4"});
		
		list.Add(EagleAttachmentType.BodyArmorCarbonFiber5, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorCarbonFiber5, Name="Carbon Fiber Armor 5", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 85%", Price=20000, HitCapacity=3, UnlockLevel=11, TextureName="BodyArmorCarbonFiber5"});
		
		
		// Diamond tier costs 50000, takes five hits and unlocks at level 16. Cost per hit rises
		// through the tiers: 5000, 5000, about 6667, then 10000.
		list.Add(EagleAttachmentType.BodyArmorDiamond1, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorDiamond1, Name="Diamond Armor 1", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 90%", Price=50000, HitCapacity=5, UnlockLevel=16, TextureName="BodyArmorDiamond1"});
		
		list.Add(EagleAttachmentType.BodyArmorDiamond2, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorDiamond2, Name="Diamond Armor 2", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 90%", Price=50000, HitCapacity=5, UnlockLevel=16, TextureName="BodyArmorDiamond2"});
		
		list.Add(EagleAttachmentType.BodyArmorDiamond3, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorDiamond3, Name="Diamond Armor 3", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 90%", Price=50000, HitCapacity=5, UnlockLevel=16, TextureName="BodyArmorDiamond3"});
		
		list.Add(EagleAttachmentType.BodyArmorDiamond4, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorDiamond4, Name="Diamond Armor 4", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 90%", Price=50000, HitCapacity=5, UnlockLevel=16, TextureName="BodyArmorDiamond4"});
		
		list.Add(EagleAttachmentType.BodyArmorDiamond5, new ArmorData() 
			{Type = EagleAttachmentType.BodyArmorDiamond5, Name="Diamond Armor 5", Description="Fortify yourself with Armor made from the finest materials.  Pair it with a Helmet and increase your ability to absorb additional damage from obstacles!\n\nProtection Level: 90%", Price=50000, HitCapacity=5, UnlockLevel=16, TextureName="BodyArmorDiamond5"});
	
		// If any Add above throws, this assignment is never reached and the constructor fails.
		ItemList = list;
	}
}
