/*
 * Supplies the single fitness booster item through a lazily created shared helper, alongside the
 * default refill interval the booster improves on.
 */
using UnityEngine;

public class FitnessBoosterDataHelper
{
		/// <summary>
		/// The description text states this default and the booster's 10f as minutes per energy
		/// point: 30 without the booster, 10 with it.
		/// </summary>
		public const float kDefaultEnergyRefillDuration = 30f;

		FitnessBoosterData Item = new FitnessBoosterData {
					Name = "Fitness Booster",
					Description = "Get your eagle fit to fly again sooner. With the Fitness Booster your Energy Meter refills one energy every 10 minutes instead of every 30. \n\nEnergy Refill: 1 energy every 10 minutes",
					Price = 10000,
					EnergyRefillDuration = 10f,
					UnlockLevel = 1
				};

		public FitnessBoosterDataHelper ()
		{
		}

		static FitnessBoosterDataHelper _sharedInstance = null;

		public static FitnessBoosterData GetItemData ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new FitnessBoosterDataHelper ();
				}
				return _sharedInstance.Item;
		}
}
