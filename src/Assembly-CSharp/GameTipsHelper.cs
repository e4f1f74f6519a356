/*
 * Picks a random tip string from a fixed list of nine and remembers which one it chose, so
 * GetLastTipMessage can return the same text later. Both static methods share one lazily created
 * helper that holds the list and the last index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameTipsHelper
{
		/// <summary>
		/// Starts at 0, so calling GetLastTipMessage before any GetRandomTipMessage returns the
		/// first tip.
		/// </summary>
		int LastIndex;
		List<string> TipMessageList;

		public GameTipsHelper ()
		{
				TipMessageList = new List<string>() { 
						"Equip helmets and armor for additional protection from obstacles ",
						"Flap your wings to move faster but be careful not to use too much energy",
						"Your equipment will help you to fly further but the added weight will use more energy",
						"Catch animals in quick succession to increase your score multipliers",
						"Activate your jetpack to achieve quicker times in the time trial challenges ",
						"Complete missions to earn coins and xp points quickly",
						"Fly high to view the landscape below",
						"Use your missiles to blow up obstacles that are in your way",
						"Visit the eagle shop to purchase additional missiles and jetpack fuel"

				};
		}

		static GameTipsHelper _sharedInstance = null;

		public static string GetRandomTipMessage ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new GameTipsHelper ();
				}
				// Range with int arguments excludes the upper bound, so the index falls between 0
				// and Count - 1, here 0 to 8.
				_sharedInstance.LastIndex = UnityEngine.Random.Range (0, _sharedInstance.TipMessageList.Count);
				return _sharedInstance.TipMessageList [_sharedInstance.LastIndex];
		}

		public static string GetLastTipMessage ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new GameTipsHelper ();
				}
				return _sharedInstance.TipMessageList [_sharedInstance.LastIndex];
		}
}
