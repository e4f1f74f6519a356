/*
 * Refills a profile's energy by one point per 30 minutes, up to 7. StartEnergyTracking must be
 * called first. It credits refills earned while tracking was off, then enables Update to add later
 * ones. Each refill saves the profile and raises EagleEnergyLevelChanged.
 */
using UnityEngine;
using System;

public class EagleEnergyTracker : MonoBehaviour 
{
	public const int kMaximumEagleEngeryLevel = 7;
	public const double kTimeForEnergyRefillInMinutes = 30;
	
	private static EagleEnergyTracker _sharedInstance = null;
	
	private bool _isActive;
	
	private EagleProfile _currentProfile;
	
	public event EventHandler<EventArgs> EagleEnergyLevelChanged;
	
	void Awake()
	{
		_sharedInstance = this;
		
		DontDestroyOnLoad(this);
	}
	
	void Update()
	{
		if(!_isActive)
			return;
		
		if(_currentProfile.EnergyLevel < kMaximumEagleEngeryLevel)
		{
			TimeSpan timeSpan = DateTime.Now.Subtract(_currentProfile.EnergyLevelLastUpdateTimestamp);
			
			// Update adds at most one point per frame and restarts the timestamp at now, so the
			// next point comes 30 minutes after this one.
			if(timeSpan.TotalMinutes >= kTimeForEnergyRefillInMinutes)
			{
				_currentProfile.EnergyLevel++;
				_currentProfile.EnergyLevelLastUpdateTimestamp = DateTime.Now;
				PersistenceManager.SaveEagleProfile(_currentProfile);
				OnEagleEnergyLevelChanged();
			}
		}
	}
	
	public static EagleEnergyTracker GetSharedInstance()
	{
		return _sharedInstance;
	}
	
	public void StartEnergyTracking(EagleProfile eagleProfile)
	{
		_currentProfile = eagleProfile;
		
		var energyRefilled = false;
		
		// Moves the timestamp forward 30 minutes per credited point so leftover time still counts.
		// With energy 3 and 95 minutes elapsed, energy ends at 6, the timestamp moves 90 minutes
		// later, and 5 minutes already count toward the next point.
		TimeSpan timeSpan = DateTime.Now.Subtract(_currentProfile.EnergyLevelLastUpdateTimestamp);
		while (_currentProfile.EnergyLevel < kMaximumEagleEngeryLevel && timeSpan.TotalMinutes >= kTimeForEnergyRefillInMinutes)
		{
			_currentProfile.EnergyLevel++;
			_currentProfile.EnergyLevelLastUpdateTimestamp = _currentProfile.EnergyLevelLastUpdateTimestamp.Add(TimeSpan.FromMinutes(kTimeForEnergyRefillInMinutes));
			timeSpan = timeSpan.Subtract(TimeSpan.FromMinutes(kTimeForEnergyRefillInMinutes));
			energyRefilled = true;
		}
		
		if (energyRefilled)
		{
			PersistenceManager.SaveEagleProfile(_currentProfile);
			OnEagleEnergyLevelChanged();
		}
		
		_isActive = true;
	}
	
	public void StopEnergyTracking()
	{
		_isActive = false;
	}
	
	public void DecrementEnergyLevel()
	{
		// Spending from full resets the timestamp, so the 30-minute wait starts now instead of
		// from an older value. At 0 nothing happens, and only the in-memory profile changes here.
		if(_currentProfile.EnergyLevel > 0)
		{
			if(_currentProfile.EnergyLevel == kMaximumEagleEngeryLevel)
				_currentProfile.EnergyLevelLastUpdateTimestamp = DateTime.Now;
			_currentProfile.EnergyLevel--;
		}
	}
	
	private void OnEagleEnergyLevelChanged()
	{
		if (EagleEnergyLevelChanged != null)
		{
			EagleEnergyLevelChanged(this, EventArgs.Empty);
		}
	}
}
