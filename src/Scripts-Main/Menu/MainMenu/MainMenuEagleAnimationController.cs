/*
 * While energy tracking is on, rechecks the current eagle's energy every five seconds and sets the
 * animator's IsTired flag from it.
 */
using UnityEngine;

public class MainMenuEagleAnimationController : MonoBehaviour
{
    const float kAnimationChangeDuration = 5.0f;

    AppController _appController;

    bool _isEnergyTrackingOn = false;
    float _animationChangeTimeElapsed = 0.0f;

    public Animator EagleAnimator;


    public void EnableEnergyTracking()
    {
        // Resetting the timer means the first check comes a full 5 seconds after enabling, not at
        // once.
        _animationChangeTimeElapsed = 0.0f;
        _isEnergyTrackingOn = true;
    }
    public void DisableEnergyTracking()
    {
        _isEnergyTrackingOn = false;
    }

	// Use this for initialization
	void Start ()
	{
        _appController = AppController.GetSharedInstance();
	}
	
    /// <summary>
    /// If energy bar is at 3 or less, it shows the tired animation
    /// </summary>
	void Update ()
	{
        if(!_isEnergyTrackingOn){
            return;
        }

        _animationChangeTimeElapsed += Time.deltaTime;

        if(_animationChangeTimeElapsed >= kAnimationChangeDuration){
            if(_appController.GameState.CurrentEagleProfile.EnergyLevel <= 3){
                EagleAnimator.SetBool("IsTired", true);
            }
            else{
                EagleAnimator.SetBool("IsTired", false);
            }
            // Example: at energy 3 IsTired becomes true, and at 4 it becomes false; the timer
            // restarts from 0, which drops any overshoot past 5 seconds.
            _animationChangeTimeElapsed = 0.0f;
        }
	}
}
