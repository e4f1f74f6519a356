using UnityEngine;

/**
 * Base class for animation controller. Provides a basic implementation and a few frequently used functions
 */
public class AnimationControllerBase : MonoBehaviour 
{
	/** Indicates whether the component is set up properly */
	private bool _isConfigured;
	
	/** Indicates whether animation has been paused */
	private bool _isPaused;

	/** Keeps a reference to the current animation being played currently */
	private string _currentAnimationName;
	
	public Animator Animator;
	
	/**
     * Update handler
     */
	void Update()
	{
		if (!_isConfigured)
		{
			return;
		}
	}	
	
	/**
     * Sets up the component with proper values.
     * 
     * Note: This function must be called before the component is used/updated
     */
	public void ConfigureComponent()
	{
		_isConfigured = true;
	}
	
	/**
     * Resets the component
     */
	public void ResetComponent()
	{
		// _currentAnimationName survives a reset, so the next play after reconfiguring still
		// clears that old flag.
		_isConfigured = false;
		_isPaused = false;
        if (Animator != null)
        {
            Animator.speed = 1;
        }
	}
	
	/**
     * Pauses the animation
     */
	public void Pause()
	{
		_isPaused = true;
        if (Animator != null)
        {
            Animator.speed = 0;
        }
    }
	
	/**
     * Resumes the animation
     */
	public void Resume()
	{
		_isPaused = false;
        if (Animator != null)
        {
            Animator.speed = 1;
        }
    }

    /**
     * Plays the given animation, if configured
     */
	public void PlayAnimation(string animationName)
	{	
		// Calls made before ConfigureComponent are dropped, not queued.
		if (!_isConfigured)
		{
			return;	
		}
        if (Animator != null)
		{
			// Clears the flag of the previously played animation so that only one state flag stays
			// true. This is skipped on the first play, when no name has been stored yet.
			if (!string.IsNullOrEmpty(_currentAnimationName))
			{
                Animator.SetBool(_currentAnimationName, false);
			}

			// Playing the same name twice clears and then sets the same flag, so it ends up true.
			Animator.SetBool(animationName, true);
			_currentAnimationName = animationName;

		}	
	}

}
