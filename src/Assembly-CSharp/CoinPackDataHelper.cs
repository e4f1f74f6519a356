/*
 * Holds a fixed catalogue of five coin packs, each pairing a coin amount with a real-money price
 * and a store product identifier, keyed by CoinPackType. Both static accessors build one shared
 * helper on their first call and then read its dictionary, so the table is constructed once and
 * every later caller sees the same CoinPackData objects. GetItemData returns a single pack or null
 * for a type with no entry, while GetItemList hands back the whole dictionary itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinPackDataHelper
{
		/// <summary>
		/// Keyed by pack type, and each value's Type repeats its key, so the two must be kept in
		/// step when entries are added or edited.
		/// </summary>
		Dictionary<CoinPackType, CoinPackData> ItemList;

		public CoinPackDataHelper ()
		{
				// A collection initializer calls Add for each entry, so a repeated key throws
				// ArgumentException here, which surfaces on the first static accessor call.
				ItemList = new Dictionary<CoinPackType, CoinPackData> {
			{
				CoinPackType.CoinPack1,
				new CoinPackData {
					Type = CoinPackType.CoinPack1,
					Name = "10000 Coins",
					Description = "Speed up your progress and purchase coin packs with real money to upgrade your eagle and unlock new environments quickly. You won’t have to wait very long to have the coolest eagle in town!",
					Coins = 10000,
					Price = 1.99f,
					UnlockLevel = 1,
					ProductIdentifier = "com.zalvavo.insaneeagles.coinpacks.coinpack1"
				}
			},

			{
				CoinPackType.CoinPack2,
				new CoinPackData {
					Type = CoinPackType.CoinPack2,
					Name = "25000 Coins",
					Description = "Speed up your progress and purchase coin packs with real money to upgrade your eagle and unlock new environments quickly. You won’t have to wait very long to have the coolest eagle in town!",
					Coins = 25000,
					Price = 3.99f,					
					UnlockLevel = 1,
					ProductIdentifier = "com.zalvavo.insaneeagles.coinpacks.coinpack2"
				}
			},

			{
				CoinPackType.CoinPack3,
				new CoinPackData {
					Type = CoinPackType.CoinPack3,
					Name = "50000 Coins",
					Description = "Speed up your progress and purchase coin packs with real money to upgrade your eagle and unlock new environments quickly. You won’t have to wait very long to have the coolest eagle in town!",
					Coins = 50000,
					Price = 5.99f,					
					UnlockLevel = 1,
					ProductIdentifier = "com.zalvavo.insaneeagles.coinpacks.coinpack3"
				}
			},

			{
				CoinPackType.CoinPack4,
				new CoinPackData {
					Type = CoinPackType.CoinPack4,
					Name = "100000 Coins",
					Description = "Speed up your progress and purchase coin packs with real money to upgrade your eagle and unlock new environments quickly. You won’t have to wait very long to have the coolest eagle in town!",
					Coins = 100000,
					Price = 9.99f,					
					UnlockLevel = 1,
					ProductIdentifier = "com.zalvavo.insaneeagles.coinpacks.coinpack4"
				}
			},

			{
				CoinPackType.CoinPack5,
				new CoinPackData {
					Type = CoinPackType.CoinPack5,
					Name = "250000 Coins",
					Description = "Speed up your progress and purchase coin packs with real money to upgrade your eagle and unlock new environments quickly. You won’t have to wait very long to have the coolest eagle in town!",
					Coins = 250000,
					Price = 19.99f,					
					UnlockLevel = 1,
					ProductIdentifier = "com.zalvavo.insaneeagles.coinpacks.coinpack5"
				}
			}
		};
		}

		/// <summary>
		/// Created lazily by whichever accessor runs first and never replaced afterwards.
		/// </summary>
		static CoinPackDataHelper _sharedInstance = null;

		public static CoinPackData GetItemData (CoinPackType type)
		{
				if (_sharedInstance == null) {
						_sharedInstance = new CoinPackDataHelper ();
				}
				// ContainsKey guards the indexer, which would otherwise throw
				// KeyNotFoundException, so callers must handle the null returned for a missing
				// type.
				if (_sharedInstance.ItemList.ContainsKey (type)) {
						return _sharedInstance.ItemList [type];
				}
				return null;
		}

		public static Dictionary<CoinPackType, CoinPackData> GetItemList ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new CoinPackDataHelper ();
				}
				// The live dictionary is returned, not a copy, so any change a caller makes is
				// seen by later GetItemData calls.
				return _sharedInstance.ItemList;
		}
}
