/*
 * Runs the game scene from loading to exit. Start looks up the shared singletons, shows a loading
 * screen and subscribes to every child controller. It then configures the environment, starts the
 * game and pauses it at once. Real play begins only after a count-down, or after tilt calibration
 * and then a count-down, depending on the control mode. In multiplayer each side sends a ready
 * message, and play starts once every online player is ready. At game over the two sides exchange
 * score messages, and the result screen appears when both have finished. Leaving the scene goes
 * through a coroutine that shows the loading screen again, quits the game and raises
 * SceneDismissed.
 */
using UnityEngine;
using System.Collections;

public class GameSceneController : MonoBehaviour
{
    /// <summary>
    /// Cached from the shared instance in Start; used to show the loading screen and in OnDestroy
    /// to unload its assets.
    /// </summary>
    private ScreenAssetManager _assetManager = null;
    private AudioController _audioController = null;
    private OnlineGameManager _onlineGameManager = null;
    /// <summary>
    /// Owned by AppController and shared with other scenes, so changes made here, such as the coin
    /// deduction in StartMultiplayerGame, change that shared object.
    /// </summary>
    private GameState _gameState = null;
    private GameSettingsData _gameSettings = null;
    /// <summary>
    /// Tells HUDController_TiltCalibrateDissmissed what to do next. True means calibration was
    /// opened to resume from the pause menu, so play resumes directly. False means a start or
    /// restart, so a count-down runs first.
    /// </summary>
    private bool _isCalibratingTiltOnResumeGame = false;
    /// <summary>
    /// Set in Start only after our own ready message is sent, so a ReadyToPlay message that arrives
    /// earlier cannot start the game before this side is set up.
    /// </summary>
    private bool _isReadyToStart = false;
    /// <summary>
    /// Local and opponent game-over flags. Whichever of GameController_GameOver and the PlayerScore
    /// handler runs second shows the result screen. RestartMultiplayerGame clears both.
    /// </summary>
    private bool _isPlayer1GameOver = false;
    private bool _isPlayer2GameOver = false;
    /// <summary>
    /// Opponent's score, kept until the local game also ends so it can be passed to the result
    /// screen.
    /// </summary>
    private PlayerScoreMessage _player2ScoreMessage;
    /// <summary>
    /// True only while the game is unpaused; HostedMatchFound reads it to decide whether it must
    /// pause.
    /// </summary>
    private bool _gameIsRunning = false;
    /// <summary>
    /// Records whether the join-game dialog did the pausing, so closing the dialog resumes only a
    /// game it paused itself.
    /// </summary>
    private bool _gamePausedByJoinGameDialog = false;


	public GameController GameController = null;
	public HUDController HUDController = null;
	public PauseMenuController PauseMenuController = null;
	public DebugController DebugController = null;
	public SettingsController SettingsController = null;
	public MissionStatusController MissionStatusController = null;
	public SinglePlayerGameOverController SinglePlayerGameOverController = null;
	public MultiplayerGameOverController MultiplayerGameOverController = null;
    public MessageDialogController MessageDialogController = null;
    public JoinGameController JoinGameController = null;

	public Material DefaultSkybox = null;
	public Material BeachSkybox = null;

	public GameObject GameLoadingScreenGameObject = null;
	public GameObject TipsScreen = null;
	public UILabel TipMessageLabel = null;
	
	public AudioClip BackgroundMusicDownTown = null;
	public AudioClip BackgroundMusicPark = null;
	public AudioClip BackgroundMusicBeach = null;
	public AudioClip BackgroundMusicTrainStation = null;
	public AudioClip SoundForGameStart = null;
    public AudioClip SoundForGameOver = null;

    /// <summary>
    /// Raised by OnSceneDismissed with the source scene, the target scene and the screen to load; a
    /// subscriber handles the scene change.
    /// </summary>
    public event System.EventHandler<SceneNavigationEventArgs> SceneDismissed;


	// Use this for initialization
	void Awake()
	{
	}

    /// <summary>
    /// A coroutine, so Unity spreads it over frames. Handlers are wired before the game starts, so
    /// no event is missed. The game is started and then paused, so nothing moves until the
    /// mode-specific start sequence resumes it.
    /// </summary>
    IEnumerator Start()
    {
        _assetManager = ScreenAssetManager.GetSharedInstance();
        _audioController = AudioController.GetSharedInstance();
        _onlineGameManager = OnlineGameManager.GetSharedInstance();

        _gameState = AppController.GetSharedInstance().GameState;
        _gameSettings = AppController.GetSharedInstance().GameSettings;

        // Show Loading Screen
        yield return StartCoroutine(ShowGameLoadingScreen());

        // Register to game controller events
        GameController.GameOver += GameController_GameOver;

        // Register to HUD controller events
        HUDController.PauseSelected += HUDController_PauseSelected;
        HUDController.TiltCalibrateDissmissed += HUDController_TiltCalibrateDissmissed;
        HUDController.CountDownCompleted += HUDController_CountDownCompleted;

        // Register to pause menu controller events
        PauseMenuController.CloseSelected += new System.EventHandler<System.EventArgs>(PauseMenuController_CloseSelected);
        PauseMenuController.QuitSelected += new System.EventHandler<System.EventArgs>(PauseMenuController_QuitSelected);
        PauseMenuController.MissionsSelected += new System.EventHandler<System.EventArgs>(PauseMenuController_MissionsSelected);
        PauseMenuController.SettingsSelected += new System.EventHandler<System.EventArgs>(PauseMenuController_SettingsSelected);

        // Register to game over controller events
        SinglePlayerGameOverController.MainMenuSelected += new System.EventHandler<System.EventArgs>(SinglePlayerGameOverController_MainMenuSelected);
        SinglePlayerGameOverController.PlaySelected += new System.EventHandler<System.EventArgs>(SinglePlayerGameOverController_PlaySelected);
        SinglePlayerGameOverController.EagleShopSelected += new System.EventHandler<System.EventArgs>(SinglePlayerGameOverController_EagleShopSelected);

        MultiplayerGameOverController.MainMenuSelected += new System.EventHandler<System.EventArgs>(MultiplayerGameOverController_MainMenuSelected);
        MultiplayerGameOverController.PlayAgainSelected += new System.EventHandler<System.EventArgs>(MultiplayerGameOverController_PlayAgainSelected);

        // Register to mission status controller events
        MissionStatusController.ScreenDismissed += new System.EventHandler<ScreenDismissedEventArgs>(MissionStatusController_ScreenDismissed);
        MissionStatusController.EagleProfileUpdated += new System.EventHandler<EagleProfileUpdatedEventArgs>(MissionStatusController_EagleProfileUpdated);

        // Register to Settings Controller Events
        SettingsController.ScreenDismissed += new System.EventHandler<ScreenDismissedEventArgs>(SettingsController_ScreenDismissed);

        // Register to DebugController events
        DebugController.GameConfigurationsChanged += new System.EventHandler<System.EventArgs>(DebugController_GameConfigurationsChanged);

        // Register to MessageDilaogController events
        MessageDialogController.DialogDismissed += new System.EventHandler<MessageDialogEventArgs>(MessageDialogController_DialogDismissed);

        // Register to JoinGameController events
        JoinGameController.HostedMatchFound += new System.EventHandler<System.EventArgs>(JoinGameController_HostedMatchFound);
        JoinGameController.LoadGameSelected += new System.EventHandler<System.EventArgs>(JoinGameController_LoadGameSelected);
        JoinGameController.ScreenDismissed += new System.EventHandler<ScreenDismissedEventArgs>(JoinGameController_ScreenDismissed);

        // Update the skybox
        yield return new WaitForSeconds(0.1f);
        // The skybox and music follow _gameState.Environment, which must already be set when the
        // scene loads.
        UpdateSkybox();

        // Play the background music
        PlayBackgroundMusic();

        // Update the game configurations
        GameController.UpdateGameConfigurations();

        // Configure the game environment
        yield return StartCoroutine(GameController.ConfigureGameEnvironment());

        // Configure the game difficulty level
        GameController.ConfigureGameDifficultyLevel();

        // Start the game
        GameController.StartGame();

        // Pause the game
        GameController.PauseGame();

        // Single player goes straight to the mission screen. Multiplayer must first sync readiness
        // with the other players.
        if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            // Register to online game manager events
            _onlineGameManager.DataReceived += new System.EventHandler<DataReceivedEventArgs>(OnlineGameManager_DataReceived);
            _onlineGameManager.PlayerDisconnected += new System.EventHandler<PlayerDisconnectedEventArgs>(OnlineGameManager_PlayerDisconnected);
            _onlineGameManager.NetworkDisconnected += new System.EventHandler<System.EventArgs>(OnlineGameManager_NetworkDisconnected);
            _onlineGameManager.SceneDismissed += new System.EventHandler<System.EventArgs>(OnlineGameManager_SceneDismissed);

            // Send ready to play message
            _onlineGameManager.IsInSceneTransition = false;
            ReadyToPlayMessage readyToPlayMessage = new ReadyToPlayMessage();
            readyToPlayMessage.PlayerId = _onlineGameManager.LocalPlayer.PlayerId;
            OnlineSerializationHelper serializationHelper = new OnlineSerializationHelper();
            string messageData = serializationHelper.Serialize(MessageTypes.ReadyToPlay, readyToPlayMessage);
            _onlineGameManager.SendData(messageData);
            // Example: if ReadyToPlayPlayerCount already equals OnlinePlayers.Count (say 2 of 2),
            // play starts here. If it is 1 of 2, the ReadyToPlay branch of
            // OnlineGameManager_DataReceived starts play when the last message arrives.
            _isReadyToStart = true;

            if(_onlineGameManager.ReadyToPlayPlayerCount == _onlineGameManager.OnlinePlayers.Count)
            {
                // Start the game
                StartMultiplayerGame();
            }
        }
        else
        {
            // Hide Loading Screen
            HideGameLoadingScreen();

            // GameStart context: dismissing this screen, handled in
            // MissionStatusController_ScreenDismissed, begins calibration or the count-down.
            MissionStatusController.Show(MissionStatusController.MissionStatusContext.GameStart);

            // Start search for online game, as the menu does
            if (AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay)
            {
                // The background search runs only for users authenticated for online play; a found
                // match raises HostedMatchFound.
                JoinGameController.StartSearchForOnlineGame();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Frees the splash assets and font loaded by ShowGameLoadingScreen, covering the case where
    /// the scene is torn down while the loading screen is up.
    /// </summary>
    void OnDestroy()
    {
        _assetManager.UnLoadAssetsForScreen(UIScreen.Splash, false);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
    }

    #region GameController Events

    /// <summary>
    /// Runs in both modes. Energy drops by one per game over, music stops and the HUD hides.
    /// Multiplayer then marks the local side done, sends our score, and shows either the result
    /// screen (opponent already done) or a waiting screen.
    /// </summary>
    void GameController_GameOver(object sender, System.EventArgs args)
    {
        // Decrement the energy level on game over
        EagleEnergyTracker.GetSharedInstance().DecrementEnergyLevel();

        // Stop the background music
        _audioController.StopMusic();

        // Play the game over sound
        _audioController.PlaySFX(SoundForGameOver, false);

        // Hide the HUD
        HUDController.Hide();
        
        if(_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            // Handle multiplayer game over
            _isPlayer1GameOver = true;
            SendMultiplayerScoreData();
            if(_isPlayer2GameOver)
            {
                MultiplayerGameOverController.ShowResultScreen(_player2ScoreMessage);
            }
            else
            {
                MultiplayerGameOverController.ShowWaitingScreen();
            }
        }
        else
        {
            // Show the single player game over screen
            SinglePlayerGameOverController.Show();
        }
    }

    #endregion GameController Events


    #region HUDController Events
    /// <summary>
    /// SFX go off and the game pauses before the pause menu appears. Clearing _gameIsRunning stops
    /// a later hosted-match event from pausing again.
    /// </summary>
    void HUDController_PauseSelected(object sender, System.EventArgs args)
    {
        // Turn off SFX
        _audioController.TurnOffSFX();

        // Pause the game
        GameController.PauseGame();
        _gameIsRunning = false;

        // Hide the HUD
        HUDController.Hide();
		
		// Show the pause menu
		PauseMenuController.Show();
    }

    void HUDController_TiltCalibrateDissmissed(object sender, System.EventArgs args)
    {
        // True only when PauseMenuController_CloseSelected opened calibration; the start, restart
        // and multiplayer paths set it false.
        if (_isCalibratingTiltOnResumeGame)
        {
            HUDController.Show(true);
            GameController.ResumeGame();
            _gameIsRunning = true;
        }
        else
        {
            // Start path: calibration is done, so the count-down with the start sound runs, and
            // CountDownCompleted then resumes play.
            HUDController.StartCountDown(SoundForGameStart);
        }
    }

    /// <summary>
    /// Shared end of every start and restart sequence; the only place a count-down turns into
    /// running play.
    /// </summary>
    void HUDController_CountDownCompleted(object sender, System.EventArgs args)
    {
        HUDController.Show(true);
        GameController.ResumeGame();
        _gameIsRunning = true;
    }
    #endregion HUDController Events


    #region PauseMenuController Events

    void PauseMenuController_CloseSelected(object sender, System.EventArgs args)
    {
        PauseMenuController.Hide();

        // In tilt mode the device is recalibrated before resuming, and the flag makes the
        // calibration handler skip the count-down.
        if (_gameSettings.ControlMode == GameControlMode.Tilt)
        {
            _isCalibratingTiltOnResumeGame = true;
            HUDController.ShowCalibrateScreen();
        }
        else
        {
            HUDController.Show(true);
            GameController.ResumeGame();
            _gameIsRunning = true;
        }
    }

    void PauseMenuController_QuitSelected(object sender, System.EventArgs args)
    {
        QuitGameSelected();
    }

    void PauseMenuController_MissionsSelected(object sender, System.EventArgs args)
    {
        // GamePause context makes the dismissal handler return to the pause menu instead of
        // starting play.
        MissionStatusController.Show(MissionStatusController.MissionStatusContext.GamePause);
        PauseMenuController.Hide();
    }

    void PauseMenuController_SettingsSelected(object sender, System.EventArgs args)
    {
        // The settings screen is shown only when one is assigned; the pause menu hides either way.
        if(SettingsController != null)
        {
            SettingsController.Show();
        }
        PauseMenuController.Hide();
    }

    #endregion PauseMenuController Events


    #region DebugController Events

    /// <summary>
    /// Shows the pause menu again and reloads configurations, so debug changes apply when the game
    /// resumes.
    /// </summary>
    void DebugController_GameConfigurationsChanged(object sender, System.EventArgs args)
    {
        PauseMenuController.Show();
        GameController.UpdateGameConfigurations();
    }

    #endregion DebugController Events


    #region SettingsController Events

    void SettingsController_ScreenDismissed(object sender, System.EventArgs args)
    {
        // Settings are saved first, then the configurations are reloaded, so changes such as
        // control mode affect the next resume.
        PersistenceManager.SaveGameSettings(_gameSettings);
        PauseMenuController.Show();
        SettingsController.Hide();
        GameController.UpdateGameConfigurations();
    }

    #endregion SettingsController Events


    #region MissionStatusController Events

    void MissionStatusController_ScreenDismissed(object sender, ScreenDismissedEventArgs args)
    {
        MissionStatusController.Hide();
        // Matched on the enum's string form: GameStart begins play, and any other context goes
        // back to the pause menu.
        if (args.Context.ToString() == MissionStatusController.MissionStatusContext.GameStart.ToString())
        {
            if (_gameSettings.ControlMode == GameControlMode.Tilt)
            {
                _isCalibratingTiltOnResumeGame = false;
                HUDController.ShowCalibrateScreen();
            }
            else
            {
                HUDController.StartCountDown(SoundForGameStart);
            }
        }
        else
        {
            PauseMenuController.Show();
        }
    }

    /// <summary>
    /// Saves the updated profile as soon as the mission screen reports a change, not at scene exit.
    /// </summary>
    void MissionStatusController_EagleProfileUpdated(object sender, EagleProfileUpdatedEventArgs args)
    {
        // Save the Eagle profile
        PersistenceManager.SaveEagleProfile(args.EagleProfile);
    }

    #endregion Mission Status Controller Events


    #region SinglePlayerGameOverController Events

    void SinglePlayerGameOverController_MainMenuSelected(object sender, System.EventArgs args)
    {
        QuitGameSelected();
    }

    void SinglePlayerGameOverController_PlaySelected(object sender, System.EventArgs args)
    {
        // Repeats Start's sequence minus environment setup and the loading screen. Music,
        // difficulty, start, then pause; calibration or the count-down does the resume.
        PlayBackgroundMusic();
        GameController.ConfigureGameDifficultyLevel();
        GameController.StartGame();
        GameController.PauseGame();
        _gameIsRunning = false;
        // Hide the single player game over screen
        SinglePlayerGameOverController.Hide();

        if (_gameSettings.ControlMode == GameControlMode.Tilt)
        {
            _isCalibratingTiltOnResumeGame = false;
            HUDController.ShowCalibrateScreen();
        }
        else
        {
            HUDController.StartCountDown(SoundForGameStart);
        }
    }

    void SinglePlayerGameOverController_EagleShopSelected(object sender, System.EventArgs args)
    {
        EagleShopSelected();
    }

    #endregion SinglePlayerGameOverController Events


    #region MultiplayerGameOverController Events

    void MultiplayerGameOverController_MainMenuSelected(object sender, System.EventArgs args)
    {
        // QuitGame is sent before disconnecting, so the opponent's QuitGame branch in
        // OnlineGameManager_DataReceived disconnects and leaves as well.
        _onlineGameManager.SendGameCommand(CommandCodes.QuitGame);
        _onlineGameManager.Disconnect();

        QuitGameSelected();
    }

    void MultiplayerGameOverController_PlayAgainSelected(object sender, System.EventArgs args)
    {
        // The opponent's PlayAgain branch restarts its own game and shows an info message, so both
        // sides restart together.
        _onlineGameManager.SendGameCommand(CommandCodes.PlayAgain);
        StartCoroutine(RestartMultiplayerGame());
        MultiplayerGameOverController.Hide();
    }

    #endregion MultiplayerGameOverController Events


    #region Private Methods

    /// <summary>
    /// Shows the loading screen, then quits the game, then waits 0.1 seconds. IsInSceneTransition
    /// is set and the event raised only if there is a subscriber; with none, the scene stays behind
    /// the loading screen.
    /// </summary>
    private IEnumerator OnSceneDismissed(SceneNavigationEventArgs args)
    {
        yield return StartCoroutine(ShowGameLoadingScreen());
        GameController.QuitGame();

		yield return new WaitForSeconds(0.1f);

		if (SceneDismissed != null)
		{
            _onlineGameManager.IsInSceneTransition = true;
			SceneDismissed(this, args);
		}
    }

	/// <summary>
	/// In multiplayer it removes the online handlers, so the shared manager stops calling into this
	/// controller once the scene is gone. It then navigates to the main menu.
	/// </summary>
	private void QuitGameSelected()
	{
        if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            _onlineGameManager.IsInSceneTransition = true;

            // UnRegister to online game manager events
            _onlineGameManager.DataReceived -= OnlineGameManager_DataReceived;
            _onlineGameManager.PlayerDisconnected -= OnlineGameManager_PlayerDisconnected;
            _onlineGameManager.NetworkDisconnected -= OnlineGameManager_NetworkDisconnected;
            _onlineGameManager.SceneDismissed -= OnlineGameManager_SceneDismissed;
        }

		// Show Menu Scene and Main Menu screen
		SceneNavigationEventArgs navigationArgs = new SceneNavigationEventArgs();
		navigationArgs.FromScene = Scene.GameScene;
		navigationArgs.ToScene = Scene.MenuScene;
		navigationArgs.ScreenToLoad = ScreenItem.MainMenu;
		StartCoroutine(OnSceneDismissed(navigationArgs));
	}

    /// <summary>
    /// Same navigation as QuitGameSelected, but it targets the eagle shop screen and does not touch
    /// the online manager.
    /// </summary>
    private void EagleShopSelected()
    {
        // Show Menu Scene and Eagle Shop Category screen
        SceneNavigationEventArgs navigationArgs = new SceneNavigationEventArgs();
        navigationArgs.FromScene = Scene.GameScene;
        navigationArgs.ToScene = Scene.MenuScene;
        navigationArgs.ScreenToLoad = ScreenItem.EagleShopCategory;
        StartCoroutine(OnSceneDismissed(navigationArgs));
    }

    /// <summary>
    /// Assets load before the tip label and the object are activated, so the screen is complete the
    /// first frame it shows. ShowGameLoadingScreen undoes this, and so does OnDestroy.
    /// </summary>
    private IEnumerator ShowGameLoadingScreen()
    {
        // Load assets for loading screen
        yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.Splash, 1, false));

        _assetManager.LoadFont(ScreenFont.HelveticaRedFont24);

        TipMessageLabel.text = GameTipsHelper.GetLastTipMessage();
        GameLoadingScreenGameObject.SetActive(true);
    }

    /// <summary>
    /// Exact reverse of ShowGameLoadingScreen: the object is deactivated, then the splash assets
    /// and font are released.
    /// </summary>
    private void HideGameLoadingScreen()
    {
        GameLoadingScreenGameObject.SetActive(false);
        _assetManager.UnLoadAssetsForScreen(UIScreen.Splash, false);

        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
    }

	/// <summary>
	/// Only Beach has its own skybox; DownTown, Park and TrainStation share the default. Any other
	/// value leaves the current skybox.
	/// </summary>
	private void UpdateSkybox()
	{
		// Set the skybox material
		switch (_gameState.Environment) 
		{
		case GameEnvironment.DownTown:
			RenderSettings.skybox = DefaultSkybox;
			break;
		case GameEnvironment.Park:
			RenderSettings.skybox = DefaultSkybox;
			break;
		case GameEnvironment.Beach:
			RenderSettings.skybox = BeachSkybox;
			break;
		case GameEnvironment.TrainStation:
			RenderSettings.skybox = DefaultSkybox;
			break;
		}
	}
	
	/// <summary>
	/// Each environment has its own looping track; any other value leaves whatever music is
	/// playing.
	/// </summary>
	private void PlayBackgroundMusic()
	{
		// Play the background music
		switch (_gameState.Environment) 
		{
		case GameEnvironment.DownTown:
			_audioController.PlayMusic(BackgroundMusicDownTown, true);
			break;
		case GameEnvironment.Park:
			_audioController.PlayMusic(BackgroundMusicPark, true);
			break;
		case GameEnvironment.Beach:
			_audioController.PlayMusic(BackgroundMusicBeach, true);
			break;
		case GameEnvironment.TrainStation:
			_audioController.PlayMusic(BackgroundMusicTrainStation, true);
			break;
		}
	}

    /// <summary>
    /// Handles messages from other players. Commands are switched on code, and EndTurn and
    /// RestartGame have empty branches. ReadyToPlay completes the start handshake, and PlayerScore
    /// completes the game-over pairing.
    /// </summary>
    private void OnlineGameManager_DataReceived(object sender, DataReceivedEventArgs args)
    {
        if (args.MessageType == MessageTypes.Command)
        {
            CommandMessage command = (CommandMessage)args.Message;

            if (command.CommandCode == CommandCodes.EndTurn)
            {
            }
            else if (command.CommandCode == CommandCodes.PauseGame)
            {
                GameController.PauseGame();
            }
            else if (command.CommandCode == CommandCodes.ResumeGame)
            {
                GameController.ResumeGame();
            }
            else if (command.CommandCode == CommandCodes.RestartGame)
            {
            }
            else if (command.CommandCode == CommandCodes.PlayAgain)
            {
                // Restart game
                StartCoroutine(RestartMultiplayerGame());
                MultiplayerGameOverController.Hide();
                MessageDialogController.ShowInfoMessage("Your opponent has selected PlayAgain option.",
                    MessageDialogType.Ok,
                    MessageDialogContext.Info);
            }
            else if (command.CommandCode == CommandCodes.QuitGame)
            {
                _onlineGameManager.Disconnect();
                QuitGameSelected();
            }
        }
        else if (args.MessageType == MessageTypes.ReadyToPlay)
        {
            // Both conditions are needed: every player counted as ready, and our own ready message
            // already sent from Start.
            if (_onlineGameManager.ReadyToPlayPlayerCount == _onlineGameManager.OnlinePlayers.Count && _isReadyToStart)
            {
                // Start the game
                StartMultiplayerGame();
            }
        }
        else if (args.MessageType == MessageTypes.PlayerScore)
        {
            // Stores the opponent's score. If the local game already ended, the result screen
            // shows now; otherwise GameController_GameOver shows it later.
            _isPlayer2GameOver = true;
            _player2ScoreMessage = (PlayerScoreMessage)args.Message;

            if(_isPlayer1GameOver)
            {
                MultiplayerGameOverController.ShowResultScreen(_player2ScoreMessage);
            }
        }
    }

    /// <summary>
    /// The MultiplayerDisconnect context makes MessageDialogController_DialogDismissed disconnect
    /// and return to the main menu once the player closes the alert.
    /// </summary>
    private void OnlineGameManager_PlayerDisconnected(object sender, PlayerDisconnectedEventArgs args)
    {
        if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            MessageDialogController.ShowAlertMessage("Your opponent has left the game.",
                MessageDialogType.Ok,
                MessageDialogContext.MultiplayerDisconnect);
        }
    }

    /// <summary>
    /// Same context as the player-disconnect alert, so closing it also ends the session and leaves
    /// the scene.
    /// </summary>
    private void OnlineGameManager_NetworkDisconnected(object sender, System.EventArgs args)
    {
        if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            MessageDialogController.ShowAlertMessage("Error connecting to network.",
                MessageDialogType.Ok,
                MessageDialogContext.MultiplayerDisconnect);
        }
    }

    private void OnlineGameManager_SceneDismissed(object sender, System.EventArgs args)
    {
    }

    /// <summary>
    /// Runs on first start and on each restart, so the fee is charged per round. Example: fee 50
    /// and 200 coins leaves 150 in the shared profile. Saving is not done here.
    /// </summary>
    private void StartMultiplayerGame()
    {
        // Deduct the multiplayer entry fee
        int multiplayerEntryFee = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel).MultiplayerEntryFee;
        _gameState.CurrentEagleProfile.Coins -= multiplayerEntryFee;

        // Hide Loading Screen
        HideGameLoadingScreen();

        if (_gameSettings.ControlMode == GameControlMode.Tilt)
        {
            _isCalibratingTiltOnResumeGame = false;
            HUDController.ShowCalibrateScreen();
        }
        else
        {
            HUDController.StartCountDown(SoundForGameStart);
        }
    }

    /// <summary>
    /// Game-over flags are cleared first, so the next round's result pairing starts fresh; the
    /// stored opponent score is overwritten when the next one arrives.
    /// </summary>
    private IEnumerator RestartMultiplayerGame()
    {
        _isPlayer1GameOver = false;
        _isPlayer2GameOver = false;

        // Show Loading Screen
        yield return StartCoroutine(ShowGameLoadingScreen());

        PlayBackgroundMusic();
        GameController.ConfigureGameDifficultyLevel();
        GameController.StartGame();
        GameController.PauseGame();
        _gameIsRunning = false;

        StartMultiplayerGame();
    }

    /// <summary>
    /// DistanceCovered is always sent. The score field carries Score in HighScoreChallenge mode and
    /// TimeElapsed in any other mode, all as strings.
    /// </summary>
    private void SendMultiplayerScoreData()
    {
        // Send the multiplayer message data
        PlayerScoreMessage scoreMessage = new PlayerScoreMessage();
        scoreMessage.PlayerId = _onlineGameManager.LocalPlayer.PlayerId;
        scoreMessage.DistanceCovered = _gameState.CurrentGameData.Distance.ToString();

        if (_gameState.MultiplayerMode == MultiplayerMode.HighScoreChallenge)
            scoreMessage.PlayerScore = _gameState.CurrentGameData.Score.ToString();
        else
            scoreMessage.PlayerScore = _gameState.CurrentGameData.TimeElapsed.ToString();

        OnlineSerializationHelper serializationHelper = new OnlineSerializationHelper();
        string messageData = serializationHelper.Serialize(MessageTypes.PlayerScore, scoreMessage);
        _onlineGameManager.SendData(messageData);
    }

    /// <summary>
    /// Acts only on disconnect alerts: it disconnects and then leaves, so the same steps follow
    /// both opponent loss and network loss.
    /// </summary>
    private void MessageDialogController_DialogDismissed(object sender, MessageDialogEventArgs eventArgs)
    {
        MessageDialogContext context = eventArgs.Context;

        if (context == MessageDialogContext.MultiplayerDisconnect)
        {
            _onlineGameManager.Disconnect();
            QuitGameSelected();
        }
    }

    #endregion Private Methods

    #region JoinGameController Event Handlers

    /// <summary>
    /// Pauses only a running game and records that it did, so JoinGameController_ScreenDismissed
    /// knows whether to resume.
    /// </summary>
    void JoinGameController_HostedMatchFound(object sender, System.EventArgs args)
    {
        if (_gameIsRunning)
        {
            // Turn off SFX
            _audioController.TurnOffSFX();

            // Pause the game
            GameController.PauseGame();
            _gameIsRunning = false;

            _gamePausedByJoinGameDialog = true;
        }
        else
        {
            _gamePausedByJoinGameDialog = false;
        }

        JoinGameController.Show();
    }

    /// <summary>
    /// Navigates from GameScene to GameScene with no ScreenToLoad, so the scene reloads. Online
    /// handlers are removed first for the same reason as in QuitGameSelected.
    /// </summary>
    void JoinGameController_LoadGameSelected(object sender, System.EventArgs eventArgs)
    {
        if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
        {
            _onlineGameManager.IsInSceneTransition = true;

            // UnRegister to online game manager events
            _onlineGameManager.DataReceived -= new System.EventHandler<DataReceivedEventArgs>(OnlineGameManager_DataReceived);
            _onlineGameManager.PlayerDisconnected -= new System.EventHandler<PlayerDisconnectedEventArgs>(OnlineGameManager_PlayerDisconnected);
            _onlineGameManager.NetworkDisconnected -= new System.EventHandler<System.EventArgs>(OnlineGameManager_NetworkDisconnected);
            _onlineGameManager.SceneDismissed -= new System.EventHandler<System.EventArgs>(OnlineGameManager_SceneDismissed);
        }

        // Restart Game Scene and Join Game screen
        SceneNavigationEventArgs navigationArgs = new SceneNavigationEventArgs();
        navigationArgs.FromScene = Scene.GameScene;
        navigationArgs.ToScene = Scene.GameScene;
        StartCoroutine(OnSceneDismissed(navigationArgs));
    }

    /// <summary>
    /// Search restarts after the dialog closes, so later hosted matches can still raise
    /// HostedMatchFound. Play resumes only if the dialog caused the pause.
    /// </summary>
    void JoinGameController_ScreenDismissed(object sender, ScreenDismissedEventArgs eventArgs)
    {
        JoinGameController.Hide();
        JoinGameController.StartSearchForOnlineGame();
        if (_gamePausedByJoinGameDialog)
        {
            GameController.ResumeGame();
            _gameIsRunning = true;
        }
    }

    #endregion JoinGameController Event Handlers

}
