/*
 * Maps the four game environments to their unlock levels, 1, 6, 11 and 16, through a shared helper
 * built on the first GetItemData call. An environment without an entry returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEnvironmentDataHelper
{
		Dictionary<GameEnvironment, GameEnvironmentData> ItemList;

		public GameEnvironmentDataHelper ()
		{
				// These unlock levels match the MinimumDifficultyLevel steps in
				// EagleLevelDataHelper, so DownTown unlocks at 1 and Beach at 6.
				ItemList = new Dictionary<GameEnvironment, GameEnvironmentData> {
			{
				GameEnvironment.DownTown,
				new GameEnvironmentData {
					Type = GameEnvironment.DownTown,
					UnlockLevel = 1
				}
			},
			{
				GameEnvironment.Beach,
				new GameEnvironmentData {
					Type = GameEnvironment.Beach,
					UnlockLevel = 6
				}
			},
			{
				GameEnvironment.Park,
				new GameEnvironmentData {
					Type = GameEnvironment.Park,
					UnlockLevel = 11
				}
			},
			{
				GameEnvironment.TrainStation,
				new GameEnvironmentData {
					Type = GameEnvironment.TrainStation,
					UnlockLevel = 16
				}
			}
		};
		}

		static GameEnvironmentDataHelper _sharedInstance = null;

		public static GameEnvironmentData GetItemData (GameEnvironment type)
		{
				if (_sharedInstance == null) {
						_sharedInstance = new GameEnvironmentDataHelper ();
				}
				if (_sharedInstance.ItemList.ContainsKey (type)) {
						return _sharedInstance.ItemList [type];
				}
				return null;
		}
}
