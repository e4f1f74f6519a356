using UnityEngine;

/// <summary>
/// Per-obstacle component that holds the damage dealt on contact and follows the configure, reset
/// and reuse cycle shared by the gameplay controllers.
/// </summary>
public class ObstacleController : MonoBehaviour 
{	
	public const string kObstacleTag 					= "Obstacle";

	private bool _isConfigured							= false;
	private bool _isPaused								= false;
	private float _obstacleDamage						= 0.0f;
	
	/// <summary>
	/// Stores the value exactly as given, with no range check, so zero or negative damage passes
	/// through unchanged.
	/// </summary>
	public float ObstacleDamage
	{
		set
		{						
			_obstacleDamage = value;	
		}
		get { return _obstacleDamage; }		
	}
	
	// Update is called once per frame
	void Update () 
	{			
		//Return if not configured yet
		if (_isConfigured == false)
		{
			return;	
		}
				
	}

	// Configure the component for first use for a new game
	public void ConfigureComponent()
	{		
		_isConfigured 					= true;
	}

	// Reset the component for reuse after a game over
	public void ResetComponent()
	{				
		// Returns to the unconfigured state, so ConfigureComponent must be called again before the
		// next game.
		_isConfigured 					= false;
		_isPaused 						= false;
	}

	// Pause the component
	public void Pause()
	{		
		_isPaused 				= true;
	}

	// Resume the component
	public void Resume()
	{		
		_isPaused 				= false;
	}
		
}
