/*
 * Drives the joining side of an online match. StartSearchForOnlineGame asks the OnlineGameManager
 * to join. If no host's ready message arrives within 15 seconds of a successful join, Update
 * restarts the search. A host's ready message marks the match as found and gets a non-host ready
 * reply, while a ready message from another non-host restarts the search. The host's player data
 * is stored and HostedMatchFound is raised; _Show then reads that data. Accepting sends the local
 * data, and the host's LoadGame command loads the game with the host's mode and environment.
 */
using System;
using UnityEngine;
using System.Collections;

public class JoinGameController : MonoBehaviour
{
	/// <summary>
	/// Seconds to wait after a successful join for a host's ready message; if none has come after
	/// 15 seconds, Update starts a new search.
	/// </summary>
	private const float kTimeDurationToWaitForResetJoin = 15f;
	
	public UIPanel JoinGameScreenPanel;
	
	public UISprite SelectedEnvironmentSprite;
	public UILabel  MultiplayerModeLabel;
	
	public UILabel ChallengedPlayerNameLabel;
	
	public UILabel GameCoinLabel;
	public UILabel EntryFeeLabel;
	public UILabel RewardsLabel;
	
	public UIButton AcceptChallengeButton;
	public UIButton DeclineChallengeButton;
	
	public UILabel WaitMessageLabel;
	
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	public event EventHandler<EventArgs> LoadGameSelected;
	public event EventHandler<EventArgs> HostedMatchFound;
	
	
	/// <summary>
	/// Set only after the show fade finishes; it gates the buttons, not the network handlers.
	/// </summary>
	private bool _isActive = false;
	
	private TweenAlpha _tweenAlpha;
	
	private GameState _gameState;
	private ScreenAssetManager _assetManager;
	private OnlineGameManager _onlineGameManager;
	private MessageDialogController _messageDialogController;
	
	private int _multiplayerEntryFee = 100;
	private int _multiplayerRewards = 200;
	/// <summary>
	/// Defaults only; Show replaces all three values from the level data for the current eagle
	/// level.
	/// </summary>
	private float _timeTrialDistance = 0.8f;
	
	private bool _isJoinGameSuccess;
	private bool _isHostedMatchFound;	
	private bool _isHostDataReceived;
	
	/// <summary>
	/// The host's player data. _Show, SendInitPlayerDataMessage and OnLoadGameSelected all read it,
	/// so it must have been received before Show is called.
	/// </summary>
	private InitPlayerDataMessage _hostGameData;
	
	/// <summary>
	/// Reset to zero on each JoinGameSuccess event.
	/// </summary>
	private float _timeElapsedSinceJoinGameSuccess = 0f;
	
	/// <summary>
	/// Gates Update and every network handler. It is set by StartSearchForOnlineGame and cleared by
	/// a stopped search, by dismissal and by loading.
	/// </summary>
	private bool _isJoinGameActive;
	
	/// <summary>
	/// Starts the panel hidden and transparent, caches the shared managers, and subscribes for the
	/// lifetime of the object.
	/// </summary>
	void Start()
	{
		JoinGameScreenPanel.gameObject.SetActive(false);
		JoinGameScreenPanel.alpha = 0.0f;
		
		_gameState = AppController.GetSharedInstance().GameState;
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_onlineGameManager = OnlineGameManager.GetSharedInstance();
		_messageDialogController = MessageDialogController.GetSharedInstance();
		
		_tweenAlpha = JoinGameScreenPanel.gameObject.GetComponent<TweenAlpha>();
		
		_messageDialogController.DialogDismissed += MessageDialogController_DialogDismissed;
		
		SubscribeOnlineGameManagerEvents();
	}
	
	void Update()
	{
		if(!_isJoinGameActive) {
			return;
		}
		
		// The timer runs only between a join success and a host's reply. A restart clears
		// _isJoinGameSuccess, so counting pauses until the next JoinGameSuccess event resets the
		// timer.
		if(_isJoinGameSuccess && !_isHostedMatchFound)
		{
			_timeElapsedSinceJoinGameSuccess += Time.deltaTime;
			
			if(_timeElapsedSinceJoinGameSuccess >= kTimeDurationToWaitForResetJoin)
			{
				StartSearchForOnlineGame();
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes from the shared managers and releases the assets and fonts that _Show loads.
	/// </summary>
	void OnDestroy()
	{
		UnSubscribeOnlineGameManagerEvents();
		_messageDialogController.DialogDismissed -= MessageDialogController_DialogDismissed;
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerAccept, false);
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
		_assetManager.UnLoadFont(ScreenFont.HelveticaGold24);
	}
	
	private void OnlineGameManager_JoinGameSuccess(object sender, EventArgs args)
	{
		if(!_isJoinGameActive) {
			return;
		}
		
		_timeElapsedSinceJoinGameSuccess = 0f;
			
		_isJoinGameSuccess = true;
	}
	
	private void OnlineGameManager_PlayerDisconnected(object sender, PlayerDisconnectedEventArgs args)
	{
		if(!_isJoinGameActive) {
			return;
		}
		
		// The alert is shown only once a host is matched. Its MultiplayerDisconnect context makes
		// its dismissal close this screen.
		if(_isHostedMatchFound) {
			_messageDialogController.ShowAlertMessage("Your opponent has left the game.", MessageDialogType.Ok, MessageDialogContext.MultiplayerDisconnect);
		}
	}
	
	private void OnlineGameManager_NetworkDisconnected(object sender, EventArgs args)
	{
		if(!_isJoinGameActive) {
			return;
		}
		
		if(_isHostedMatchFound) {
			_messageDialogController.ShowAlertMessage("Your opponent has left the game.", MessageDialogType.Ok, MessageDialogContext.MultiplayerDisconnect);
		}
	}
	
	private void OnlineGameManager_DataReceived(object sender, DataReceivedEventArgs args)
	{
		if(!_isJoinGameActive) {
			return;
		}
		
		// A LoadGame command counts only after a host has been matched.
		if(args.MessageType == MessageTypes.Command)
		{
			if(_isHostedMatchFound)
			{
				CommandMessage commandMessage = (CommandMessage)args.Message;
				if(commandMessage.CommandCode == CommandCodes.LoadGame)
				{
					OnLoadGameSelected(EventArgs.Empty);
				}
			}
		}
		else if(args.MessageType == MessageTypes.InitPlayerData)
		{
			// Stores the host's data and raises HostedMatchFound.
			if(_isHostedMatchFound)
			{
				InitPlayerDataMessage initPlayerDataMessage = (InitPlayerDataMessage)args.Message;
					
				_isHostDataReceived = true;
					
				_hostGameData = initPlayerDataMessage;
					
				OnHostedMatchFound(EventArgs.Empty);
			}
		}
		else if(args.MessageType == MessageTypes.ReadyToInitiate)
		{
			ReadyToInitiateMessage readyMessage = (ReadyToInitiateMessage)args.Message;
			
			// A host's ready message gets a reply marked as non-host. A ready message from another
			// non-host restarts the search.
			if(readyMessage.IsHost)
			{
				_isHostedMatchFound = true;
				
				_isHostDataReceived = false;
				_onlineGameManager.SendReadyToInitiateMessage(false);
			}
			else
			{
				StartSearchForOnlineGame();
			}
		}
	}
	
	private void OnlineGameManager_JoinGameCancelled(object sender, EventArgs args)
	{
		if(!_isJoinGameActive) {
			return;
		}
	}
	
	/// <summary>
	/// Only dialogs with the disconnect context close the screen; other dialogs are ignored here.
	/// </summary>
	private void MessageDialogController_DialogDismissed(object sender, MessageDialogEventArgs args)
	{
		if(args.Context == MessageDialogContext.MultiplayerDisconnect)
		{
			_isActive = false;
				
			ScreenDismissedEventArgs screenArgs = new ScreenDismissedEventArgs();
			screenArgs.ScreenItem = ScreenItem.JoinGame;
			OnScreenDismissed(screenArgs);
		}
	}
	
	/// <summary>
	/// Always stops joining, cancels the search and disconnects, then notifies a listener if one
	/// exists.
	/// </summary>
	private void OnScreenDismissed(ScreenDismissedEventArgs args)
	{
		_isJoinGameActive = false;
		_onlineGameManager.CancelOnlineGameSearch();
		_onlineGameManager.Disconnect();
		
		if(ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
	
	/// <summary>
	/// Copies the host's mode and environment into the game state so the local game matches the
	/// host's, and does this only when a listener exists.
	/// </summary>
	private void OnLoadGameSelected(EventArgs args)
	{
		_isJoinGameActive = false;
		
		if(LoadGameSelected != null) {
			
			_gameState.GamePlayMode = GamePlayMode.MultiPlayer;
			
			_gameState.MultiplayerMode = (MultiplayerMode)_hostGameData.GameMode;		
			_gameState.Environment = (GameEnvironment)_hostGameData.GameEnvironment;
			
			LoadGameSelected(this, args);
		}
	}
	
	private void OnHostedMatchFound(EventArgs args)
	{
		if(HostedMatchFound != null) {
			HostedMatchFound(this, args);
		}
	}
	
	private void SubscribeOnlineGameManagerEvents()
	{	
		_onlineGameManager.DataReceived += OnlineGameManager_DataReceived;
		
		_onlineGameManager.JoinGameSuccess += OnlineGameManager_JoinGameSuccess;
		_onlineGameManager.JoinGameCancelled += OnlineGameManager_JoinGameCancelled;
		
		_onlineGameManager.PlayerDisconnected += OnlineGameManager_PlayerDisconnected;
		_onlineGameManager.NetworkDisconnected += OnlineGameManager_NetworkDisconnected;
	}
	
	private void UnSubscribeOnlineGameManagerEvents()
	{
		_onlineGameManager.DataReceived -= OnlineGameManager_DataReceived;
		
		_onlineGameManager.JoinGameSuccess -= OnlineGameManager_JoinGameSuccess;
		_onlineGameManager.JoinGameCancelled -= OnlineGameManager_JoinGameCancelled;
		
		_onlineGameManager.PlayerDisconnected -= OnlineGameManager_PlayerDisconnected;
		_onlineGameManager.NetworkDisconnected -= OnlineGameManager_NetworkDisconnected;
	}
	
	/// <summary>
	/// Reuses the host's environment and mode, so the equality check on the host's side passes.
	/// </summary>
	private void SendInitPlayerDataMessage()
	{
		InitPlayerDataMessage message = new InitPlayerDataMessage();
		
		message.PlayerId = _onlineGameManager.LocalPlayer.PlayerId;
		message.EagleType = (byte)_gameState.CurrentEagleProfile.EagleType;
		message.DifficultyLevel =  (byte) _gameState.CurrentEagleProfile.DifficultyLevel;
		message.GameEnvironment = _hostGameData.GameEnvironment;
        message.GameMode = _hostGameData.GameMode;
		
		_onlineGameManager.SendInitPlayerDataMessage(message);
	}
	
	/// <summary>
	/// Looks up the host by id in OnlinePlayers. The distance is appended for every mode, so 0.8
	/// gives "(0.8 mi)". The accept and decline buttons are shown and the wait label is hidden.
	/// </summary>
	private IEnumerator _Show()
	{		
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MultiplayerAccept, 1, false));
		
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont20);
		_assetManager.LoadFont(ScreenFont.HelveticaGold24);
		
		OnlinePlayerData opponentPlayerData = _onlineGameManager.OnlinePlayers[_hostGameData.PlayerId];
		
		ChallengedPlayerNameLabel.text = opponentPlayerData.PlayerName + " has challenged You!";
		
		SelectedEnvironmentSprite.spriteName = ((GameEnvironment)_hostGameData.GameEnvironment).ToString();
		MultiplayerModeLabel.text = ((MultiplayerMode)_hostGameData.GameMode).ToString() + "(" + _timeTrialDistance.ToString("0.0") + " mi)";
		
		WaitMessageLabel.text = "Waiting for " + opponentPlayerData.PlayerName + " to start...";

		GameCoinLabel.text = _gameState.CurrentEagleProfile.Coins.ToString();

		EntryFeeLabel.text = _multiplayerEntryFee.ToString();
		RewardsLabel.text = _multiplayerRewards.ToString();

		AcceptChallengeButton.gameObject.SetActive(true);
		DeclineChallengeButton.gameObject.SetActive(true);
		WaitMessageLabel.gameObject.SetActive(false);
		
		JoinGameScreenPanel.gameObject.SetActive(true);
		_tweenAlpha.PlayForward();
		
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
		_isActive = true;
	}
	
	private IEnumerator _Hide()
	{
		_isActive = false;
		
		_tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
		JoinGameScreenPanel.gameObject.SetActive(false);
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerAccept, false);
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
		_assetManager.UnLoadFont(ScreenFont.HelveticaGold24);
	}
	
	public void Show()
	{
		EagleLevelData data = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel);
 
        _multiplayerEntryFee = data.MultiplayerEntryFee;          
        _multiplayerRewards = data.MultiplayerWinnerCoinBonus;
        _timeTrialDistance = data.MaximumDistanceForTimeTrialChallenge;

		StartCoroutine(_Show());
	}
	
	public void Hide()
	{
		StartCoroutine(_Hide());
	}
	
	public void DeclineButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		_isActive = false;
		
		ScreenDismissedEventArgs args = new ScreenDismissedEventArgs();
		args.ScreenItem = ScreenItem.JoinGame;
		OnScreenDismissed(args);
	}
	
	/// <summary>
	/// Energy is checked before coins. The coin check uses &lt;, so coins equal to the fee are
	/// enough. On success the data is sent and the buttons are replaced by the wait message until
	/// the host's LoadGame command arrives.
	/// </summary>
	public void AcceptButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		if(_gameState.CurrentEagleProfile.EnergyLevel <= 0)
		{
			MessageDialogController.GetSharedInstance().ShowAlertMessage("Do not have energy to play game, Please wait to refill Energy Bar.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		else if(_gameState.CurrentEagleProfile.Coins < _multiplayerEntryFee)
		{
			MessageDialogController.GetSharedInstance().ShowAlertMessage("YOU DON'T HAVE ENOUGH COINS TO PLAY MULTIPLAYER GAME.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		else
		{
			SendInitPlayerDataMessage();
			
			AcceptChallengeButton.gameObject.SetActive(false);
			DeclineChallengeButton.gameObject.SetActive(false);
			
			WaitMessageLabel.gameObject.SetActive(true);
		}
	}

	public void CloseButtonSelected()
	{
		if(!_isActive) {
			return;
		}
		
		_isActive = false;
		
		ScreenDismissedEventArgs args = new ScreenDismissedEventArgs();
		args.ScreenItem = ScreenItem.JoinGame;
		OnScreenDismissed(args);		
	}
	
	/// <summary>
	/// Cancels and disconnects before joining again, and clears the match flags so no stale host
	/// state carries over. It is also called from Update and from a non-host ready message.
	/// </summary>
	public void StartSearchForOnlineGame()
	{
		_onlineGameManager.CancelOnlineGameSearch();
		_onlineGameManager.Disconnect();
		
		_isJoinGameSuccess = false;
		_isHostDataReceived = false;
		_isHostedMatchFound = false;
		
		_onlineGameManager.JoinGame((int)_gameState.CurrentEagleProfile.EagleLevel);
		_isJoinGameActive = true;
	}
	
	/// <summary>
	/// Clears the active flag before cancelling, so network events that follow are ignored.
	/// </summary>
	public void StopSearchForOnlineGame()
	{
		_isJoinGameActive = false;
		_onlineGameManager.CancelOnlineGameSearch();
	}
}
