/*
 * Holds the outcome of one multiplayer match as a plain mutable record: both players' names, eagle
 * types and difficulty levels, when the match was played, the XP and coin rewards, the environment
 * and the challenge mode. Each property only reads or writes its private backing field with no
 * checks, so nulls, negative rewards and default enum values are kept exactly as set.
 */
using System;

// The result of a finished multiplayer match (saved by MultiplayerGameOverController, listed by HistoryController)
public class MultiPlayerGameResult
{
    private string _player1Name;
    private EagleType _player1EagleType;
    private DifficultyLevel _player1DifficultyLevel;
    private string _player2Name;
    private EagleType _player2EagleType;
    private DifficultyLevel _player2DifficultyLevel;
    /// <summary>
    /// Stays at the default DateTime until MatchDate is set; nothing in the class fills in the time
    /// on its own.
    /// </summary>
    private DateTime _matchDate;
    /// <summary>
    /// One reward value for the whole match, not one per player; the class does not record which
    /// player it went to.
    /// </summary>
    private int _xpRewards;
    private int _coinRewards;
    private GameEnvironment _environment;
    private MultiplayerMode _challengeType;

    public string Player1Name
    {
        get { return _player1Name; }
        set { _player1Name = value; }
    }

    public EagleType Player1EagleType
    {
        get { return _player1EagleType; }
        set { _player1EagleType = value; }
    }

    public DifficultyLevel Player1DifficultyLevel
    {
        get { return _player1DifficultyLevel; }
        set { _player1DifficultyLevel = value; }
    }

    public string Player2Name
    {
        get { return _player2Name; }
        set { _player2Name = value; }
    }

    public EagleType Player2EagleType
    {
        get { return _player2EagleType; }
        set { _player2EagleType = value; }
    }

    public DifficultyLevel Player2DifficultyLevel
    {
        get { return _player2DifficultyLevel; }
        set { _player2DifficultyLevel = value; }
    }

    public DateTime MatchDate
    {
        get { return _matchDate; }
        set { _matchDate = value; }
    }

    public int XPRewards
    {
        get { return _xpRewards; }
        set { _xpRewards = value; }
    }

    public int CoinRewards
    {
        get { return _coinRewards; }
        set { _coinRewards = value; }
    }

    public GameEnvironment Environment
    {
        get { return _environment; }
        set { _environment = value; }
    }

    public MultiplayerMode ChallengeType
    {
        get { return _challengeType; }
        set { _challengeType = value; }
    }
}
