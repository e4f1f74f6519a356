using System;

public class EagleLevelChangedEventArgs : EventArgs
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
