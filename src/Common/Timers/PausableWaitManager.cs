/*
 * Drives PausableWait objects. NewPausableWait registers a wait whose coroutine runs on this
 * component, and each FixedUpdate advances every registered wait by the fixed timestep unless the
 * manager is paused. Expired waits are dropped and Reset invalidates them all. The shared instance
 * is whichever one ran Awake last.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausableWaitManager : MonoBehaviour 
{
	private static PausableWaitManager _sharedWaitManager;
	
	private List<PausableWait> _pausableWaitList;
	private List<PausableWait> _expiredWaitList;
	private bool _isPaused;
	
	private MonoBehaviour _sourceBehavior;
		
	private void Awake()
	{
		_sharedWaitManager = this;
		_sourceBehavior = this;
		_isPaused = false;
		
		_pausableWaitList = new List<PausableWait>();
		_expiredWaitList = new List<PausableWait>();
	}
			
	private void FixedUpdate()
	{
		if(_isPaused == false && _pausableWaitList != null)
		{
			// Expired waits are collected into a separate list because removing from a list during
			// foreach throws.
			foreach(PausableWait wait in _pausableWaitList)
			{
				// A wait that expires on this step is removed on the next tick.
				if(wait.IsExpired)
				{
					_expiredWaitList.Add(wait);		
				}
				else 
				{
					wait.Step(Time.fixedDeltaTime);
				}
			}
		
			foreach(PausableWait wait in _expiredWaitList)
			{
				_pausableWaitList.Remove(wait);
			}
			_expiredWaitList.Clear();
		}
	}
	
	public static PausableWaitManager GetSharedPausableWaitManager()
	{
		return _sharedWaitManager;
	}
	
	public void Pause() 
	{
		_isPaused = true;
	}
	
	public void Resume()
	{
		_isPaused = false;
	}
	
	public void Reset()
	{		
		if(_pausableWaitList != null)
		{
			foreach(PausableWait wait in _pausableWaitList)
			{
				wait.Invalidate();
			}
			_pausableWaitList.Clear();
		}
		// Reset also unpauses, so waits created afterwards advance immediately.
		_isPaused = false;
	}
	
	public PausableWait NewPausableWait()
	{
		// Must only be called after Awake, because the list is created there.
		PausableWait wait = new PausableWait(_sourceBehavior);
		_pausableWaitList.Add(wait);
		return wait;
	}
}
