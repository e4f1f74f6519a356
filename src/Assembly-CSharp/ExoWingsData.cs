/*
 * Holds one exo-wings attachment: its type, shop text, price and unlock level, the fractional
 * speed boost and energy loss reduction it grants, and its texture name.
 */
using System;
using UnityEngine;

public class ExoWingsData
{
		public ExoWingsData ()
		{
		}

		public EagleAttachmentType Type { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int Price { get; set; }

		public int UnlockLevel { get; set; }

		public float SpeedBoostFactor { get; set; }

		public float EnergyLossReductionFactor { get; set; }

		public string TextureName { get; set; }
}
