/*
 * A coroutine wait that counts only the time passed to Step, so its driver can freeze it by not
 * stepping. WaitForSeconds starts the loop on the given MonoBehaviour, which ends once elapsed
 * time exceeds the delay or Invalidate is called.
 */
using UnityEngine;
using System.Collections;

public class PausableWait 
{	
	private MonoBehaviour _sourceBehavior;
	private float _elapsedTime;
	private float _delay;
	private bool _isInvalidated;
	
	public PausableWait(MonoBehaviour sourceBehavior) 
	{
		_sourceBehavior = sourceBehavior;
		_elapsedTime = 0.0f;
		_delay = 0.0f;
		_isInvalidated = false;
	}
	
	public Coroutine WaitForSeconds(float delay)
	{
		_delay = delay;
		return _sourceBehavior.StartCoroutine(WaitUntilTimeElapsed());
	}
	
	public void Step(float deltaTime)
	{
		_elapsedTime += deltaTime;
	}
		
	public void Invalidate()
	{
		_isInvalidated = true;
	}
	
	private IEnumerator WaitUntilTimeElapsed()
	{
		// The comparison is strict: with a delay of 0 and no steps yet, the loop keeps waiting
		// until a positive step arrives.
		while(_elapsedTime <= _delay && !_isInvalidated)
		{
			yield return null;
		}
	}
	
	public bool IsExpired
	{
		// Elapsed time is not reset, so calling WaitForSeconds again counts from the time already
		// accumulated.
		get { return _elapsedTime > _delay;}
	}
}
