/*
 * Holds the fitness booster item: name, description, price, the energy refill interval it grants,
 * and unlock level.
 */
using UnityEngine;

public class FitnessBoosterData
{
		public FitnessBoosterData ()
		{
		}

		public string Name { get; set; }

		public string Description { get; set; }

		public int Price { get; set; }

		public float EnergyRefillDuration { get; set; }

		public int UnlockLevel { get; set; }
}
