/*
 * Pairs a game environment with the level at which it unlocks.
 */
using System;
using UnityEngine;

public class GameEnvironmentData
{
		public GameEnvironmentData ()
		{
		}

		public GameEnvironment Type { get; set; }

		public int UnlockLevel { get; set; }
}
