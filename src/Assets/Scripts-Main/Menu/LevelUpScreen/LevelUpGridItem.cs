/*
 * Holds the sprite and label that a level-up grid cell fills in.
 */
using UnityEngine;

public class LevelUpGridItem : MonoBehaviour
{	

	public UISprite ItemSprite;
	public UILabel ItemName;
	
}
