/*
 * Event payload for a selected shop item; the constructor creates an empty EagleShopItemData, so
 * senders can fill in its fields directly.
 */
using UnityEngine;
using System;

public class EagleShopItemDataEventArgs : EventArgs
{
	private EagleShopItemData eagleShopItemData;

	public EagleShopItemDataEventArgs()
	{
		this.EagleShopItemData = new EagleShopItemData();
	}
	
	public EagleShopItemData EagleShopItemData {
		set {
			eagleShopItemData = value;
		}
		get {
			return eagleShopItemData;
		}
	}

}
