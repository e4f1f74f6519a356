using UnityEngine;

public class MissileLauncherData {
	public MissileLauncherData() {}

	public EagleAttachmentType Type { get; set; }
	public string Name { get; set; } 
	public string Description { get; set; } 
	public int Price { get; set; }
	public int Capacity { get; set; }
	public int UnlockLevel { get; set; }
	public string TextureName { get; set; }
}
