/*
 * Maps each of twenty difficulty levels to the XP needed to reach it and the coins awarded for it.
 * One helper instance is built on the first GetItemData call and kept in a static field, and
 * lookups for a level with no entry return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DifficultyLevelDataHelper
{
		/// <summary>
		/// RequiredXP rises strictly from 0 at Level01 to 3000000 at Level20, and RewardCoins grows
		/// by exactly 1000 per level, so LevelN pays (N - 1) * 1000 coins; for example Level05 pays
		/// 4 * 1000 = 4000.
		/// </summary>
		Dictionary<DifficultyLevel, DifficultyLevelData> ItemList;

		public DifficultyLevelDataHelper ()
		{
				// The XP gaps widen unevenly: Level03 to Level04 needs 20000 more, while Level13
				// to Level14 needs 250000 more. Adding two entries with the same key makes this
				// initializer throw ArgumentException when the helper is first built.
				ItemList = new Dictionary<DifficultyLevel, DifficultyLevelData> {
			{
				DifficultyLevel.Level01,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level01,
					RequiredXP = 0,
					RewardCoins = 0
				}
			},
			{
				DifficultyLevel.Level02,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level02,
					RequiredXP = 10000,
					RewardCoins = 1000
				}
			},
			{
				DifficultyLevel.Level03,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level03,
					RequiredXP = 20000,
					RewardCoins = 2000
				}
			},
			{
				DifficultyLevel.Level04,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level04,
					RequiredXP = 40000,
					RewardCoins = 3000
				}
			},
			{
				DifficultyLevel.Level05,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level05,
					RequiredXP = 70000,
					RewardCoins = 4000
				}
			},
			{
				DifficultyLevel.Level06,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level06,
					RequiredXP = 100000,
					RewardCoins = 5000
				}
			},
			{
				DifficultyLevel.Level07,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level07,
					RequiredXP = 150000,
					RewardCoins = 6000
				}
			},
			{
				DifficultyLevel.Level08,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level08,
					RequiredXP = 200000,
					RewardCoins = 7000
				}
			},
			{
				DifficultyLevel.Level09,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level09,
					RequiredXP = 250000,
					RewardCoins = 8000
				}
			},
			{
				DifficultyLevel.Level10,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level10,
					RequiredXP = 300000,
					RewardCoins = 9000
				}
			},
			{
				DifficultyLevel.Level11,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level11,
					RequiredXP = 400000,
					RewardCoins = 10000
				}
			},
			{
				DifficultyLevel.Level12,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level12,
					RequiredXP = 500000,
					RewardCoins = 11000
				}
			},
			{
				DifficultyLevel.Level13,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level13,
					RequiredXP = 750000,
					RewardCoins = 12000
				}
			},
			{
				DifficultyLevel.Level14,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level14,
					RequiredXP = 1000000,
					RewardCoins = 13000
				}
			},
			{
				DifficultyLevel.Level15,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level15,
					RequiredXP = 1250000,
					RewardCoins = 14000
				}
			},
			{
				DifficultyLevel.Level16,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level16,
					RequiredXP = 1500000,
					RewardCoins = 15000
				}
			},
			{
				DifficultyLevel.Level17,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level17,
					RequiredXP = 1800000,
					RewardCoins = 16000
				}
			},
			{
				DifficultyLevel.Level18,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level18,
					RequiredXP = 2100000,
					RewardCoins = 17000
				}
			},
			{
				DifficultyLevel.Level19,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level19,
					RequiredXP = 2500000,
					RewardCoins = 18000
				}
			},
			{
				DifficultyLevel.Level20,
				new DifficultyLevelData {
					Type = DifficultyLevel.Level20,
					RequiredXP = 3000000,
					RewardCoins = 19000
				}
			}
		};
		}

		/// <summary>
		/// Shared instance, created on demand and reused for the rest of the run.
		/// </summary>
		static DifficultyLevelDataHelper _sharedInstance = null;

		/// <summary>
		/// A DifficultyLevel value without an entry, such as an integer cast to DifficultyLevel
		/// outside the table, yields null rather than an exception.
		/// </summary>
		public static DifficultyLevelData GetItemData (DifficultyLevel type)
		{
				if (_sharedInstance == null) {
						_sharedInstance = new DifficultyLevelDataHelper ();
				}
				if (_sharedInstance.ItemList.ContainsKey (type)) {
						return _sharedInstance.ItemList [type];
				}
				return null;
		}
}
