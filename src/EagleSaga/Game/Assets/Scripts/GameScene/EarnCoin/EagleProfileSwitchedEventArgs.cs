/*
 * Event payload that carries one EagleProfile reference, which is set and read through
 * SelectedEagleProfile.
 */
using UnityEngine;
using System;

public class EagleProfileSwitchedEventArgs : EventArgs
{
    private EagleProfile _selectedEagleProfile;
	
	public EagleProfile SelectedEagleProfile
	{
		get
		{
			return this._selectedEagleProfile;
		}

		set
		{
			this._selectedEagleProfile = value;
		}
	}
}
