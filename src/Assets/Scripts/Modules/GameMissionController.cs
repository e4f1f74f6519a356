using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game mission controller.
/// </summary>
public class GameMissionController : MonoBehaviour
{
    // Eagle type
    private EagleType _currentEagleType;
	
    // Difficulty level
    private DifficultyLevel _currentEagleDifficultyLevel;
	
    // List containing the game missions status for the current eagle.
    private List<GameMissionStatus> _currentMissions;
    
    /// <summary>
    /// This is set in Awake. It stays null until a GameMissionController has woken, and is replaced
    /// by whichever instance wakes last.
    /// </summary>
    private static GameMissionController _sharedInstance;

    /// <summary>
    /// Raises the awake event.
    /// </summary>
    private void Awake()
    {
	_sharedInstance = this;
	// The controller is kept across scene loads, so the missions held in _currentMissions outlive
	// a scene change.
	DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Gets the shared instance.
    /// </summary>
    /// <returns>The shared instance.</returns>
    public static GameMissionController GetSharedInstance()
    {
        return _sharedInstance;
    }

    /// <summary>
    /// Init the specified eagleType and eagleDifficultyLevel.
    /// </summary>
    /// <param name="eagleType">Eagle type.</param>
    /// <param name="eagleDifficultyLevel">Eagle difficulty level.</param>
    public void Init(EagleType eagleType, DifficultyLevel eagleDifficultyLevel)
    {
	// Missions already stored for the profile take priority, and new ones are drawn only when it
	// has none. Three is the number of active missions, the same count the refill in
	// UpdateMissionsForEagleProfile restores.
	_currentEagleType = eagleType;
	_currentEagleDifficultyLevel = eagleDifficultyLevel;
	// Fetch the current missions for the active eagle profile...
	_currentMissions = PersistenceManager.GetMissionsForEagleProfile(_currentEagleType);
	// get the missions from the mission controller only if this 
	// profile does not have any mission
	if (_currentMissions.Count == 0) {
		// Get the mission ids of the game
		List<int> gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(_currentEagleDifficultyLevel, null, 3);
		// The new ids are stored with the profile before the live list gets their status objects,
		// so the saved set and the live set hold the same missions.
		if (gameMissionIds.Count > 0) {
			// Add mission status for these ids. i.e add them for the eagle profile...
			PersistenceManager.AddMissions(_currentEagleType, gameMissionIds);

			// Add status for these missions in the current mission list...
			for (int i = 0; i < gameMissionIds.Count; i++) {
				GameMissionStatus missionStatus = new GameMissionStatus();
				// GetGameMission returns null for an id missing from the mission file. The ids
				// here come from that same file.
				missionStatus.Mission = GameMissionList.GetSharedInstance().GetGameMission(gameMissionIds[i]);
				_currentMissions.Add(missionStatus);
			}
		}
	}
    }
	
    /// <summary>
    /// Updates the current difficulty level.
    /// </summary>
    /// <param name="eagleDifficultyLevel">Eagle difficulty level.</param>
    public void UpdateCurrentDifficultyLevel(DifficultyLevel eagleDifficultyLevel)
    {
	// This affects only later draws of new missions. Missions already held are not replaced.
	_currentEagleDifficultyLevel = eagleDifficultyLevel;
    }

    /// <summary>
    /// Updates the current environment.
    /// </summary>
    /// <param name="currentEnvironment">Current environment.</param>
    public void UpdateCurrentEnvironment(GameEnvironment currentEnvironment)
    {
	// Init must run first, as for every method that reads _currentMissions.
	foreach (GameMissionStatus missionStatus in _currentMissions) {
		missionStatus.CurrentEnvironment = currentEnvironment;
	}
    }
	/// <summary>
	/// Updates the missions for eagle profile.
	/// </summary>
	public void UpdateMissionsForEagleProfile()
	{
            // Go through current missions and update values in accumulated missions...
            if (_currentMissions.Count > 0)
            {
                // Retain missions without a GameRoundsConstraint, with one greater than 1, or that are complete...
                List<GameMissionStatus> existingMissions = new List<GameMissionStatus>();
                
                // This loop decides which statuses are written back to the profile. The live list
                // is trimmed afterwards, and only of completed missions.
                foreach (GameMissionStatus missionStatus in _currentMissions)
                {
                    MissionObjectiveConstraint gameRoundConstraint = missionStatus.Mission.Objective.GetConstraintOfType(MissionObjectiveConstraintType.GameRoundsConstraint);
                    // A mission is kept when it has no rounds constraint, its limit is above 1, or
                    // it is complete. A kept open mission whose rounds reached its limit is reset
                    // before saving, e.g. limit 3 with 3 rounds played.
                    if ((gameRoundConstraint != null && gameRoundConstraint.GameRoundsConstraint > 1) || gameRoundConstraint == null || missionStatus.IsComplete == true)
                    {
                        // Check if the mission is complete. Reset the mission, if GameRound constraint is complete...
                        if (missionStatus.IsComplete == false && gameRoundConstraint != null && missionStatus.GameRounds >= gameRoundConstraint.GameRoundsConstraint)
                        {
                            // Reset the mission...
                            missionStatus.Reset();
                        }
                        
                        existingMissions.Add(missionStatus);
                    }
                    else
                    {
                        // An open mission limited to one round is reset and left out of the save
                        // below.
                        missionStatus.Reset();
                    }
                }                                          

                // Update these missions to persistence manager...
                PersistenceManager.UpdateMissionsForEagleProfile(_currentEagleType, existingMissions);
                
                // Remove completed mission status from the current mission list and copy only the status of uncompleted missions...
                int completedMissionCount = 0;
                // The i-- after RemoveAt re-checks the slot the next item moved into. With [done,
                // done, open], both done items go and the open one ends at index 0.
                for (int i = 0; i < _currentMissions.Count; i++)
                {
                    if (_currentMissions[i].IsComplete == true)
                    {
                        _currentMissions.RemoveAt(i--);
                        completedMissionCount++;
                    }
                }

                // Replacements are drawn only when something finished, one per removed mission.
                // The completed history and the missions still held are excluded, so none repeats.
                if (completedMissionCount > 0)
                {
                    // Get all the ids present in the current list...
                    List<int> allMissionIds = PersistenceManager.GetCompletedMissionIds(_currentEagleType);
                    for (int i = 0; i < _currentMissions.Count; i++)
                    {
                        allMissionIds.Add(_currentMissions[i].Mission.MissionId);
                    }
                    
                    // Fetch n missions. It will be the count of completed missions...
                    List<int> gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(_currentEagleDifficultyLevel, allMissionIds, completedMissionCount);                    
                    // No unused mission is left at this difficulty. The completed history is
                    // cleared, and enough missions are drawn to bring the list back to three, e.g.
                    // one left needs two.
                    if (gameMissionIds.Count == 0 && _currentMissions.Count < 3)
                    {
                        PersistenceManager.ResetMissions(_currentEagleType);
                        int missionCountNeeded = 3 - _currentMissions.Count;
                        // The completed ids were just deleted: exclude only the current missions, even when none is left.
                        {
                            allMissionIds.Clear();
                            for (int i = 0; i < _currentMissions.Count; i++)
                            {
                                allMissionIds.Add(_currentMissions[i].Mission.MissionId);
                            }
                        }
                   
                        // This can still return fewer than needed when the difficulty band has too
                        // few missions.
                        gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(_currentEagleDifficultyLevel, allMissionIds, missionCountNeeded);                        
                    }
                    
                    // Get the mission ids of the game
                    if (gameMissionIds.Count > 0)                    
                    {
                        // Add mission status for these ids. i.e add them for the eagle profile...
                        PersistenceManager.AddMissions(_currentEagleType, gameMissionIds);

                        // Add status for these missions in the current mission list...
                        for (int i = 0; i < gameMissionIds.Count; i++)
                        {
                            GameMissionStatus missionStatus = new GameMissionStatus();
                            missionStatus.Mission = GameMissionList.GetSharedInstance().GetGameMission(gameMissionIds[i]);
                            _currentMissions.Add(missionStatus);
                        }
                    }
                }
            }
	}

    /// <summary>
    /// Gives up the mission.
    /// </summary>
    /// <param name="missionId">Mission identifier.</param>
    public void GiveUpMission(int missionId)
    {
        // Pass an event to the mission status...
        for (int index = 0; index < _currentMissions.Count; index++)
        {
            // Only the first mission with this id is marked. An unknown id marks nothing, but the
            // update below still runs.
            if (_currentMissions[index].Mission.MissionId == missionId)
            {
                _currentMissions[index].IsComplete = true;
                break;
            }
        }

        // Now update the limits for mission in persistence manager...
        UpdateMissionsForEagleProfile();
    }

    /// <summary>
    /// This works on the stored missions of any eagle, not on _currentMissions, so the active
    /// eagle's live list is not changed here.
    /// </summary>
    public void GiveUpMissionForProfile(EagleType eagleType, DifficultyLevel eagleDifficultyLevel, int missionId)
    {
        List<GameMissionStatus> missionList = PersistenceManager.GetMissionsForEagleProfile(eagleType);
        if (missionList.Count > 0)
        {
            for (int i = 0; i < missionList.Count; i++)
            {
                if (missionList[i].Mission.MissionId == missionId)
                {
                    missionList[i].IsComplete = true;
                    break;
                }
            }
            
            // Update these missions to persistence manager...
            PersistenceManager.UpdateMissionsForEagleProfile(eagleType, missionList);
            
            // Fetch completed missions...
            List<int> completedMissionIds = PersistenceManager.GetCompletedMissionIds(eagleType);
            // The exclusion list is the completed history plus every mission still open, so the
            // one new mission differs from both.
            for (int i = 0; i < missionList.Count; i++)
            {
                if (missionList[i].IsComplete == false)
                {
                    completedMissionIds.Add(missionList[i].Mission.MissionId);
                }
            }
            
            // Fetch one new mission...
            List<int> gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(eagleDifficultyLevel, completedMissionIds, 1);                    
            // Every mission at this difficulty is used up. The history is cleared, and only the
            // missions in the profile list are excluded, the given-up one included.
            if (gameMissionIds.Count == 0)
            {
                PersistenceManager.ResetMissions(eagleType);
                completedMissionIds.Clear();
                for (int i = 0; i < missionList.Count; i++)
                {
                    completedMissionIds.Add(missionList[i].Mission.MissionId);
                }
                    
                gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(eagleDifficultyLevel, completedMissionIds, 1);                 
            }
            
            // Get the mission ids of the game
            if (gameMissionIds.Count > 0)                    
            {
                // Add mission status for these ids. i.e add them for the eagle profile...
                PersistenceManager.AddMissions(eagleType, gameMissionIds);
            }
        }
    }
    /// <summary>
    /// Updates the collectible.
    /// </summary>
    /// <param name="collectibleType">Collectible type.</param>
    /// <param name="collectibleCount">Collectible count.</param>
    public void UpdateCollectible(CollectibleType collectibleType, int collectibleCount)
    {
        // Each event goes to every live mission; GameMissionStatus decides whether it counts
        // towards a mission.
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateCollectible(collectibleType, collectibleCount);
        }
    }

    /// <summary>
    /// Updates the prey.
    /// </summary>
    /// <param name="preyType">Prey type.</param>
    /// <param name="preyCount">Prey count.</param>
    public void UpdatePrey(LevelObjectType preyType, int preyCount)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdatePrey(preyType, preyCount);
        }
    }

    /// <summary>
    /// Updates the coins spent.
    /// </summary>
    /// <param name="coinsSpent">Coins spent.</param>
    public void UpdateCoinsSpent(int coinsSpent)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateCoinsSpent(coinsSpent);
        }
    }

    /// <summary>
    /// Updates the XP earned.
    /// </summary>
    /// <param name="xpEarned">Xp earned.</param>
    public void UpdateXPEarned(int xpEarned)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateXPEarned(xpEarned);
        }
    }

    /// <summary>
    /// Updates the distance.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void UpdateDistance(float distance)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateDistance(distance);
        }
    }

    /// <summary>
    /// Updates the rounds.
    /// </summary>
    /// <param name="rounds">Rounds.</param>
    public void UpdateRounds(int rounds)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateRounds(rounds);
        }
    }

    /// <summary>
    /// Updates the time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void UpdateTime(float time)
    {
        foreach (GameMissionStatus missionStatus in _currentMissions)
        {
            missionStatus.UpdateTime(time);
        }
    }

    /// <summary>
    /// Gets the current missions.
    /// </summary>
    /// <returns>The current missions.</returns>
    public List<GameMissionStatus> GetCurrentMissions()
    {
        // This returns the live list itself, so a caller's changes change the controller's
        // missions.
        return _currentMissions;
    }

    /// <summary>
    /// This does the same first-time draw as Init, but for any eagle and without touching the
    /// controller's fields.
    /// </summary>
    public List<GameMissionStatus> GetMissions(EagleType eagleType, DifficultyLevel eagleDifficultyLevel)
    {
        List<GameMissionStatus> missionList = PersistenceManager.GetMissionsForEagleProfile(eagleType);
        if (missionList.Count == 0)
        {
            // Get the mission ids of the game
            List<int> gameMissionIds = GameMissionList.GetSharedInstance().GetGameMissionIds(eagleDifficultyLevel, null, 3);
            if (gameMissionIds.Count > 0)
            {
                // Add mission status for these ids. i.e add them for the eagle profile...
                PersistenceManager.AddMissions(eagleType, gameMissionIds);

                // Add status for these missions in the current mission list...
                for (int i = 0; i < gameMissionIds.Count; i++)
                {
                    GameMissionStatus missionStatus = new GameMissionStatus();
                    missionStatus.Mission = GameMissionList.GetSharedInstance().GetGameMission(gameMissionIds[i]);
                    missionList.Add(missionStatus);
                }
            }
        }

        return missionList;
    }
}
