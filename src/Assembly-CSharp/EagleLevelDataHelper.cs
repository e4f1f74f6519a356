/*
 * Defines four eagle levels and the progression values attached to each. Lookups go by EagleLevel
 * through a lazily built shared helper, and GetItemData returns the stored object or null for a
 * level that has no entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EagleLevelDataHelper
{
		/// <summary>
		/// All list properties are non-null: Level1 uses empty lists rather than null, so callers
		/// can iterate PreysUnlocked and AttachmentsUnLocked without a null check.
		/// </summary>
		Dictionary<EagleLevel, EagleLevelData> ItemList;

		public EagleLevelDataHelper ()
		{
				// The required difficulty steps by five levels each time (Level01, Level06,
				// Level11, Level16), the same numbers GameEnvironmentDataHelper uses as
				// UnlockLevel. Each winner coin and XP bonus is twice the entry fee; for example
				// Level3 charges 350 and pays 700. ScaleFactor grows by 0.1 per level, from 0.35
				// to 0.65.
				ItemList = new Dictionary<EagleLevel, EagleLevelData> {
			{
				EagleLevel.Level1,
				new EagleLevelData {
					Type = EagleLevel.Level1,
					MinimumDifficultyLevel = DifficultyLevel.Level01,
					ScaleFactor = 0.35f,
					PreysUnlocked = new List<string> (),
					AttachmentsUnLocked = new List<string> (),
					MultiplayerEntryFee = 100,
					MultiplayerWinnerCoinBonus = 200,
					MultiplayerWinnerXPBonus = 200,
					MaximumDistanceForTimeTrialChallenge = 0.8f
				}
			},
			{
				EagleLevel.Level2,
				new EagleLevelData {
					Type = EagleLevel.Level2,
					MinimumDifficultyLevel = DifficultyLevel.Level06,
					ScaleFactor = 0.45f,
					PreysUnlocked = new List<string> {"Raccoon", "Duck", "SmallShark", "BigTurtle", "Flamingo", "Seagull", "GroundHog", "BabyDeer", "BabyGoat"},
					AttachmentsUnLocked = new List<string> {"Metal_Helmet", "Metal_Armor", "Jetpack_2X"},
					MultiplayerEntryFee = 200,
					MultiplayerWinnerCoinBonus = 400,
					MultiplayerWinnerXPBonus = 400,
					MaximumDistanceForTimeTrialChallenge = 1.0f
				}
			},
			{
				EagleLevel.Level3,
				new EagleLevelData {
					Type = EagleLevel.Level3,
					MinimumDifficultyLevel = DifficultyLevel.Level11,
					ScaleFactor = 0.55f,
					PreysUnlocked = new List<string> {"MediumDog", "BigCat", "Hawk", "SmallCrocodile", "Iguana", "Fox", "Goose", "Badger", "Goat"},
					AttachmentsUnLocked = new List<string> {"CarbonFiber_Helmet", "CarbonFiber_Armor", "Jetpack_3X"},
					MultiplayerEntryFee = 350,
					MultiplayerWinnerCoinBonus = 700,
					MultiplayerWinnerXPBonus = 700,
					MaximumDistanceForTimeTrialChallenge = 1.2f
				}
			},
			{
				EagleLevel.Level4,
				new EagleLevelData {
					Type = EagleLevel.Level4,
					MinimumDifficultyLevel = DifficultyLevel.Level16,
					ScaleFactor = 0.65f,
					PreysUnlocked = new List<string> {"Vulture", "LargeDog", "MediumShark", "SmallCow", "Chimpa"},
					AttachmentsUnLocked = new List<string> {"Diamond_Helmet", "Diamond_Armor", "Jetpack_Insane"},
					MultiplayerEntryFee = 500,
					MultiplayerWinnerCoinBonus = 1000,
					MultiplayerWinnerXPBonus = 1000,
					MaximumDistanceForTimeTrialChallenge = 1.5f
				}
			}
		};
		}

		static EagleLevelDataHelper _sharedInstance = null;

		/// <summary>
		/// The lists inside the returned object are shared, so adding to them changes the data for
		/// every later lookup.
		/// </summary>
		public static EagleLevelData GetItemData (EagleLevel level)
		{
				if (_sharedInstance == null) {
						_sharedInstance = new EagleLevelDataHelper ();
				}
				if (_sharedInstance.ItemList.ContainsKey (level)) {
						return _sharedInstance.ItemList [level];
				}
				return null;
		}
}
