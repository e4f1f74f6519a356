/*
 * Plain record for one difficulty level: its identifier, XP threshold and coin reward.
 */
using System;
using UnityEngine;

public class DifficultyLevelData
{
		public DifficultyLevelData ()
		{
		}

		public DifficultyLevel Type { get; set; }

		public int RequiredXP { get; set; }

		public int RewardCoins { get; set; }
}
