/*
 * Attaches a serializable shop category value to a scene object, defaulting to Items when it is
 * created.
 */
using UnityEngine;
using System;

[Serializable]
public class EagleShopCategoryData
{
	[SerializeField]
	public EagleShopCategory 	EagleShopCategory;
	
	public EagleShopCategoryData ()
	{	
		EagleShopCategory 	= EagleShopCategory.Items;
	}
}

public class EagleShopMainCategory : MonoBehaviour {
	
	public EagleShopCategoryData EagleShopCategoryData;
	
}
