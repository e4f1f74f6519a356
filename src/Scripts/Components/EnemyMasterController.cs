/*
 * Coordinates all registered enemies against the single eagle. Start stores the shared instance,
 * looks up the eagle and game settings, and derives the detection parameters from them.
 * AddEnemyController pushes those parameters to each enemy and subscribes to its range events,
 * which maintain the list of enemies currently in detect range. Each frame, Update scans that list
 * and, at most every 0.2 s per action, starts or stops the eagle's approach animation and tells
 * the eagle to grab the nearest unpicked enemy in grab range. UpdateGameConfigurations recomputes
 * the parameters and pushes them again to every registered enemy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnemyMasterController : MonoBehaviour
{
    #region Private Constants
    private const float kMinimumApproachDistance = 10f;
    private const float kMaximumApproachDistance = 300f;
    private const float kMinimumDetectHeight = 5f;
    private const float kMaximumDetectHeight = 100f;
    private const float kMinimumHorizontalToleranceLength = 2.5f;
    private const float kBaseGrabDistance = 10f;
    private const float kTimeIntervalBetweenCallsToEagle = 0.2f;
    #endregion

    #region Private Member Variables
    private EagleController _eagleController;

    private List<EnemyController> _enemiesList;
    /// <summary>
    /// Holds only enemies that raised EnterDetectRange and have not since exited or been removed;
    /// Update scans only this list.
    /// </summary>
    private List<EnemyController> _enemiesInRange;

    private float _timeElapsedSinceLastGrab;
    private float _timeElapsedSinceLastApproachCall;

    private static EnemyMasterController _sharedInstance;

    // all the detect setting parameters will be driven by game configurations.
    private GameSettingsData _gameSettings;
    private float _approachDistance = kMinimumApproachDistance;
    private float _detectHeight = kMinimumDetectHeight;
    private float _horizontalToleranceLength = kMinimumHorizontalToleranceLength;
    private float _grabDistance = kBaseGrabDistance;
    #endregion

    #region MonoBehour Methods

    void Start()
    {
        _sharedInstance = this;

        _eagleController = EagleController.GetSharedInstance();
        _gameSettings = AppController.GetSharedInstance().GameSettings;

        // all the detect setting parameters were driven by game configurations.
        _approachDistance = kMaximumApproachDistance * _gameSettings.EnemyApproachDistance;
        // The settings act as fractions of the maximums: an approach setting of 0.5 gives 150, a
        // detect-height setting of 0.2 gives 20, and a tolerance setting of 1 gives 2.5 + 2.5 = 5.
        _detectHeight = kMaximumDetectHeight * _gameSettings.EnemyDetectHeight;
        _horizontalToleranceLength = kMinimumHorizontalToleranceLength + kMinimumHorizontalToleranceLength * _gameSettings.EnemyHorizontalTolerance;
    }

    void Update()
    {
        // Both timers keep growing while nothing is in range, so the first call after a quiet
        // spell goes to the eagle immediately.
        _timeElapsedSinceLastGrab += Time.deltaTime;
        _timeElapsedSinceLastApproachCall += Time.deltaTime;

        if (_enemiesInRange == null || _enemiesInRange.Count == 0)
        {
            return;
        }

        bool isInApproachAnimation = false;
        bool isInGrabRange = false;
        // Is there enemy in the range of Descent Animation? Enemy that were not picked
        for (int i = 0; i < _enemiesInRange.Count; i++)
        {
            EnemyController controller = _enemiesInRange[i];
            // Picked enemies are skipped; the loop breaks at the first grab-range enemy, since
            // both flags are already true by then.
            if (controller.IsPicked == false) 
            {
                if (controller.IsInApproachRange == true)
                {
                    isInApproachAnimation = true;
                    if (controller.IsInGrabRange == true)
                    {
                        isInGrabRange = true;
						break;
                    }
                }
            }
        }

        // Each timer resets only when a call is actually made to the eagle, so checks that need no
        // change do not delay the next one.
        if (_timeElapsedSinceLastApproachCall >= kTimeIntervalBetweenCallsToEagle)
        {
            if (isInApproachAnimation && _eagleController.IsInApproachAnimation() == false)
            {
                _eagleController.StartApproachAnimation();
                _timeElapsedSinceLastApproachCall = 0;
            }
            if (isInApproachAnimation == false && _eagleController.IsInApproachAnimation())
            {
                _eagleController.StopApproachAnimation();
                _timeElapsedSinceLastApproachCall = 0;
            }
        }
        if (_timeElapsedSinceLastGrab >= kTimeIntervalBetweenCallsToEagle)
        {
            if (isInGrabRange == true)
            {
                if (_eagleController.CanGrabEnemy())
                {
                    // get the nearest enemy can grab..
					EnemyController enemyController = null;
					// Starting the minimum at the approach distance excludes any grab-range enemy
					// farther than that from the eagle; if none qualifies, no grab is made and the
					// grab timer keeps running.
					float minDistance = _approachDistance;
                    for (int i = 0; i < _enemiesInRange.Count; i++)
                    {
						EnemyController controller = _enemiesInRange [i];
						if (controller.IsPicked == false) 
						{
							if (controller.IsInGrabRange == true)
							{
								float distance = Vector3.Distance(_eagleController.transform.position, controller.transform.position);
								if (distance < minDistance)
								{
									minDistance = distance;
									enemyController = controller;
								}
							}
						}
                    }
                    if (enemyController != null)
                    {
                        _eagleController.GrabEnemy(enemyController);
                        _timeElapsedSinceLastGrab = 0f;
                    }
                }
            }
        }
    }

    #endregion

    #region Public Methods
    public static EnemyMasterController GetSharedInstance()
    {
        if (_sharedInstance == null)
        {
            // Falls back to a scene search when called before Start has assigned the instance.
            _sharedInstance = FindObjectOfType<EnemyMasterController>();
        }
        return _sharedInstance;
    }

    public void AddEnemyController(EnemyController enemyController)
    {
        enemyController.EnterDetectRange += EnemyController_EnterDetectRange;
        enemyController.ExitDetectRange += EnemyController_ExitDetectRange;

        enemyController.DetectDistance = _approachDistance;
        enemyController.DetectHeight = _detectHeight;
        enemyController.GrabDistance = _grabDistance;
        enemyController.HorizontalTolerance = _horizontalToleranceLength;
        // Reads _eagleController, so this needs Start to have run first.
        enemyController.PlayerTransform = _eagleController.transform;

        // put enemy to list, so all enemies can be controlled by this master controller.
        // we can manage the enemies, so only 1 enemy can be grabbed by the eagle at the same time....
        if (_enemiesList == null)
        {
            _enemiesList = new List<EnemyController>();
        }
        _enemiesList.Add(enemyController);
    }

    public void RemoveEnemyController(EnemyController enemyController)
    {
        enemyController.EnterDetectRange -= EnemyController_EnterDetectRange;
        enemyController.ExitDetectRange -= EnemyController_ExitDetectRange;
        if (_enemiesList != null && _enemiesList.Contains(enemyController))
        {
            _enemiesList.Remove(enemyController);
        }
        if (_enemiesInRange != null && _enemiesInRange.Contains(enemyController))
        {
            _enemiesInRange.Remove(enemyController);
        }
    }

    public void UpdateGameConfigurations()
    {
		_approachDistance = kMaximumApproachDistance * _gameSettings.EnemyApproachDistance;
		_detectHeight = kMaximumDetectHeight * _gameSettings.EnemyDetectHeight;
		_horizontalToleranceLength = kMinimumHorizontalToleranceLength + kMinimumHorizontalToleranceLength * _gameSettings.EnemyHorizontalTolerance;
		// Values below 2.5 are raised to 2.5: a tolerance setting of -0.4 gives 2.5 - 1.0 = 1.5,
		// which becomes 2.5. GrabDistance is not recomputed here and keeps its base of 10.
		if (_horizontalToleranceLength < kMinimumHorizontalToleranceLength) {
			_horizontalToleranceLength = kMinimumHorizontalToleranceLength;
		}

        if (_enemiesList != null)
        {
            for (int i =0; i<_enemiesList.Count; i++) {
                EnemyController enemyController = _enemiesList[i];
                
				enemyController.DetectDistance = _approachDistance;
            }
            for (int i = 0; i < _enemiesList.Count; i++)
            {
                EnemyController enemyController = _enemiesList[i];

				enemyController.DetectHeight = _detectHeight;
            }
            for (int i = 0; i < _enemiesList.Count; i++)
            {
                EnemyController enemyController = _enemiesList[i];

				enemyController.HorizontalTolerance = _horizontalToleranceLength;
            }
        }
    }
    #endregion

    #region Event Handlers

    void EnemyController_EnterDetectRange(object sender, EventArgs eventArgs)
    {
        if (_enemiesInRange == null)
        {
            _enemiesInRange = new List<EnemyController>();
        }
        // EnemyController raises this again only after an exit, and the exit handler removes the
        // earlier entry first.
        _enemiesInRange.Add(sender as EnemyController);
    }

    void EnemyController_ExitDetectRange(object sender, EventArgs eventArgs)
    {
        EnemyController ec = sender as EnemyController;
        if (_enemiesInRange != null && _enemiesInRange.Contains(ec))
        {
            _enemiesInRange.Remove(ec);
        }
        // When the last in-range enemy leaves, the approach animation is stopped at once. Update
        // returns early on an empty list, so this is the only place that stops the animation in
        // that case.
        if (_enemiesInRange == null || (_enemiesInRange.Count == 0 && _eagleController.IsInApproachAnimation()))
        {
            _eagleController.StopApproachAnimation();
        }
    }
    #endregion
}
