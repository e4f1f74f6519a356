/*
 * Drives the eagle's Animator by setting its bool and float parameters and its playback speed.
 * Claws-out speed, claws-in speed and the claws-in delay are scaled from game settings in Start
 * and in UpdateGameConfigurations. These speeds are applied only when a swoop starts or ends,
 * while grab, prey-attack, gliding and Resume set the speed back to 1. EagleAnimator must be
 * assigned before any animation method runs, since each one uses the Animator directly.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class EagleAnimationController : MonoBehaviour
{
	private const float kMinimumClawsInAnimationSpeed = 1;

	private const float kMaximumClawsInAnimationSpeed = 2;

	private const float kMinimumClawsOutAnimationSpeed = 1;

	private const float kMaximumClawsOutAnimationSpeed = 2;

	private const float kMaximumClawsInAnimationDelay = 0.2f;

	public const float kGrabPreyAnimationDuration = 1.3f;

	public const float kReactOnPreyAttackAnimationDuration = 1.0f;

	public const float kObstacleHitAnimationDuration = 1.0f;

	public const float kHealthLossAnimationDuration = 2.0f;



    private float _clawsInAnimationSpeed;

    private float _clawsOutAnimationSpeed;

    private float _clawsInDelay;

    private GameSettingsData _gameSettings;

	/// <summary>
	/// Holds the smoothed sideways value for SetGliding; TurnRight and TurnLeft write the parameter
	/// directly without updating it, so the next SetGliding call eases on from this older value.
	/// </summary>
	private float _currentSlide;



    #region Events

    public event EventHandler<EventArgs> MinimumHoldEnemyTimeReached;

    public event EventHandler<EventArgs> MaximumHoldEnemyTimeReached;

    public event EventHandler<EventArgs> GrabResetRequired;

    #endregion



	private Animator _eagleAnimator;



	public Animator EagleAnimator
	{
		get { return _eagleAnimator; }
		set { _eagleAnimator = value; }
	}



	void Start()
	{
		_gameSettings = AppController.GetSharedInstance().GameSettings;

		_clawsInAnimationSpeed = kMaximumClawsInAnimationSpeed * _gameSettings.EagleClawsInAnimationSpeed;
		_clawsOutAnimationSpeed = kMaximumClawsOutAnimationSpeed * _gameSettings.EagleClawsOutAnimationSpeed;
		_clawsInDelay = kMaximumClawsInAnimationDelay * _gameSettings.EagleClawsInDelay;
	}



	#region Public Methods

	public void StartFlappingWings()
	{
		_eagleAnimator.SetBool("IsSpeedUp", true);	
	}



	public void StopFlappingWings()
	{
		_eagleAnimator.SetBool("IsSpeedUp", false);	
	}



    public bool IsFlappingWings()
    {
        return _eagleAnimator.GetBool("IsSpeedUp");
    }



	public void SetGliding(float side, float up)
	{
		// Restores normal playback speed, because the swoop methods may have changed it.
		if (_eagleAnimator.speed != 1)
		{
			_eagleAnimator.speed = 1f;
		}
		// Moves a deltaTime fraction of the remaining gap each frame; at 0.02 s per frame, going
		// from 0 toward 1 gives 0.02 on the first frame.
		_currentSlide = Mathf.Lerp(_currentSlide, side, Time.deltaTime);
		_eagleAnimator.SetFloat("SidewayGlide", _currentSlide);
		_eagleAnimator.SetFloat("Height", up);
	}



	public void TurnRight(float right)
	{
		_eagleAnimator.SetFloat("SidewayGlide", right);
	}



	public void TurnLeft(float left)
	{
		_eagleAnimator.SetFloat("SidewayGlide", left);	
	}



	public void ResetLeft()
	{
		_eagleAnimator.SetBool("IsTurningLeft", false);
	}
	


	public void ResetRight()
	{
		_eagleAnimator.SetBool("IsTurningRight", false);
	}



	public bool IsInApproachAnimation()
	{
		return _eagleAnimator.GetBool("IsSwooping");
	}



	public void StartApproachAnimation()
	{
		// The guard keeps repeated calls from resetting the speed mid-swoop.
		if (!_eagleAnimator.GetBool("IsSwooping"))
		{
			// For example, an EagleClawsOutAnimationSpeed setting of 0.75 gives 0.75 × 2 = 1.5.
			_eagleAnimator.speed = _clawsOutAnimationSpeed;
			_eagleAnimator.SetBool("IsSwooping", true);	
		}
	}



	public void StopApproachAnimation()
	{
		// Clears the grab and prey-attack flags together with the swoop flag, so the swoop ends
		// from any stage, but only if a swoop is active.
		if (_eagleAnimator.GetBool("IsSwooping"))
		{
			_eagleAnimator.speed = _clawsInAnimationSpeed;
			_eagleAnimator.SetBool("PickPrey", false);
			_eagleAnimator.SetBool("PreyAttacked", false);
			_eagleAnimator.SetBool("IsSwooping", false);	
		}
	}



	/// <summary>
	/// An iterator, so it must be run as a coroutine; it waits the claws-in delay through the
	/// shared PausableWaitManager and then ends the swoop.
	/// </summary>
	public IEnumerator StopApproachAnimationWithDelay()
	{
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(_clawsInDelay);
		StopApproachAnimation();
	}



	public bool IsInGrabAnimation()
	{
		return _eagleAnimator.GetBool("PickPrey");
	}



	public void StartPickPreyAnimation()
	{
		// The grab plays at normal speed and turns on the swoop flag as well, so it can start
		// without a prior approach.
		_eagleAnimator.speed = 1f;
		if (!_eagleAnimator.GetBool("IsSwooping"))
		{
			_eagleAnimator.SetBool("IsSwooping", true);	
		}
		if (!_eagleAnimator.GetBool("PickPrey"))
		{
			_eagleAnimator.SetBool("PickPrey", true);	
		}
	}



	public void StopPickPreyAnimation()
	{
		_eagleAnimator.SetBool("PickPrey", false);
	}



	public void StartReactionOnPreyAttack()
	{
		_eagleAnimator.speed = 1f;
		_eagleAnimator.SetBool("PreyAttacked", true);
		_eagleAnimator.SetBool("IsSwooping", false);
	}



	public void StopReactionOnPreyAttack()
	{
		_eagleAnimator.SetBool("IsSwooping", false);
		_eagleAnimator.SetBool("PreyAttacked", false);
	}



	public void StartObstacleHitAnimation()
	{
		_eagleAnimator.SetBool("Hit", true);
	}



	public void StopObstacleHitAnimation()
	{
		_eagleAnimator.SetBool("Hit", false);
	}



	public void StartHealthLossAnimation()
	{
		_eagleAnimator.SetBool("HealthLoss", true);
	}



	public void StopHealthLossAnimation()
	{
		_eagleAnimator.SetBool("HealthLoss", false);
	}



	public void Pause()
	{
		// Resume sets the speed to 1, not to the claw speed in effect before pausing.
		_eagleAnimator.speed = 0;
	}



	public void Resume()
	{
		_eagleAnimator.speed = 1f;
	}



	/// <summary>
	/// Only the claws-out speed is clamped to the 1 to 2 range, for example 0.25 × 2 = 0.5 becomes
	/// 1; the claws-in speed and delay are used as scaled.
	/// </summary>
	public void UpdateGameConfigurations()
	{
		_clawsInAnimationSpeed = kMaximumClawsInAnimationSpeed * _gameSettings.EagleClawsInAnimationSpeed;

		_clawsOutAnimationSpeed = kMaximumClawsOutAnimationSpeed * _gameSettings.EagleClawsOutAnimationSpeed;
		_clawsOutAnimationSpeed = Mathf.Clamp(_clawsOutAnimationSpeed, kMinimumClawsOutAnimationSpeed, kMaximumClawsOutAnimationSpeed);

		_clawsInDelay = kMaximumClawsInAnimationDelay * _gameSettings.EagleClawsInDelay;
	}



    #endregion

}
