using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Game mission list.
/// </summary>
public class GameMissionList
{
    /// <summary>
    /// Prevents a default instance of the <see cref="GameMissionList"/> class from being created.
    /// </summary>
    private GameMissionList()
    {
    }

    /// <summary>
    /// Created on first use. It holds no state, and every call reloads the missions from the
    /// loader.
    /// </summary>
    private static GameMissionList _sharedInstance = null;

    /// <summary>
    /// Gets the shared instance.
    /// </summary>
    /// <returns>The shared instance.</returns>
    public static GameMissionList GetSharedInstance()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new GameMissionList();
        }

        return _sharedInstance;
    }

    /// <summary>
    /// Gets the game missions.
    /// </summary>
    /// <returns>The game missions.</returns>
    public List<GameMission> GetGameMissions()
    {
        return GameMissionLoader.LoadMissions();
    }

    /// <summary>
    /// Gets the game mission ids.
    /// </summary>
    /// <returns>The game mission ids.</returns>
    /// <param name="difficultyLevel">Difficulty level.</param>
    /// <param name="exclusionIdList"> Missions ids to be excluded while fetching </param>
    /// <param name="countOfIds">Counter of ids.</param>
    public List<int> GetGameMissionIds (DifficultyLevel difficultyLevel, List<int> exclusionIdList, int countOfIds)
    {
        List<int> missionIds = new List<int>();
        
        // Calculate mission difficulty level...
        int difficultyId = (int)difficultyLevel;
        int missionDifficultyLevel;
        // The eagle difficulty is mapped to the start of its band of five: 1-5 to 1, 6-10 to 6,
        // 11-15 to 11, 16 and above to 16. For example, 8 gives 6. Only missions whose
        // DifficultyLevel is one of these four values can be drawn.
        if (difficultyId >= 16)
        {
            missionDifficultyLevel = 16;
        }
        else if (difficultyId >= 11)
        {
            missionDifficultyLevel = 11;
        }
        else if (difficultyId >= 6)
        {
            missionDifficultyLevel = 6;
        }
        else
        {
            missionDifficultyLevel = 1;
        }
        
        List<GameMission> missions = GameMissionLoader.LoadMissions();

        // Get only those mission ids from list that match the difficulty level...
        var inclusionIdList = missions.Where(m => m.DifficultyLevel == missionDifficultyLevel).Select(m => m.MissionId);
        
        // Except also drops duplicate ids. A null list excludes nothing.
        if (exclusionIdList != null)
        {
            // Remove exclusion ids from inclusion id list to reduce unnecessary weight in eventual pick
            inclusionIdList = inclusionIdList.Except(exclusionIdList);
        }

        List<int> inclusionList = inclusionIdList.ToList();
        
        // Fewer matches than asked give a shorter list, and a count of zero or less gives an empty
        // one. Ids are taken in file order.
        if (countOfIds > inclusionList.Count)
        {
            countOfIds = inclusionList.Count;
        }
        
        for (int i = 0; i < countOfIds; i++)
        {
            missionIds.Add(inclusionList [i]);
        }
        
        return missionIds;
    }

    /// <summary>
    /// Gets the game mission.
    /// </summary>
    /// <returns>The game mission.</returns>
    /// <param name="missionId">Mission identifier.</param>
    public GameMission GetGameMission(int missionId)
    {
        GameMission mission = null;
        List<GameMission> missions = GameMissionLoader.LoadMissions();
        if (missions != null)
        {
            for (int index = 0; index < missions.Count; index++)
            {
                if (missions[index].MissionId == missionId)
                {
                    mission = missions[index];
                    break;
                }
            }
        }

        // This is null when no mission in the file has this id.
        return mission;
    }
}
