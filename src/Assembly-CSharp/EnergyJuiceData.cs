/*
 * Plain record for the energy juice item: display name, description, price and unlock level.
 */
using UnityEngine;

public class EnergyJuiceData
{
		public EnergyJuiceData ()
		{
		}

		public string Name { get; set; }

		public string Description { get; set; }

		public int Price { get; set; }

		public int UnlockLevel { get; set; }
}
