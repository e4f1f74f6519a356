using UnityEngine;

/// <summary>
/// Game mission.
/// </summary>
public class GameMission
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GameMission"/> class.
    /// </summary>
    public GameMission()
    {
        // The defaults give a usable empty mission. The loader overwrites every field, and a
        // DifficultyLevel of 1 matches the lowest band that GameMissionList draws from.
        MissionId = 0;
        DifficultyLevel = 1;
        CoinRewards = 0;
        XPRewards = 0;
        GiveUpCoins = 0;
        Description = string.Empty;
        // Objective starts non-null, so a fresh mission can be read through Objective without a
        // null check.
        Objective = new MissionObjective();
    }

    /// <summary>
    /// Gets or sets the mission identifier.
    /// </summary>
    /// <value>The mission identifier.</value>
    public int MissionId
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the difficulty level.
    /// </summary>
    /// <value>The difficulty level.</value>
    public int DifficultyLevel
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the coin rewards.
    /// </summary>
    /// <value>The coin rewards.</value>
    public int CoinRewards
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the XP rewards.
    /// </summary>
    /// <value>The XP rewards.</value>
    public int XPRewards
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the give up coins.
    /// </summary>
    /// <value>The give up coins.</value>
    public int GiveUpCoins
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the objective.
    /// </summary>
    /// <value>The objective.</value>
    public MissionObjective Objective
    {
        get;
        set;
    }
}
