using System;
using UnityEngine;

public class HelmetData
{
		public HelmetData ()
		{
		}

		public EagleAttachmentType Type { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int Price { get; set; }

		public int HitCapacity { get; set; }

		public int UnlockLevel { get; set; }

		public string TextureName { get; set; }
}
