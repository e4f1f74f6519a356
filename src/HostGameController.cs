/*
 * Drives the screen where the local player hosts an online match. Show loads assets, fills the
 * labels from the current eagle profile and fades the panel in, then marks the screen active and
 * requests sign-in if needed. The host button swaps in a wait screen with a 45-second countdown
 * bar and asks the OnlineGameManager to host. Its events then run a handshake: each side sends a
 * ready-to-initiate message, and once hosting has succeeded and the peer's ready message has
 * arrived, the local player data goes out. Opponent data with a matching environment and mode
 * fills the second player panel; a mismatch restarts hosting. Boolean flags shared by the handlers
 * track handshake progress and are reset in Show and SearchForOnlineGame.
 */
using System;
using UnityEngine;
using System.Collections;

public class HostGameController : MonoBehaviour
{
	/// <summary>
	/// Seconds the wait screen stays up. Update drains the progress bar from 1 to 0 over this span,
	/// so after 9 seconds the bar reads 1 - 9/45 = 0.8, and at 45 seconds the wait screen is
	/// dismissed.
	/// </summary>
	private const float kWaitScreenDisplayDuration = 45.0f;

	public UIPanel HostGameScreenPanel;
	
	public UISprite MultiplayerModeSprite;
	
	
	public UILabel	Player1NameLabel;
	public UILabel	Player1LevelLabel;
	public UISprite	Player1IconSprite;
	
	public UILabel	Player2NameLabel;
	public UILabel	Player2LevelLabel;
	public UISprite Player2IconSprite;
	
	public UILabel GameCoinLabel;
	public UILabel EntryFeeLabel;
	public UILabel RewardsLabel;
	public UILabel TimeTrialDistanceLabel;
	
	public UIButton HostGameButton;
	public UIButton PlayGameButton;
	
	public GameObject HostScreenGameObject;
	public GameObject WaitScreenGameObject;
	public GameObject Player2DetailsGameObject;
	public UIProgressBar WaitScreenProgressBar;
	public GameObject WaitMessageOnPlayGameButton;
	
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	public event EventHandler<EventArgs> LoadGameSelected;
	
	
	/// <summary>
	/// Set only once the show fade has finished, and cleared on hide, dismissal or load. It gates
	/// Update, every button handler and the authentication and host-failure events, so input during
	/// fades is ignored.
	/// </summary>
	private bool _isActive = false;
	
	private TweenAlpha _tweenAlpha;
	
	private GameState _gameState;
	private ScreenAssetManager _assetManager;
	private OnlineGameManager _onlineGameManager;
	private MessageDialogController _messageDialogController;
	
	/// <summary>
	/// Defaults only; Show overwrites both from the level data for the current eagle level before
	/// _Show writes them to the labels.
	/// </summary>
	private int _multiplayerEntryFee = 100;
	private int _multiplayerRewards = 200;
	
	/// <summary>
	/// True from SearchForOnlineGame until dismissal or load. HostGameSuccess and DataReceived are
	/// ignored while it is false, so network events arriving outside a hosting attempt do not
	/// advance this handshake.
	/// </summary>
	private bool _hostGameActive;
	private bool _isSearchingForMatch;
	
	/// <summary>
	/// SendInitPlayerDataMessage needs both host success and the peer's ready message, and
	/// whichever of the two arrives second triggers the send.
	/// </summary>
	private bool _isHostGameSuccess;
	private bool _readyToInitiateMessageReceived;
	/// <summary>
	/// Set when the peer's ready message says it is also a host; in that case Play waits for the
	/// peer's own LoadGame command before loading.
	/// </summary>
	private bool _connectedWithAnotherHost;
	private bool _selectedPlayGameButton;
	private bool _loadGameDataReceived;
	
	private bool _isWaitScreenVisible;
	private float _waitScreenDisplayTimeEalpsed;
	
	/// <summary>
	/// Starts the panel hidden and fully transparent so the first fade-in begins at alpha 0. Show
	/// relies on the references cached here, so it needs Start to have run first.
	/// </summary>
	void Start()
	{
		HostGameScreenPanel.gameObject.SetActive(false);
		HostGameScreenPanel.alpha = 0.0f;
		
		_gameState = AppController.GetSharedInstance().GameState;
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_onlineGameManager = OnlineGameManager.GetSharedInstance();
		_messageDialogController = MessageDialogController.GetSharedInstance();
		
		_tweenAlpha = HostGameScreenPanel.gameObject.GetComponent<TweenAlpha>();
		
		_messageDialogController.DialogDismissed += MessageDialogController_DialogDismissed;
		
		SubscribeOnlineGameManagerEvents();
	}
	
	void Update ()
	{
		if(!_isActive) {
			return;
		}
		
		if(_isWaitScreenVisible)
		{
			_waitScreenDisplayTimeEalpsed += Time.deltaTime;
			
			WaitScreenProgressBar.value = 1.0f - (_waitScreenDisplayTimeEalpsed / kWaitScreenDisplayDuration);
			
			// Dismissing on timeout also cancels a search that is still running.
			if(_waitScreenDisplayTimeEalpsed >= kWaitScreenDisplayDuration) {
				DismissWaitScreen();
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes so the shared managers no longer call into this destroyed object, and releases
	/// the same screen assets and fonts that _Show loads.
	/// </summary>
	void OnDestroy()
	{
		UnSubscribeOnlineGameManagerEvents();
		_messageDialogController.DialogDismissed -= MessageDialogController_DialogDismissed;
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerChallenge, false);
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
	}

	/// <summary>
	/// A successful sign-in replaces the placeholder player name; a failure shows an alert and
	/// closes the wait screen, which cancels any running search.
	/// </summary>
	private void OnlineGameManager_AuthenticationChanged(object sender, AuthenticationChangedEventArgs args)
	{
		if(!_isActive) {
			return;
		}
		
		if(args.IsAuthenticated)
		{
			Player1NameLabel.text = _onlineGameManager.LocalPlayer.PlayerName;
		}
		else
		{
			string alertMessage = "Failed to login to PlayServices";
			_messageDialogController.ShowAlertMessage(alertMessage, MessageDialogType.Ok, MessageDialogContext.Info);
			
			DismissWaitScreen();
		}
	}
	
	private void OnlineGameManager_AuthenticationCancelled(object sender, EventArgs args)
	{
		if(!_isActive) {
			return;
		}
		
		string alertMessage = "Failed to login to PlayServices";
			_messageDialogController.ShowAlertMessage(alertMessage, MessageDialogType.Ok, MessageDialogContext.Info);
		
		DismissWaitScreen();
	}

	/// <summary>
	/// Sends this side's ready message. If the peer's ready message is already in, the player data
	/// goes out now; otherwise the ReadyToInitiate branch of DataReceived sends it later.
	/// </summary>
	private void OnlineGameManager_HostGameSuccess(object sender, EventArgs args)
	{
		if(!_hostGameActive) {
			return;
		}
		
		_isSearchingForMatch = false;
		
		_isHostGameSuccess = true;
		_onlineGameManager.SendReadyToInitiateMessage(true);
		
		if(_readyToInitiateMessageReceived) {
			SendInitPlayerDataMessage();
		}
	}
	
	/// <summary>
	/// Dispatches incoming messages by type.
	/// </summary>
	private void OnlineGameManager_DataReceived(object sender, DataReceivedEventArgs args)
	{
		if(!_hostGameActive) {
			return;
		}
		
		if(args.MessageType == MessageTypes.Command)
		{
			CommandMessage commandMessage = (CommandMessage)args.Message;
			if(commandMessage.CommandCode == CommandCodes.LoadGame)
			{
				// Recorded so PlayButtonSelected can load later if Play has not been pressed yet.
				// Loading starts here only when the peer also hosted and the local player has
				// already pressed Play.
				_loadGameDataReceived = true;
				
				if(_connectedWithAnotherHost &&	_selectedPlayGameButton) {
					OnLoadGameSelected(EventArgs.Empty);
				}
			}
		}
		else if(args.MessageType == MessageTypes.InitPlayerData)
		{
			InitPlayerDataMessage initPlayerDataMessage = (InitPlayerDataMessage)args.Message;
			GameEnvironment gameEnvironment = (GameEnvironment)initPlayerDataMessage.GameEnvironment;
			MultiplayerMode multiPlayerMode = (MultiplayerMode)initPlayerDataMessage.GameMode;
				
			// The opponent is accepted only when both environment and mode match the local game
			// state. Any mismatch restarts hosting, which clears every handshake flag.
			if(gameEnvironment == _gameState.Environment && multiPlayerMode == _gameState.MultiplayerMode)
			{
				DismissWaitScreen();
				UpdateOpponentDetails(initPlayerDataMessage.PlayerId);
			}
			else
			{
				SearchForOnlineGame();
			}
		}
		else if(args.MessageType == MessageTypes.ReadyToInitiate)
		{
			// The ready message counts even if hosting has not succeeded yet;
			// OnlineGameManager_HostGameSuccess then sends the player data.
			_readyToInitiateMessageReceived = true;
			
			ReadyToInitiateMessage readyMessage = (ReadyToInitiateMessage)args.Message;
			if(readyMessage.IsHost) {
				_connectedWithAnotherHost = true;
			}
			
			if(_isHostGameSuccess) {
				SendInitPlayerDataMessage();
			}
		}
	}
	
	private void OnlineGameManager_HostGameFailed(object sender, EventArgs args)
	{
		if(!_isActive) {
			return;
		}
		
		// Cleared before DismissWaitScreen so that it does not cancel a search that has already
		// ended.
		_isSearchingForMatch = false;
		_messageDialogController.ShowAlertMessage("Error Hosting the game. Please try again.", MessageDialogType.Ok, MessageDialogContext.Info);
		
		DismissWaitScreen();
	}
	
	private void OnlineGameManager_HostGameCancelled(object sender, EventArgs args)
	{
		if(!_isActive) {
			return;
		}
		
		// Clearing the flag keeps a later DismissWaitScreen from cancelling the search again.
		_isSearchingForMatch = false;
	}
	
	private void MessageDialogController_DialogDismissed(object sender, MessageDialogEventArgs args)
	{
	}
	
	/// <summary>
	/// Stops hosting, disconnects and cancels the search before notifying the listener. When no
	/// listener is subscribed, none of these steps runs.
	/// </summary>
	private void OnScreenDismissed(ScreenDismissedEventArgs args)
	{
		if(ScreenDismissed != null)
		{
			_hostGameActive = false;
			
			_onlineGameManager.Disconnect();
			_onlineGameManager.CancelOnlineGameSearch();
			
			ScreenDismissed(this, args);
		}
	}
	
	/// <summary>
	/// Deactivates the screen and unsubscribes before raising the event, so later network events no
	/// longer reach this screen once the listener takes over.
	/// </summary>
	private void OnLoadGameSelected(EventArgs args)
	{
		if(LoadGameSelected != null)
		{
			_isActive = false;
			_hostGameActive = false;
			
			UnSubscribeOnlineGameManagerEvents();
			
			LoadGameSelected(this, args);
		}
	}
	
	/// <summary>
	/// Looks up the opponent by id in the manager's OnlinePlayers, fills the second player panel,
	/// and swaps the host button for an enabled Play button.
	/// </summary>
	private void UpdateOpponentDetails(string playerId)
	{
		OnlinePlayerData onlinePlayerData = _onlineGameManager.OnlinePlayers[playerId];
		Player2NameLabel.text = onlinePlayerData.PlayerName;
		Player2LevelLabel.text = onlinePlayerData.DifficultyLevel.ToString();
		Player2IconSprite.spriteName = ((EagleType)onlinePlayerData.EagleType).ToString();
		
		Player2DetailsGameObject.SetActive(true);
		HostGameButton.gameObject.SetActive(false);
		PlayGameButton.gameObject.SetActive(true);
		
		WaitMessageOnPlayGameButton.SetActive(false);
		PlayGameButton.isEnabled = true;
	}
	
	/// <summary>
	/// Restarts hosting from scratch. It cancels any old search and disconnects first, clears every
	/// handshake flag, and then calls HostGame with the eagle level. _hostGameActive is set only
	/// after the request has been made.
	/// </summary>
	private void SearchForOnlineGame()
	{
		_onlineGameManager.CancelOnlineGameSearch();
		_onlineGameManager.Disconnect();
		
		_isSearchingForMatch = true;
		
		_isHostGameSuccess = false;
		_readyToInitiateMessageReceived = false;
		_connectedWithAnotherHost = false;
		_selectedPlayGameButton = false;
		_loadGameDataReceived = false;
		
		PlayGameButton.gameObject.SetActive(true);
		WaitMessageOnPlayGameButton.SetActive(false);
		
		_onlineGameManager.HostGame((int)_gameState.CurrentEagleProfile.EagleLevel);
		
		_hostGameActive = true;
	}
	
	/// <summary>
	/// Shared exit from the wait screen, used by the timeout, the close button, sign-in failure,
	/// host failure and matching opponent data. It cancels the search only if one is running.
	/// </summary>
	private void DismissWaitScreen()
	{
		if(_isSearchingForMatch)
		{
			_onlineGameManager.CancelOnlineGameSearch();
			_isSearchingForMatch = false;
		}
		
		_isWaitScreenVisible = false;
		
		WaitScreenGameObject.SetActive(false);
		HostScreenGameObject.SetActive(true);
	}
	
	/// <summary>
	/// Packs the local id, eagle type, difficulty, environment and mode, each as a byte. The
	/// receiving side compares the last two with its own state.
	/// </summary>
	private void SendInitPlayerDataMessage()
	{
		InitPlayerDataMessage message = new InitPlayerDataMessage();
		
		message.PlayerId = _onlineGameManager.LocalPlayer.PlayerId;
		message.EagleType = (byte)_gameState.CurrentEagleProfile.EagleType;
		message.DifficultyLevel =  (byte)_gameState.CurrentEagleProfile.DifficultyLevel;
		message.GameEnvironment = (byte) _gameState.Environment;
        message.GameMode = (byte)_gameState.MultiplayerMode;
		
		_onlineGameManager.SendInitPlayerDataMessage(message);
	}

	private void SubscribeOnlineGameManagerEvents()
	{
		_onlineGameManager.AuthenticationChanged += OnlineGameManager_AuthenticationChanged;
		_onlineGameManager.AuthenticationCancelled += OnlineGameManager_AuthenticationCancelled;
		
		_onlineGameManager.HostGameSuccess += OnlineGameManager_HostGameSuccess;
		_onlineGameManager.HostGameCancelled += OnlineGameManager_HostGameCancelled;
		_onlineGameManager.HostGameFailed += OnlineGameManager_HostGameFailed;
		
		_onlineGameManager.DataReceived += OnlineGameManager_DataReceived;
	}
	
	private void UnSubscribeOnlineGameManagerEvents()
	{
		_onlineGameManager.AuthenticationChanged -= OnlineGameManager_AuthenticationChanged;
		_onlineGameManager.AuthenticationCancelled -= OnlineGameManager_AuthenticationCancelled;
		
		_onlineGameManager.HostGameSuccess -= OnlineGameManager_HostGameSuccess;
		_onlineGameManager.HostGameCancelled -= OnlineGameManager_HostGameCancelled;
		_onlineGameManager.HostGameFailed -= OnlineGameManager_HostGameFailed;
		
		_onlineGameManager.DataReceived -= OnlineGameManager_DataReceived;
	}
	
	
	/// <summary>
	/// Waits for the screen assets before touching any labels. The player name shows "Me" when
	/// there is no local player yet. Play stays disabled until an opponent is accepted.
	/// </summary>
	private IEnumerator _Show()
	{
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MultiplayerChallenge, 1, false));
		
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont16);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont20);
		
		Player1NameLabel.text = "Me";
		if(_onlineGameManager.LocalPlayer != null) {
			Player1NameLabel.text = _onlineGameManager.LocalPlayer.PlayerName;
		}
		
		Player1LevelLabel.text = ((int)_gameState.CurrentEagleProfile.DifficultyLevel).ToString();
		Player1IconSprite.spriteName = _gameState.CurrentEagleProfile.EagleType.ToString();
		
		MultiplayerModeSprite.spriteName = _gameState.MultiplayerMode.ToString();

        if (_gameState.MultiplayerMode == MultiplayerMode.TimeTrialChallenge)
        {
            TimeTrialDistanceLabel.gameObject.SetActive(true);
        }
        else
        {
            TimeTrialDistanceLabel.gameObject.SetActive(false);
        }

		GameCoinLabel.text = _gameState.CurrentEagleProfile.Coins.ToString();
		
		EntryFeeLabel.text = _multiplayerEntryFee.ToString();
		RewardsLabel.text = _multiplayerRewards.ToString();
		
		HostScreenGameObject.SetActive(true);
		WaitScreenGameObject.SetActive(false);
		
		Player2DetailsGameObject.SetActive(false);
		HostGameButton.gameObject.SetActive(true);
		PlayGameButton.gameObject.SetActive(true);
		
		WaitMessageOnPlayGameButton.SetActive(false);
		PlayGameButton.isEnabled = false;
		
		HostGameScreenPanel.gameObject.SetActive(true);
		_tweenAlpha.PlayForward();
		
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
		// The screen becomes interactive only after the fade duration, and sign-in starts after
		// that. This matters because the AuthenticationChanged handler ignores events while the
		// screen is inactive.
		_isActive = true;
		
		if(!AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay) {
			_onlineGameManager.Authenticate();
		}
	}
	
	/// <summary>
	/// Clears _isActive first so input during the fade-out is ignored, and unloads the assets only
	/// after the panel has been hidden.
	/// </summary>
	private IEnumerator _Hide()
	{
		_isActive = false;
		
		_tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
		HostGameScreenPanel.gameObject.SetActive(false);
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerChallenge, false);
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
	}
	
	
	/// <summary>
	/// Reads the level data for the current eagle level. The distance gets one decimal, so 3
	/// becomes "(3.0 mi)". Every handshake flag is reset before the show coroutine starts, so each
	/// visit begins with a clean state.
	/// </summary>
	public void Show()
	{
		float distance = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel).MaximumDistanceForTimeTrialChallenge;
        _multiplayerEntryFee = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel).MultiplayerEntryFee;
		_multiplayerRewards = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel).MultiplayerWinnerCoinBonus;
		TimeTrialDistanceLabel.text = "(" + distance.ToString("0.0") + " mi)";
			
		_hostGameActive = false;
		
		_isWaitScreenVisible = false;
		
		_isSearchingForMatch = false;
		
		_isHostGameSuccess = false;
		
		_readyToInitiateMessageReceived = false;
		_connectedWithAnotherHost = false;
		
		_selectedPlayGameButton = false;
		
		_loadGameDataReceived = false;
		
		StartCoroutine(_Show());
	}
	
	public void Hide()
	{
		StartCoroutine(_Hide());
	}
	
	/// <summary>
	/// Close and Back behave the same way. Both clear _isActive first so that a second tap cannot
	/// raise the dismissal twice.
	/// </summary>
	public void CloseButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		_isActive = false;
		
		ScreenDismissedEventArgs args = new ScreenDismissedEventArgs();
		args.ScreenItem = ScreenItem.HostGame;
		OnScreenDismissed(args);
	}
	
	public void BackButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		_isActive = false;
		
		ScreenDismissedEventArgs args = new ScreenDismissedEventArgs();
		args.ScreenItem = ScreenItem.HostGame;
		OnScreenDismissed(args);
	}
	
	/// <summary>
	/// The coin check uses &gt;=, so 100 coins against a fee of 100 is enough. The LoadGame command
	/// always goes to the peer. If the peer also hosted, Play is replaced by a wait message and
	/// loading happens once the peer's LoadGame has arrived, either here or in DataReceived.
	/// Otherwise loading starts at once.
	/// </summary>
	public void PlayButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		if(_gameState.CurrentEagleProfile.Coins >= _multiplayerEntryFee)
		{
			_onlineGameManager.SendGameCommand(CommandCodes.LoadGame);
			
			_selectedPlayGameButton = true;
			
			if(_connectedWithAnotherHost)
			{
				PlayGameButton.gameObject.SetActive(false);
				WaitMessageOnPlayGameButton.SetActive(true);
				
				if(_loadGameDataReceived) {
					OnLoadGameSelected(EventArgs.Empty);
				}
			}
			else
			{
				OnLoadGameSelected(EventArgs.Empty);
			}
		}
		else
		{
			MessageDialogController.GetSharedInstance().ShowAlertMessage("YOU DON'T HAVE ENOUGH COINS TO PLAY MULTIPLAYER GAME.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
	}
	
	/// <summary>
	/// Restarts the countdown at zero, swaps in the wait screen and begins hosting.
	/// </summary>
	public void HostGameButtonSelected()
	{	
		if(!_isActive) {
			return;
		}
		
		_waitScreenDisplayTimeEalpsed = 0.0f;
			
		_isWaitScreenVisible = true;
		
		HostScreenGameObject.SetActive(false);
		WaitScreenGameObject.SetActive(true);
		
		SearchForOnlineGame();
	}
	
	public void WaitingScreenCloseButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		DismissWaitScreen();
	}
}
