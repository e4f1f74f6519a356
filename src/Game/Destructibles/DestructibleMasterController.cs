/*
 * Keeps a registry of destructibles and raises events for the eagle's targeting. Registered
 * destructibles report when they come into range, and each physics step picks the nearest eligible
 * one ahead of the eagle and broadcasts its position, or raises an exit event when none qualifies.
 * Track distance and alignment tolerance are scaled from game settings and pushed into every
 * registered destructible. The lock duration decides how long the in-range list is kept before it
 * is cleared. If AddDestructibleController runs before Start, the destructible receives the
 * minimum defaults from the field initializers instead of the scaled values.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class DestructibleMasterController : MonoBehaviour {



	/// <summary>
	/// Set by OnEnable, so a later-enabled instance replaces an earlier one; GetSharedInstance
	/// falls back to a scene search only while this is null.
	/// </summary>
	private static DestructibleMasterController _sharedInstance;



	private const float kMinimumLockDuration = 0.1f;



	private const float kMaximumLockDuration = 10f;



	/// <summary>
	/// Start scales this from settings without clamping; only UpdateGameConfigurations clamps it to
	/// the 0.1 to 10 second range.
	/// </summary>
	private float _lockDuration = kMinimumLockDuration;



	/// <summary>
	/// Advances only during fixed steps where the in-range list is non-empty, and restarts at zero
	/// each time the list is cleared.
	/// </summary>
	private float _lockTimeElapsed = 0f;



	private const float kMinimumTrackDistance = 10f;



	private const float kMaximumTrackDistance = 500f;



	private float _trackDistance = kMinimumTrackDistance;



	private const float kMinimumAlignmentTolerance = 5f;



	private const float kMaximumAlignmentTolerance = 100f;



	private float _alignmentTolerance = kMinimumAlignmentTolerance;



	private EagleController _eagleController;



	private List<DestructibleController> _destructibles;



	/// <summary>
	/// Stays null until the first in-range event, which is why FixedUpdate checks for null before
	/// using it.
	/// </summary>
	private List<DestructibleController> _destructiblesInRange;



	private GameSettingsData _gameSettings;



	#region Events

	public event EventHandler<DesctructibleEventArgs> DestructibleEnteredFiringRange;

	public event EventHandler<EventArgs> DestructibleExitedFiringRange;

	public event EventHandler<EventArgs> DestructibleExploded;



	#endregion



	public static DestructibleMasterController GetSharedInstance()
	{
		if (_sharedInstance == null)
		{
			_sharedInstance = FindObjectOfType<DestructibleMasterController>();
		}
		return _sharedInstance;
	}



	void OnEnable()
	{
		_sharedInstance = this;
	}



	void Start()
	{
		_eagleController = EagleController.GetSharedInstance();
		_lockTimeElapsed = 0f;
		_gameSettings = AppController.GetSharedInstance().GameSettings;
		// Settings values act as fractions of each maximum, for example a
		// DestructibleTrackDistance of 0.2 gives 0.2 × 500 = 100 units.
		_lockDuration = kMaximumLockDuration * _gameSettings.DestructibleLocktime;
		_trackDistance = kMaximumTrackDistance * _gameSettings.DestructibleTrackDistance;
		_alignmentTolerance = kMaximumAlignmentTolerance * _gameSettings.DestructibleAlignmentTolerance;
	}



	void Update()
	{
	}



	void FixedUpdate()
	{
		// Once the list has been held longer than the lock duration, it is emptied and no event is
		// raised that step; the next step then takes the exit branch unless new in-range events
		// have arrived.
		if (_lockTimeElapsed > _lockDuration)
		{
			if (_destructiblesInRange != null)
			{
				_destructiblesInRange.Clear();
			}
			_lockTimeElapsed = 0f;
		}
		else if ((_destructiblesInRange != null) && (_destructiblesInRange.Count > 0))
		{
			_lockTimeElapsed += Time.fixedDeltaTime;
			// Re-evaluated every step, so the reported position follows both the eagle and the
			// moving target.
			Transform lockTarget = GetCurrentLockTarget();
			if (lockTarget!=null)
			{
				DesctructibleEventArgs eventArgs = new DesctructibleEventArgs();
				eventArgs.TargetPosition = lockTarget.position;
				OnDestructibleEnteredFiringRange(eventArgs);
			}
			else
			{
				// Raised on every fixed step while nothing qualifies, not once per change, so
				// subscribers see repeats.
				OnDestructibleExitedFiringRange(EventArgs.Empty);
			}
		}
		else
		{
			OnDestructibleExitedFiringRange(EventArgs.Empty);
		}
	}



	public Transform GetCurrentLockTarget()
	{
		Transform lockTarget = null;
		// Candidates at a distance of 1000 or more can never be chosen; 999 wins, while 1000
		// leaves the result null.
		float minimumDistance = 1000f;
		foreach (DestructibleController destructibleController in _destructiblesInRange)
		{
			if(destructibleController.IsTargetted)
			{
				continue;
			}
			Vector3 toDestructible = destructibleController.transform.position - _eagleController.transform.position;
			// Uses the world z offset, not the eagle's facing, so only destructibles with a
			// greater z than the eagle count as ahead.
			if (toDestructible.z <= 0)
			{
				continue;
			}
			float targetDistance = Vector3.Distance(_eagleController.transform.position, destructibleController.transform.position);
			// Strict less-than keeps the earlier entry in list order when two distances tie.
			if (targetDistance < minimumDistance)
			{
				minimumDistance = targetDistance;
				lockTarget = destructibleController.transform;
			}
		}
		return lockTarget;
	}



	public void DestructibleController_DestructibleInRange(object sender, DestructibleInRangeEventArgs eventArgs)
	{
		if (_destructiblesInRange == null)
		{
			_destructiblesInRange = new List<DestructibleController>();
		}
		// Duplicate reports are ignored, and entries are not removed when a destructible leaves
		// range; only the lock-duration clear or RemoveDestructibleController drops them.
		if (!_destructiblesInRange.Contains(eventArgs.Destructible))
		{
			_destructiblesInRange.Add(eventArgs.Destructible);
		}
	}



	public void DestructibleController_DestructibleExploded(object sender, EventArgs eventArgs)
	{
		OnDestructibleExploded();
	}



	/// <summary>
	/// Adding the same controller twice subscribes its handlers twice and lists it twice.
	/// </summary>
	public void AddDestructibleController(DestructibleController destructibleController)
	{
		destructibleController.DestructibleInRange += DestructibleController_DestructibleInRange;
		destructibleController.DestructibleExploded += DestructibleController_DestructibleExploded;
		destructibleController.TrackDistance = _trackDistance;
		destructibleController.AlignmentTolerance = _alignmentTolerance;
		if (_destructibles == null)
		{
			_destructibles = new List<DestructibleController>();
		}
		_destructibles.Add(destructibleController);
	}



	/// <summary>
	/// List.Remove drops only the first occurrence from each list.
	/// </summary>
	public void RemoveDestructibleController(DestructibleController destructibleController)
	{
		destructibleController.DestructibleInRange -= DestructibleController_DestructibleInRange;
		destructibleController.DestructibleExploded -= DestructibleController_DestructibleExploded;
		if ((_destructibles != null) && (_destructibles.Contains(destructibleController)))
		{
			_destructibles.Remove(destructibleController);
		}
		if ((_destructiblesInRange != null) && (_destructiblesInRange.Contains(destructibleController)))
		{
			_destructiblesInRange.Remove(destructibleController);
		}
	}



	/// <summary>
	/// Reads the current values from the settings object, clamps them, and pushes them to all
	/// registered destructibles; for example 1.5 × 500 = 750 becomes 500, and 0 becomes 10. The new
	/// lock duration takes effect at the next FixedUpdate comparison.
	/// </summary>
	public void UpdateGameConfigurations()
	{
		_trackDistance = kMaximumTrackDistance * _gameSettings.DestructibleTrackDistance;
		_trackDistance = Mathf.Clamp(_trackDistance, kMinimumTrackDistance, kMaximumTrackDistance);
        if (_destructibles != null)
        {
            foreach (DestructibleController destructibleController in _destructibles)
            {
                destructibleController.TrackDistance = _trackDistance;
            }
        }

		_alignmentTolerance = kMaximumAlignmentTolerance * _gameSettings.DestructibleAlignmentTolerance;
		_alignmentTolerance = Mathf.Clamp(_alignmentTolerance, kMinimumAlignmentTolerance, kMaximumAlignmentTolerance);
        if (_destructibles != null)
        {
            foreach (DestructibleController destructibleController in _destructibles)
            {
                destructibleController.AlignmentTolerance = _alignmentTolerance;
            }
        }

		_lockDuration = kMaximumLockDuration * _gameSettings.DestructibleLocktime;
		_lockDuration = Mathf.Clamp(_lockDuration, kMinimumLockDuration, kMaximumLockDuration);
	}



	#region Event Invocators

	private void OnDestructibleEnteredFiringRange(DesctructibleEventArgs eventArgs)
	{
        if (DestructibleEnteredFiringRange != null)
        {
            DestructibleEnteredFiringRange(this, eventArgs);
        }
	}



	private void OnDestructibleExitedFiringRange(EventArgs eventArgs)
	{
        if (DestructibleExitedFiringRange != null)
        {
            DestructibleExitedFiringRange(this, eventArgs);
        }
	}



	private void OnDestructibleExploded()
	{
        if (DestructibleExploded != null)
        {
            DestructibleExploded(this, EventArgs.Empty);
        }
	}

	#endregion
}



/// <summary>
/// Carries the world position of the target chosen by GetCurrentLockTarget.
/// </summary>
public class DesctructibleEventArgs : EventArgs {
	public Vector3 TargetPosition;
}
