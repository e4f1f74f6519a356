/*
 * Keeps running counters for one GameMission and turns them into a progress ratio of counter over
 * target. Each Update method adds a delta to a counter. For the objective type it serves, it also
 * checks the mission's side constraints (rounds, environment, no prey, distance or time limits)
 * before storing MissionProgress. The MissionProgress setter raises MissionComplete when progress
 * first reaches 1 and latches IsComplete until Reset or the IsComplete setter clears it. Mission
 * must be assigned before GetProgressString or any Update method other than UpdateRounds is
 * called, since those read _mission.Objective. Reset clears counters but keeps Mission and event
 * subscribers.
 */
using System;
using System.Collections.Generic;

public class GameMissionStatus
{
    /// <summary>
    /// The mission whose Objective drives every check and target; Reset leaves it in place.
    /// </summary>
    private GameMission _mission;
    
    /// <summary>
    /// Latch that stops MissionComplete from firing more than once per run.
    /// </summary>
    private bool _isComplete;
    /// <summary>
    /// Unclamped ratio of counter over target, so it can pass 1: 12 prey against a target of 10
    /// stores 1.2.
    /// </summary>
    private float _missionProgress;
    private int _gameRounds;
    private float _timeElapsedSeconds;
    private int _xpCount;
    private int _preyCount;
    private int _coinsSpent;
    private float _distanceCovered;
    private int _numberOfBridgesCovered;
    private float _flapWingDuration;
    private int _collectibleCount;
    /// <summary>
    /// Compared against EnvironmentConstraint entries; it changes only through CurrentEnvironment,
    /// Reset or the constructor.
    /// </summary>
    private GameEnvironment _currentEnvironment;
       
    // event handlers
    public event EventHandler<MissionCompleteEventArgs> MissionComplete;

    // Constructor
    public GameMissionStatus()
    {
        // These starting values match Reset; a counter added here needs the same line there.
        _isComplete = false;
        _missionProgress = 0f;
        _gameRounds = 0;
        _timeElapsedSeconds = 0f;
        _xpCount = 0;
        _preyCount = 0;
        _coinsSpent = 0;
        _distanceCovered = 0;
        _numberOfBridgesCovered = 0;
        _flapWingDuration = 0;
        _collectibleCount = 0;
        _currentEnvironment = GameEnvironment.DownTown;
    }

    /// <summary>
    /// Assigning a new mission leaves the counters and IsComplete as they were; call Reset to start
    /// the new mission from zero.
    /// </summary>
    public GameMission Mission
    {
        get { return _mission; }
        set { _mission = value; }
    }

    /// <summary>
    /// Setting this to false re-arms the event without touching progress, so the next
    /// MissionProgress value of 1 or more fires MissionComplete again; setting it to true
    /// suppresses the event.
    /// </summary>
    public bool IsComplete
    {
        get { return _isComplete; }
        set { _isComplete = value; }
    }

    public float MissionProgress
    {
        get { return _missionProgress; }
        set
        {
            // The value is stored before the check, so overshoot is kept. The event fires only on
            // the change to complete: 0.9 then 1.0 raises it, and a later 1.2 does not.
            _missionProgress = value;
            // if the progress is 1.0 (100%) then mark the mission as complete
            if (_missionProgress >= 1f && !_isComplete)
            {
                _isComplete = true;
                // Subscribers run synchronously inside this setter, and therefore inside whichever
                // Update call assigned the progress.
                OnMissionComplete(new MissionCompleteEventArgs { Mission = _mission });
            }
        }
    }

    /// <summary>
    /// UpdateRounds and this setter change rounds without recomputing progress; a rounds limit is
    /// enforced only when another counter is next updated.
    /// </summary>
    public int GameRounds
    {
        get { return _gameRounds; }
        set { _gameRounds = value; }
    }

    public float TimeElapsedSeconds
    {
        get { return _timeElapsedSeconds; }
        set { _timeElapsedSeconds = value; }
    }

    public int XpCount
    {
        get { return _xpCount; }
        set { _xpCount = value; }
    }

    /// <summary>
    /// Assigning here bypasses the constraint checks and progress update that UpdatePrey applies.
    /// </summary>
    public int PreyCount
    {
        get { return _preyCount; }
        set { _preyCount = value; }
    }

    /// <summary>
    /// Backs _coinsSpent; writing it directly skips the progress update that UpdateCoinsSpent
    /// performs.
    /// </summary>
    public int CoinsSpend
    {
        get { return _coinsSpent; }
        set { _coinsSpent = value; }
    }

    public float DistanceCovered
    {
        get { return _distanceCovered; }
        set { _distanceCovered = value; }
    }

    public int NumberOfBridgesCovered
    {
        get { return _numberOfBridgesCovered; }
        set { _numberOfBridgesCovered = value; }
    }

    public float FlapWingDuration
    {
        get { return _flapWingDuration; }
        set { _flapWingDuration = value; }
    }

    public int CollectibleCount
    {
        get { return _collectibleCount; }
        set { _collectibleCount = value; }
    }

    public GameEnvironment CurrentEnvironment
    {
        get { return _currentEnvironment; }
        set { _currentEnvironment = value; }
    }

	// checks the flight constraints of the mission
	private void UpdateFlight ()
	{		
		// If the mission objective is fly as much as possible in the allocated amount of time
		if (_mission.Objective.ObjectiveType == MissionObjectiveType.FlyAnywhere) {
			// check if the mission constraints are satisfied
			bool constraintSatisfied = true;
			// Each constraint overwrites constraintSatisfied, and the loop stops at the first
			// failure so a later passing entry cannot hide an earlier failing one. Distance and
			// time entries fall to default here because they are the targets.
			foreach (MissionObjectiveConstraint constraint in _mission.Objective.ObjectiveConstraints) {
				switch (constraint.ConstraintType) {
				case MissionObjectiveConstraintType.GameRoundsConstraint:
					constraintSatisfied = _gameRounds <= constraint.GameRoundsConstraint;
					break;
				case MissionObjectiveConstraintType.WithoutCatchingPrey:
					constraintSatisfied = _preyCount == 0;
					break;
				case MissionObjectiveConstraintType.EnvironmentConstraint:
					constraintSatisfied = _currentEnvironment == constraint.EnvironmentConstraint;
					break;
				default:
					break;
				}
				if (!constraintSatisfied) {
					break;
				}
			}
			if (constraintSatisfied) {
				MissionObjective missionObjective = _mission.Objective;

				// A FlyAnywhere mission has to carry a Distance or Time constraint, because the
				// result is dereferenced without a null check. If both are present, the one listed
				// first is used.
				MissionObjectiveConstraint matchingConstraint = missionObjective.GetConstraintOfType (new List<MissionObjectiveConstraintType> () {
					MissionObjectiveConstraintType.DistanceConstraint,
					MissionObjectiveConstraintType.TimeConstraint
				});
				double constraintValue = 0;
				double mileStoneValue = 0;
				if (matchingConstraint.ConstraintType == MissionObjectiveConstraintType.DistanceConstraint) {
					constraintValue = matchingConstraint.DistanceConstraint;
					mileStoneValue = _distanceCovered;
				} else if (matchingConstraint.ConstraintType == MissionObjectiveConstraintType.TimeConstraint) {
					constraintValue = matchingConstraint.TimeConstraint;
					mileStoneValue = _timeElapsedSeconds;
				}
				// A zero target leaves progress unchanged instead of dividing by zero. For
				// example, 250 covered against a distance target of 500 gives 0.5, and reaching
				// 500 gives 1.0 and completes the mission.
				if (constraintValue != 0) {
					MissionProgress = (float)(mileStoneValue / constraintValue);
				}
			}
		}
	}

    // on mission complete
    protected void OnMissionComplete(MissionCompleteEventArgs args)
    {
        // With no subscribers the event field is null, so the check skips the call.
        if (MissionComplete != null)
        {
            MissionComplete(this, args);
        }
    }
	// to reset this
	public void Reset ()
	{
		// Does not raise MissionComplete and does not touch _mission or the event's subscribers.
		_isComplete = false;
		_missionProgress = 0f;
		_gameRounds = 0;
		_timeElapsedSeconds = 0f;
		_xpCount = 0;
		_preyCount = 0;
		_coinsSpent = 0;
		_distanceCovered = 0;
		_numberOfBridgesCovered = 0;
		_flapWingDuration = 0;
		_collectibleCount = 0;
		_currentEnvironment = GameEnvironment.DownTown;
	}
		
	// Gets the progress string
	public string GetProgressString ()
	{
		// Objective types without a branch below return this empty string.
		string progressString = string.Empty;

		if (_mission.Objective.ObjectiveType == MissionObjectiveType.PickCollectibles) {
			// get progress of collectibles
			int constraintValue = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.CollectibleCountConstraint).CollectibleCountConstraint;
			int mileStoneValue = _collectibleCount;
			progressString = string.Format ("{0}/{1}", mileStoneValue, constraintValue);
		} else if (_mission.Objective.ObjectiveType == MissionObjectiveType.FlyAnywhere) {
			// get progress of flight
			MissionObjectiveConstraint matchingConstraint = _mission.Objective.GetConstraintOfType (new List<MissionObjectiveConstraintType> () {
				MissionObjectiveConstraintType.DistanceConstraint,
				MissionObjectiveConstraintType.TimeConstraint
			});
			double constraintValue = 0;
			double mileStoneValue = 0;
			if (matchingConstraint.ConstraintType == MissionObjectiveConstraintType.DistanceConstraint) {
				constraintValue = matchingConstraint.DistanceConstraint;
				mileStoneValue = _distanceCovered;
			} else if (matchingConstraint.ConstraintType == MissionObjectiveConstraintType.TimeConstraint) {
				constraintValue = matchingConstraint.TimeConstraint;
				mileStoneValue = _timeElapsedSeconds;
			}
			// The measure is shown with two decimals and the target in default format. For
			// example, 123.456 metres against 500 gives "123.46/500".
			progressString = string.Format ("{0}/{1}", mileStoneValue.ToString ("0.00"), constraintValue);
		} else if (_mission.Objective.ObjectiveType == MissionObjectiveType.CatchPrey) {
			// get progress of catch prey
			int mileStoneValue = 0;
			int constraintValue = 0;
			// The only branch that allows a missing count constraint: it logs the mission id and
			// shows a target of 0, e.g. "3/0".
			MissionObjectiveConstraint matchingConstraint = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.PreyCountConstraint);
			if (matchingConstraint != null) {
				constraintValue = matchingConstraint.PreyCountConstraint;
			} else {
				UnityEngine.Debug.Log ("Error : matchingConstraint is not found for mission : " + _mission.MissionId);
			}
			mileStoneValue = _preyCount;
			progressString = string.Format ("{0}/{1}", mileStoneValue, constraintValue);
		} else if (_mission.Objective.ObjectiveType == MissionObjectiveType.SpendCoins) {
			// get progress of spends coins
			int constraintValue = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.SpentCoinCountConstraint).SpentCoinCountConstraint;
			int mileStoneValue = _coinsSpent;
			progressString = string.Format ("{0}/{1}", mileStoneValue, constraintValue);
		} else if (_mission.Objective.ObjectiveType == MissionObjectiveType.EarnXP) {
			// get progress of XPs
			int constraintValue = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.XPCountConstraint).XPCountConstraint;
			int mileStoneValue = _xpCount;
			progressString = string.Format ("{0}/{1}", mileStoneValue, constraintValue);
		}
		return progressString;
	}

    public void UpdateDistance(float distance)
    {
        // The distance is added for every objective type, because PickCollectibles and CatchPrey
        // use it as an upper limit.
        _distanceCovered += distance;
        UpdateFlight();
    }

    public void UpdateTime(float timeSeconds)
    {
        // Elapsed time is added for every objective type, because PickCollectibles and CatchPrey
        // use it as an upper limit.
        _timeElapsedSeconds += timeSeconds;
        UpdateFlight();
    }

    public void UpdateRounds(int rounds)
    {
        // Progress is not recomputed here; other updates read the new total when they check
        // GameRoundsConstraint.
        _gameRounds += rounds;
    }

    public void UpdateCoinsSpent(int coinsSpent)
    {
        // Coins are counted for every objective type, but progress changes only on SpendCoins
        // missions, with no side constraints checked: 30 spent of 100 gives 0.3.
        _coinsSpent += coinsSpent;
        if (_mission.Objective.ObjectiveType == MissionObjectiveType.SpendCoins)
        {
            int constraintValue = _mission.Objective.GetConstraintOfType(MissionObjectiveConstraintType.SpentCoinCountConstraint).SpentCoinCountConstraint;
            int mileStoneValue = _coinsSpent;
            MissionProgress = (float)mileStoneValue / (float)constraintValue;
        }
    }

    public void UpdateCollectible(CollectibleType collectibleType, int count)
    {
        // Pickups of a non-matching type, or on other objective types, are dropped and not counted
        // at all.
        if (_mission.Objective.ObjectiveType == MissionObjectiveType.PickCollectibles &&
            _mission.Objective.MatchesCollectibleConstraint(collectibleType))
        {
            bool constraintSatisfied = true;
            // Distance and time act as upper limits here: once either is exceeded, pickups stop
            // counting.
            foreach (MissionObjectiveConstraint constraint in _mission.Objective.ObjectiveConstraints)
            {
                switch (constraint.ConstraintType)
                {
                    case MissionObjectiveConstraintType.DistanceConstraint:
                        constraintSatisfied = _distanceCovered <= constraint.DistanceConstraint;
                        break;
                    case MissionObjectiveConstraintType.TimeConstraint:
                        constraintSatisfied = _timeElapsedSeconds <= constraint.TimeConstraint;
                        break;
                    case MissionObjectiveConstraintType.GameRoundsConstraint:
                        constraintSatisfied = _gameRounds <= constraint.GameRoundsConstraint;
                        break;
                    case MissionObjectiveConstraintType.WithoutCatchingPrey:
                        constraintSatisfied = _preyCount == 0;
                        break;
                    case MissionObjectiveConstraintType.EnvironmentConstraint:
                        constraintSatisfied = _currentEnvironment == constraint.EnvironmentConstraint;
                        break;
                    default:
                        break;
                }
                if (!constraintSatisfied)
                {
                    break;
                }
            }
            // The count is added only while every limit holds, so pickups made after a limit fails
            // are lost, not held back.
            if (constraintSatisfied)
            {
                // constraints are satisfied

                _collectibleCount += count;
                // update progress
                int constraintValue = _mission.Objective.GetConstraintOfType(MissionObjectiveConstraintType.CollectibleCountConstraint).CollectibleCountConstraint;
                int mileStoneValue = _collectibleCount;
                // Both operands are cast to float so 7 of 10 gives 0.7 rather than integer
                // division to 0.
                MissionProgress = (float)mileStoneValue / (float)constraintValue;
            }
        }
    }

	public void UpdatePrey (LevelObjectType preyType, int count)
	{
		// Prey of a type the objective does not list, or prey on other objective types, does not
		// raise _preyCount.
		if (_mission.Objective.ObjectiveType == MissionObjectiveType.CatchPrey && _mission.Objective.MatchesCatchPreyConstraint (preyType)) {
			// check if the mission constraints are satisfied
			bool constraintSatisfied = true;
			foreach (MissionObjectiveConstraint constraint in _mission.Objective.ObjectiveConstraints) {
				// This check has no WithoutCatchingPrey case, so that entry, if present, falls to
				// default and passes.
				switch (constraint.ConstraintType) {
				case MissionObjectiveConstraintType.DistanceConstraint:
					constraintSatisfied = _distanceCovered <= constraint.DistanceConstraint;
					break;
				case MissionObjectiveConstraintType.TimeConstraint:
					constraintSatisfied = _timeElapsedSeconds <= constraint.TimeConstraint;
					break;
				case MissionObjectiveConstraintType.GameRoundsConstraint:
					constraintSatisfied = _gameRounds <= constraint.GameRoundsConstraint;
					break;
				case MissionObjectiveConstraintType.EnvironmentConstraint:
					constraintSatisfied = _currentEnvironment == constraint.EnvironmentConstraint;
					break;
				default:
					break;
				}
				if (!constraintSatisfied) {
					break;
				}
			}
			if (constraintSatisfied) {
                // constraints are satisfied

                _preyCount += count;

                // update progress
                int mileStoneValue = 0;
                int constraintValue = 0;
				// Unlike GetProgressString, this reads PreyCountConstraint without a null check,
				// so CatchPrey missions that record prey need that constraint.
				constraintValue = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.PreyCountConstraint).PreyCountConstraint;
				mileStoneValue = _preyCount;
				// 3 caught of a target of 10 gives 0.3; the tenth catch gives 1.0 and raises
				// MissionComplete.
				MissionProgress = (float)mileStoneValue / (float)constraintValue;
			}
		}
	}

	public void UpdateXPEarned (int xp)
	{
		// Only rounds and environment limit XP; distance and time entries fall to default and do
		// not block it.
		if (_mission.Objective.ObjectiveType == MissionObjectiveType.EarnXP) {
			// check if the mission constraints are satisfied
			bool constraintSatisfied = true;
			foreach (MissionObjectiveConstraint constraint in _mission.Objective.ObjectiveConstraints) {
				switch (constraint.ConstraintType) {
				case MissionObjectiveConstraintType.GameRoundsConstraint:
					constraintSatisfied = _gameRounds <= constraint.GameRoundsConstraint;
					break;
				case MissionObjectiveConstraintType.EnvironmentConstraint:
					constraintSatisfied = _currentEnvironment == constraint.EnvironmentConstraint;
					break;
				default:
					break;
				}
				if (!constraintSatisfied) {
					break;
				}
			}
			if (constraintSatisfied) {
                // constraints are satisfied
                
                _xpCount += xp;

                // update progress
                int mileStoneValue = 0;
                int constraintValue = 0;
				constraintValue = _mission.Objective.GetConstraintOfType (MissionObjectiveConstraintType.XPCountConstraint).XPCountConstraint;
				mileStoneValue = _xpCount;
				// For example, 250 XP against a target of 1000 gives 0.25.
				MissionProgress = (float)mileStoneValue / (float)constraintValue;
			}
		}
	}
}
