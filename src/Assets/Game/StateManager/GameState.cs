// Stores all data related to the state of the game
public class GameState
{
    /// <summary>
    /// IsTutorialCompleted and TutorialState are independent; setting one does not change the
    /// other.
    /// </summary>
    private bool _isTutorialCompleted;
    private GameTutorialState _tutorialState;
    private bool _isMainMenuSwipeShowed;

    private GamePlayMode _gamePlayMode;

    // Multiplayer Game Info
    private MultiplayerMode _multiplayerMode;
    /// <summary>
    /// These three scores start at 0 and are stored separately; no code here keeps them in step.
    /// </summary>
    private long _multiplayerScore;
    private long _leaderBoardScore;
	private long _lastSyncedScore;

    // Current Game Info
    private GameEnvironment _environment;
    /// <summary>
    /// Not assigned in the constructor, so CurrentEagleProfile is null until set.
    /// </summary>
    private EagleProfile _currentEagleProfile;

    // Data used during the game
    private GameData _currentGameData;

    // constructor
    public GameState()
    {
        _isTutorialCompleted = false;
        _tutorialState = GameTutorialState.NavigateTutorial;
        _isMainMenuSwipeShowed = false;
		// _multiplayerMode is left at its enum's zero value because the constructor does not
		// assign it.
		_lastSyncedScore = 0;
        _leaderBoardScore = 0;

        // global:: names the enum type explicitly, since the GamePlayMode property has the same
        // name.
        _gamePlayMode = global::GamePlayMode.SinglePlayer;
        _multiplayerScore = 0;

        _environment = GameEnvironment.DownTown;
        // Each GameState starts with its own GameData; the CurrentGameData setter can replace it
        // with any value, including null.
        _currentGameData = new GameData();
    }

    public bool IsTutorialCompleted
    {
        get { return _isTutorialCompleted; }
        set { _isTutorialCompleted = value; }
    }

    public GameTutorialState TutorialState
    {
        get { return _tutorialState; }
        set { _tutorialState = value; }
    }

    public bool IsMainMenuSwipeShowed
    {
        get { return _isMainMenuSwipeShowed; }
        set { _isMainMenuSwipeShowed = value; }
    }

    public GamePlayMode GamePlayMode
    {
        get { return _gamePlayMode; }
        set { _gamePlayMode = value; }
    }

    public MultiplayerMode MultiplayerMode
    {
        get { return _multiplayerMode; }
        set { _multiplayerMode = value; }
    }

    public long MultiplayerScore
    {
        get { return _multiplayerScore; }
        set { _multiplayerScore = value; }
    }

    public long LeaderBoardScore
    {
        get { return _leaderBoardScore; }
        set { _leaderBoardScore = value; }
    }

	public long LastSyncedScore
	{
		get { return _lastSyncedScore; }
		set { _lastSyncedScore = value; }
	}

    public GameEnvironment Environment
    {
        get { return _environment; }
        set { _environment = value; }
    }

    public EagleProfile CurrentEagleProfile
    {
        get { return _currentEagleProfile; }
        set { _currentEagleProfile = value; }
    }

    public GameData CurrentGameData
    {
        get { return _currentGameData; }
        set { _currentGameData = value; }
    }
}
