/*
 * Describes one eagle upgrade level: the difficulty level it requires, its display scale, the
 * named preys and attachments it unlocks, its multiplayer entry fee and winner bonuses, and a
 * time-trial distance limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EagleLevelData
{
		public EagleLevelData ()
		{
		}

		public EagleLevel Type { get; set; }

		public DifficultyLevel MinimumDifficultyLevel { get; set; }

		public float ScaleFactor { get; set; }

		public List<string> PreysUnlocked { get; set; }

		public List<string> AttachmentsUnLocked { get; set; }

		public int MultiplayerEntryFee { get; set; }

		public int MultiplayerWinnerCoinBonus { get; set; }

		public int MultiplayerWinnerXPBonus { get; set; }

		public float MaximumDistanceForTimeTrialChallenge { get; set; }
}
