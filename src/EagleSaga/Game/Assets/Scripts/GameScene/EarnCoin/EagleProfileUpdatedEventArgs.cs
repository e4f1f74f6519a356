/*
 * Event payload that carries one EagleProfile reference; EagleShopController fills it with the
 * current profile.
 */
using UnityEngine;
using System;

public class EagleProfileUpdatedEventArgs : EventArgs
{
    private EagleProfile _eagleProfile;
	
	public EagleProfile EagleProfile
	{
		get
		{
			return this._eagleProfile;
		}

		set
		{
			this._eagleProfile = value;
		}
	}
}
