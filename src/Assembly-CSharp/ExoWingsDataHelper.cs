/*
 * Catalogues the three exo-wings attachments keyed by EagleAttachmentType, built once into a
 * shared helper on the first static call. GetItemData looks up one entry or returns null, and
 * GetItemList returns the whole dictionary object itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExoWingsDataHelper
{
		/// <summary>
		/// Only the three exo-wings members of EagleAttachmentType have entries, so other
		/// attachment types passed to GetItemData come back as null.
		/// </summary>
		Dictionary<EagleAttachmentType, ExoWingsData> ItemList;

		public ExoWingsDataHelper ()
		{
				// Each factor is a fraction that the description text repeats as a percentage, so
				// 0.15f appears as 15%, and changing a factor needs a matching edit to the text.
				// Price rises 5000, 15000, 40000 while both factors rise by 0.05 per tier. Each
				// TextureName equals its key's enum member name, and the third entry is keyed
				// ExoWingsInsane but named Level 3.
				ItemList = new Dictionary<EagleAttachmentType, ExoWingsData> {
			{
				EagleAttachmentType.ExoWingsLevel1,
				new ExoWingsData {
					Type = EagleAttachmentType.ExoWingsLevel1,
					Name = "Exo-Wings Level 1",
					Description = "Exo wings are important for conserving energy during flight. Offset any energy drain caused by the added weight of more equipment. These are essential for covering more distance and reducing energy loss when flapping your wings.\n\nExo Energy Conservation: 10%\n\nExo Speed Boost: 10%",
					Price = 5000,
					UnlockLevel = 1,
					SpeedBoostFactor = 0.1f,
					EnergyLossReductionFactor = 0.1f,
					TextureName = "ExoWingsLevel1"
				}
			},
			{
				EagleAttachmentType.ExoWingsLevel2,
				new ExoWingsData {
					Type = EagleAttachmentType.ExoWingsLevel2,
					Name = "Exo-Wings Level 2",
					Description = "Exo wings are important for conserving energy during flight. Offset any energy drain caused by the added weight of more equipment. These are essential for covering more distance and reducing energy loss when flapping your wings.\n\nExo Energy Conservation: 15%\n\nExo Speed Boost: 15%",
					Price = 15000,
					UnlockLevel = 1,
					SpeedBoostFactor = 0.15f,
					EnergyLossReductionFactor = 0.15f,
					TextureName = "ExoWingsLevel2"
				}
			},
			{
				EagleAttachmentType.ExoWingsInsane,
				new ExoWingsData {
					Type = EagleAttachmentType.ExoWingsInsane,
					Name = "Exo-Wings Level 3",
					Description = "Exo wings are important for conserving energy during flight. Offset any energy drain caused by the added weight of more equipment. These are essential for covering more distance and reducing energy loss when flapping your wings.\n\nExo Energy Conservation: 20%\n\nExo Speed Boost: 20%",
					Price = 40000,
					UnlockLevel = 1,
					SpeedBoostFactor = 0.20f,
					EnergyLossReductionFactor = 0.20f,
					TextureName = "ExoWingsInsane"
				}
			}
		};
		}

		static ExoWingsDataHelper _sharedInstance = null;

		public static ExoWingsData GetItemData (EagleAttachmentType type)
		{
				if (_sharedInstance == null) {
						_sharedInstance = new ExoWingsDataHelper ();
				}
				if (_sharedInstance.ItemList.ContainsKey (type)) {
						return _sharedInstance.ItemList [type];
				}
				return null;
		}

		public static Dictionary<EagleAttachmentType, ExoWingsData> GetItemList ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new ExoWingsDataHelper ();
				}
				// The dictionary itself is returned, not a copy, so caller edits change later
				// lookups.
				return _sharedInstance.ItemList;
		}
}
