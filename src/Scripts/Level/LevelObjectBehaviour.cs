/*
 * Attaches gameplay controllers to a level object's GameObject according to the flags in its
 * LevelObject data, and later pauses, resumes or strips them. The caller sets LevelObjectData and
 * then calls ConfigureComponents; the controllers found or added there are kept in fields, and
 * those fields are what ResetComponents, Pause and Resume act on. ResetComponents clears the
 * fields, so later Pause or Resume calls do nothing until the object is configured again.
 */
using UnityEngine;

public class LevelObjectBehaviour : MonoBehaviour
{
	private const string kLevelObjectDefaultTag = "LevelObject";

	private LevelObject _levelObjectData;

	private CollectibleController 		_collectibleController;
	private ObstacleController 			_obstacleController;
	private DestructibleController		_destructibleController;
	private AnimationControllerBase 	_animationController;
	private EnemyController				_enemyController;

	// Public properties
	public LevelObject LevelObjectData 
	{
		get { return _levelObjectData; }
		set { _levelObjectData = value; }
	}


	/// <summary>
	/// LevelObjectData must be set first, since every branch reads it. Each flag reuses a
	/// controller already on the object or adds one, so calling this twice does not stack
	/// duplicates, and the flags are checked independently, so one object can get several
	/// controllers.
	/// </summary>
	public void ConfigureComponents()
	{
		gameObject.tag = kLevelObjectDefaultTag;

		// Add special components for specific level object types
		if (LevelObjectData.IsCollectible)
		{
			_collectibleController = gameObject.GetComponent<CollectibleController> ();
			if (_collectibleController == null)
			{
				_collectibleController = gameObject.AddComponent<CollectibleController> ();
			}
			
			// LevelObject collectibles use box colliders since the collider must surround most of the level object rendering (e.g. large cash bundle)
			Collider triggerCollider = gameObject.GetComponentInChildren<Collider>();
			// The first collider on the object or its children is reused, and a BoxCollider is
			// added to the root only when none is found. Collectible, obstacle and destructible
			// branches all pick that same collider, so when several flags are set the last
			// branch's tag wins: an object that is both collectible and destructible ends up
			// tagged Destructible.
			if (triggerCollider == null)
			{
				triggerCollider = gameObject.AddComponent<BoxCollider> ();
			}
			triggerCollider.isTrigger = true;
			// The tag goes on whichever object owns the collider, which may be a child rather than
			// this GameObject.
			triggerCollider.gameObject.tag = "Collectible";
			
			// The type is assigned before ConfigureComponent runs, so that call already sees this
			// object's value.
			_collectibleController.CollectibleType = LevelObjectData.CollectibleType;
			_collectibleController.ConfigureComponent ();			
		}

		if (LevelObjectData.IsObstacle)
		{
			_obstacleController = gameObject.GetComponent<ObstacleController> ();
			if (_obstacleController == null)
			{
				_obstacleController = gameObject.AddComponent<ObstacleController> ();
			}

			// Non-collectible LevelObjects use box colliders since the collider must surround most of the level object rendering
			Collider triggerCollider = gameObject.GetComponentInChildren<Collider>();
			if (triggerCollider == null)
			{
				triggerCollider = gameObject.AddComponent<BoxCollider> ();
			}
			triggerCollider.isTrigger = true;
			triggerCollider.gameObject.tag = "Obstacle";

			_obstacleController.ObstacleDamage = LevelObjectData.ObstacleDamage;
			_obstacleController.ConfigureComponent ();			
		}


		if (LevelObjectData.IsDestructible)
		{
			_destructibleController = gameObject.GetComponent<DestructibleController> ();
			if (_destructibleController == null)
			{
				_destructibleController = gameObject.AddComponent<DestructibleController> ();
			}

			// LevelObject IsDestructibles use box colliders since the collider must surround most of the level object rendering
			Collider triggerCollider = gameObject.GetComponentInChildren<Collider>();
			if (triggerCollider == null)
			{
				triggerCollider = gameObject.AddComponent<BoxCollider> ();
			}
			triggerCollider.isTrigger = true;
			triggerCollider.gameObject.tag = "Destructible";

			_destructibleController.DestructionPoints = LevelObjectData.DestructionPoints;
			_destructibleController.ConfigureComponent ();
		}

		if (LevelObjectData.IsAnimatable)
		{
			_animationController = gameObject.GetComponent<AnimationControllerBase> ();
			if (_animationController == null)
			{
				_animationController = gameObject.AddComponent<AnimationControllerBase> ();
			}

			// The Animator may sit on a child; if none exists the controller is given null.
			Animator animator = gameObject.GetComponentInChildren<Animator> ();
			_animationController.Animator = animator;
			_animationController.ConfigureComponent ();
		}

		if (LevelObjectData.IsEnemy)
		{
			_enemyController = gameObject.GetComponent<EnemyController> ();
			if (_enemyController == null)
			{
				_enemyController = gameObject.AddComponent<EnemyController>();
			}
			_enemyController.ConfigureComponent ();
		}
	}

	/// <summary>
	/// Calls each controller's ResetComponent before removing it. DestroyImmediate takes the
	/// component off at once, so a ConfigureComponents call in the same frame adds a fresh
	/// controller instead of finding the old one. Colliders, their trigger setting and the tags set
	/// during configuration are left in place.
	/// </summary>
	public void ResetComponents()
	{
		// Remove special components for specific level object types
		if (_collectibleController != null)
		{
			_collectibleController.ResetComponent ();

			DestroyImmediate (_collectibleController);
			_collectibleController = null;
		}
		
		if (_obstacleController != null)
		{
			_obstacleController.ResetComponent ();

			DestroyImmediate (_obstacleController);
			_obstacleController = null;
		}

		if (_destructibleController != null)
		{
			_destructibleController.ResetComponent ();

			DestroyImmediate (_destructibleController);
			_destructibleController = null;
		}

		if (_animationController != null)
		{
			_animationController.ResetComponent ();

			DestroyImmediate (_animationController);
			_animationController = null;
		}

		if (_enemyController != null)
		{
			_enemyController.ResetComponent ();

			DestroyImmediate (_enemyController);
			_enemyController = null;
		}
	}

	/// <summary>
	/// Forwards to each controller that exists; before ConfigureComponents or after ResetComponents
	/// it does nothing.
	/// </summary>
	public void Pause()
	{
		if (_collectibleController != null)
		{
			_collectibleController.Pause ();
		}
		
		if (_obstacleController != null)
		{
			_obstacleController.Pause ();
		}
		
		if (_destructibleController != null)
		{
			_destructibleController.Pause ();
		}
		
		if (_animationController != null)
		{
			_animationController.Pause ();
		}
		
		if (_enemyController != null)
		{
			_enemyController.Pause ();
		}
	}


	/// <summary>
	/// Mirrors Pause and reaches the same set of controllers.
	/// </summary>
	public void Resume()
	{
		if (_collectibleController != null)
		{
			_collectibleController.Resume ();
		}
		
		if (_obstacleController != null)
		{
			_obstacleController.Resume ();
		}
		
		if (_destructibleController != null)
		{
			_destructibleController.Resume ();
		}
		
		if (_animationController != null)
		{
			_animationController.Resume ();
		}
		
		if (_enemyController != null)
		{
			_enemyController.Resume ();
		}
	}


}
