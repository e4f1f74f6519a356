/*
 * Supplies the single energy juice item, which a field initializer creates when the shared helper
 * is first built.
 */
using UnityEngine;

public class EnergyJuiceDataHelper
{
		EnergyJuiceData Item = new EnergyJuiceData {
					Name = "Energy Juice",
					Description = "Even eagles get tired of flying sometimes. Take a sip of this magic potion to give your eagle a much needed boost of energy. Your Energy Meter will be completely refilled so that you don’t have to wait! \n\nEnergy Meter: Instant Complete Refill",
					Price = 1000,
					UnlockLevel = 1
				};

		public EnergyJuiceDataHelper ()
		{
		}

		static EnergyJuiceDataHelper _sharedInstance = null;

		/// <summary>
		/// Every call returns the same EnergyJuiceData object, so edits a caller makes to it
		/// persist for all later callers.
		/// </summary>
		public static EnergyJuiceData GetItemData ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new EnergyJuiceDataHelper ();
				}
				return _sharedInstance.Item;
		}
}
