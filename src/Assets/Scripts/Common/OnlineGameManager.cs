using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;

public class OnlineGameManager : MonoBehaviour {
	#region Dummy Data Constants
	private const string kDummyLocalPlayerId = "localplayerid";
	private const string kDummyLocalPlayerName = "Local Player Name";
	private const string kDummyRemotePlayerId = "remoteplayerid";
	private const string kDummyRemotePlayerName = "Remote Player Name";
	#endregion Dummy Data Constants
	
	#region Static Fields
	
	private static OnlineGameManager _sharedInstance;
	#endregion Static Fields
	
	#region Data Members
	private ConnectedPlayerData _localPlayer;
	private Dictionary<string, OnlinePlayerData> _onlinePlayers;
	private Dictionary<string, bool> _readyToInitiateGamePlayerList;
	private string _localPlayerAlias = "Me";
	private int _readyToPlayPlayerCount = 1;
	private bool _joinGameCallbackRecieved;
	
	private Scene _currentScene = Scene.SplashScene;
	
	private bool _isInSceneTransition = true;
	#endregion Data Members
	#region Events
	
	public event EventHandler<EventArgs> AuthenticationCancelled;
	public event EventHandler<AuthenticationChangedEventArgs> AuthenticationChanged;
	
	public event EventHandler<EventArgs> HostGameSuccess;
	public event EventHandler<EventArgs> JoinGameSuccess;
		
	public event EventHandler<EventArgs> HostGameFailed;
	public event EventHandler<EventArgs> HostGameCancelled;
	public event EventHandler<EventArgs> JoinGameCancelled;
		
	public event EventHandler<DataReceivedEventArgs> DataReceived;
	public event EventHandler<PlayerInvitationAcceptedEventArgs> InvitationAccepted;
	public event EventHandler<PlayerDisconnectedEventArgs> PlayerDisconnected;
	public event EventHandler<EventArgs> NetworkDisconnected;
	
	public event EventHandler<EventArgs> SceneDismissed;
	
	public event EventHandler<EventArgs> LeaderBoardUpdated;
	public event EventHandler<LeaderboardDataRetreivedEventArgs> LeaderboardDataRetreived;
	public event EventHandler<LeaderboardDataRetreivedForPlayerEventArgs> LeaderboardDataRetreivedForPlayer;
	#endregion Events
	#region Properties

	public ConnectedPlayerData LocalPlayer {
		get { return _localPlayer;}
		set { _localPlayer = value;}
	}
	
	public Dictionary<string,OnlinePlayerData> OnlinePlayers {
		get { return _onlinePlayers;}
		set { _onlinePlayers = value;}
	}
	
	public int ReadyToPlayPlayerCount {
		get { return _readyToPlayPlayerCount;}
		set { _readyToPlayPlayerCount = value;}
	}
	
	public Dictionary<string,bool> ReadyToInitiateGamePlayerList {
		get { return _readyToInitiateGamePlayerList;}
		set { _readyToInitiateGamePlayerList = value;}
	}
	
	public bool IsInSceneTransition {
		get { 
			return _isInSceneTransition;
		}

		set { 
			if(_isInSceneTransition && !value && _joinGameCallbackRecieved && _currentScene == Scene.MenuScene) {
				_joinGameCallbackRecieved = false;
				OnJoinGameSuccess();
			}
		
			_isInSceneTransition = value;
		}
	}
	
	public string LocalPlayerAlias {
		get { return _localPlayerAlias;}
	}
	#endregion Properties
	#region MonoBehaviour Methods
	private void Awake() {
		DontDestroyOnLoad(this);
		
		_sharedInstance = this;
		
		_localPlayer = new ConnectedPlayerData();
		_onlinePlayers = new Dictionary<string, OnlinePlayerData>();
		_readyToInitiateGamePlayerList = new Dictionary<string, bool>();
		RegisterCallbacks();
	}

	private static string GetStringBuffer(int bufferSize) {
		StringBuilder buffer = new StringBuilder(" ", bufferSize);
		buffer.Append('\0');
		buffer.Append('*', buffer.Capacity - 2);
		
		return buffer.ToString();
	}
				
	private void Start()
	{
	}
	
	private void OnLevelWasLoaded(int level) {
		switch(level) 
		{
		case 1:
			_currentScene = Scene.MenuScene;
		break;
		
		case 2:
			_currentScene = Scene.GameLoadingScene;
		break;
		
		case 3:
			_currentScene = Scene.GameScene;
		break;
		
		case 4:
			_currentScene = Scene.GameTutorialScene;
		break;
		
		default:
		break;
		}
	}
	#endregion MonoBehaviour Methods
	#region Event Dispatchers
	
	private void OnAuthenticationCancelled(EventArgs args) {
		if(AuthenticationCancelled != null) {
			AuthenticationCancelled(this, args);
		}
	}
	
	private void OnAuthenticationChanged(AuthenticationChangedEventArgs args) {
		if(AuthenticationChanged != null) {
			AuthenticationChanged(this, args);
		}
	}
	
	private void OnHostGameSuccess() {
		if(HostGameSuccess != null) {
			HostGameSuccess(this, EventArgs.Empty);
		}
	}
	
	private void OnHostGameFailed(EventArgs args) {
		if(HostGameFailed != null) {
			HostGameFailed(this, args);
		}
	}
	
	private void OnHostGameCancelled(EventArgs args) {
		if(HostGameCancelled != null) {
			HostGameCancelled(this, args);
		}
	}
	
	private void OnJoinGameSuccess() {
		if(JoinGameSuccess != null) {
			JoinGameSuccess(this, EventArgs.Empty);
		}
	}
	
	private void OnJoinGameCancelled() {
		if(JoinGameCancelled != null) {
			JoinGameCancelled(this, EventArgs.Empty);
		}
	}
	
	private void OnDataReceived(DataReceivedEventArgs args) {
		if(DataReceived != null) {
			DataReceived(this, args);
		}
	}

	private void OnOnlinePlayerDisconnected(PlayerDisconnectedEventArgs args) {
		if(PlayerDisconnected != null) {
			PlayerDisconnected(this, args);
		}
	}
	
	private void OnNetworkDisconnected() {
		if(NetworkDisconnected != null) {
			NetworkDisconnected(this, EventArgs.Empty);
		}
	}

	private void OnLeaderBoardUpdated(EventArgs args) {
		if(LeaderBoardUpdated != null) {
			LeaderBoardUpdated(this, args);
		}
	}
	
	private void OnLeaderboardDataRetreived(LeaderboardDataRetreivedEventArgs args) {
		if(LeaderboardDataRetreived != null) {
			LeaderboardDataRetreived(this, args);
		}
	}
	
	private void OnLeaderboardDataRetreivedForPlayer(LeaderboardDataRetreivedForPlayerEventArgs args) {
		if(LeaderboardDataRetreivedForPlayer != null) {
			LeaderboardDataRetreivedForPlayer(this, args);
		}
	}
	#endregion
	#region Public Accessor Methods

	public static OnlineGameManager GetSharedInstance() {
		return _sharedInstance;
	}
	
	public bool IsOnlineGamingAvailable() {
		 #if  UNITY_IPHONE
			#if UNITY_EDITOR
			return false;
			#else
			return OnlineGameManagerWrapper.IsOnlineGamingAvailable();
			#endif
		#elif UNITY_ANDROID
		return true;
		#else
		return false;
		#endif
	}
	#endregion Public Accessor Methods
	#region Public Methods
	
	public void RegisterCallbacks() {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.RegisterCallbacks();
		#elif UNITY_ANDROID
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("registerGooglePlayCallbacks");
		#endif
	}
	
	public void Authenticate() {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.Authenticate();
		#elif UNITY_ANDROID
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("authenticateLocalUser");
		#endif
	}
	
	public void HostGame(int playerGroup) {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.HostGame(playerGroup);
		#elif UNITY_ANDROID
		_readyToPlayPlayerCount = 1;
		_onlinePlayers.Clear();
		_readyToInitiateGamePlayerList.Clear();
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("hostOnlineGame",playerGroup );
		#endif
	}
	
	public void JoinGame(int playerGroup) {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.JoinGame(playerGroup);
		#elif UNITY_ANDROID
		_readyToPlayPlayerCount = 1;
		_onlinePlayers.Clear();
		_readyToInitiateGamePlayerList.Clear();
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("searchForOnlineGame",playerGroup );
		#endif
	}

	public void CancelOnlineGameSearch()
	{
		#if UNITY_IPHONE
			OnlineGameManagerWrapper.CancelOnlineGameSearch();
		#endif
	}	
	
	public void SendData(string data) {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.SendData(data);
		#elif UNITY_ANDROID
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("sendDataToPlayers",data );
		#endif
	}
	
	public void Disconnect() {
		#if UNITY_IPHONE
		OnlineGameManagerWrapper.Disconnect();
		#elif UNITY_ANDROID		
		
		_readyToPlayPlayerCount = 1;
		_onlinePlayers.Clear();
		_readyToInitiateGamePlayerList.Clear();
		AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
		jo.Call("disconnectLocalUser" );
		#endif
	}
	
	public void NotifyGameCenterAuthenticationCancelled() {
		OnAuthenticationCancelled(EventArgs.Empty);
	}
	
	public void NotifyGameCenterAuthenticationChanged(string localPlayerDataJson) {
		IELocalPlayerDataJson localPlayerData = JsonMapper.ToObject<IELocalPlayerDataJson>(localPlayerDataJson);
		ConnectedPlayerData[] localPlayerArray = localPlayerData.LocalPlayerData;
		
		if(localPlayerArray != null && localPlayerArray.Length > 0) {
			_localPlayer.PlayerId = localPlayerArray[0].PlayerId;
			_localPlayer.PlayerName = localPlayerArray[0].PlayerName;
			_localPlayerAlias = localPlayerData.PlayerAlias;
			
			if(AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay != localPlayerData.IsAuthenticated) {
				OnAuthenticationChanged(new AuthenticationChangedEventArgs(localPlayerData.IsAuthenticated));
			}
		}
	}
		
	public void NotifyGameCenterHostGameSuccess(string connectedPlayersDataJson) {
		
		if(_readyToInitiateGamePlayerList.ContainsKey(_localPlayer.PlayerId)){
			_readyToInitiateGamePlayerList[_localPlayer.PlayerId] = true;
		} else {
			_readyToInitiateGamePlayerList.Add(_localPlayer.PlayerId, true);	
		}
		
		_onlinePlayers.Clear();
		IEConnectedPlayersDataJson connectedPlayersData = JsonMapper.ToObject<IEConnectedPlayersDataJson>(connectedPlayersDataJson);
		ConnectedPlayerData[] connectedPlayers = connectedPlayersData.ConnectedPlayersData;
		for(int counter = 0; counter < connectedPlayers.Length; counter++) {
			OnlinePlayerData opd = new OnlinePlayerData();
			opd.PlayerId = connectedPlayers[counter].PlayerId;
			opd.PlayerName = connectedPlayers[counter].PlayerName;
			_onlinePlayers.Add(opd.PlayerId, opd);
		}
		
		OnHostGameSuccess();
	}
	
	public void NotifyGameCenterHostGameFailed() {
		OnHostGameFailed(EventArgs.Empty);
	}
	
	public void NotifyGameCenterHostGameCancelled() {
		OnHostGameCancelled(EventArgs.Empty);
	}
	
	public void NotifyGameCenterJoinGameSuccess(string connectedPlayersDataJson) {
		if(_readyToInitiateGamePlayerList.ContainsKey(_localPlayer.PlayerId)){
			_readyToInitiateGamePlayerList[_localPlayer.PlayerId] = false;
		} else {
			_readyToInitiateGamePlayerList.Add(_localPlayer.PlayerId, false);
		}
		
		_onlinePlayers.Clear();
		IEConnectedPlayersDataJson connectedPlayersData = JsonMapper.ToObject<IEConnectedPlayersDataJson>(connectedPlayersDataJson);
		ConnectedPlayerData[] connectedPlayers = connectedPlayersData.ConnectedPlayersData;
		for(int counter = 0; counter < connectedPlayers.Length; counter++) {
			OnlinePlayerData opd = new OnlinePlayerData();
			opd.PlayerId = connectedPlayers[counter].PlayerId;
			opd.PlayerName = connectedPlayers[counter].PlayerName;
			_onlinePlayers.Add(opd.PlayerId, opd);
		}
		
		_joinGameCallbackRecieved = true;
		if(!_isInSceneTransition) {
			switch(_currentScene) 
			{
				case Scene.MenuScene:
					_joinGameCallbackRecieved = false;
					OnJoinGameSuccess();
				break;
				
				case Scene.GameScene:
					if(SceneDismissed != null) {
						SceneDismissed(this, EventArgs.Empty);
					}
				break;
				
				default:
				break;
			}
		}
	}
	
	public void NotifyGameCenterJoinGameCancelled() {
		OnJoinGameCancelled();
	}
	
	public void NotifyGameCenterDataReceived(string messageDataJson) {
		byte messageType;
		OnlineSerializationHelper serializer = new OnlineSerializationHelper();
		object message = serializer.Deserialize(messageDataJson, out messageType);
		
		if(messageType == MessageTypes.InitPlayerData) {
			InitPlayerDataMessage initPlayerDataMessage = (InitPlayerDataMessage)message;
			
			if(_onlinePlayers.ContainsKey(initPlayerDataMessage.PlayerId)) {
				OnlinePlayerData opd = _onlinePlayers[initPlayerDataMessage.PlayerId];
				opd.EagleType = initPlayerDataMessage.EagleType;
				opd.DifficultyLevel = initPlayerDataMessage.DifficultyLevel;
			}
		} else if(messageType == MessageTypes.ReadyToPlay) {
			_readyToPlayPlayerCount++;
		} else if(messageType == MessageTypes.ReadyToInitiate) {
			ReadyToInitiateMessage msg = (ReadyToInitiateMessage)message;
			if(_readyToInitiateGamePlayerList.ContainsKey(msg.PlayerId)) {
				_readyToInitiateGamePlayerList[msg.PlayerId] = msg.IsHost;
			} else {
				_readyToInitiateGamePlayerList.Add(msg.PlayerId, msg.IsHost);
			}
		} 
		OnDataReceived(new DataReceivedEventArgs(messageType, message));
	}
	
	public void NotifyGameCenterPlayerDisconnected(string disconnectedPlayerId) {
		if(disconnectedPlayerId != _localPlayer.PlayerId) {
			if(_onlinePlayers.ContainsKey(disconnectedPlayerId)) {
				OnOnlinePlayerDisconnected(new PlayerDisconnectedEventArgs(disconnectedPlayerId));
				Disconnect();
			}
		}
		else {
			OnNetworkDisconnected();
		}
	}
	
	public string GetPlayerNameFromOnlineId(string onlinePlayerId) {
		string playerName = "Another Player";
		if(_onlinePlayers.ContainsKey(onlinePlayerId)) {
			playerName = _onlinePlayers[onlinePlayerId].PlayerName;
		}
		return playerName;
	}
	
	public void SendGameCommand(byte commandCode) {
		CommandMessage commandMessage = new CommandMessage();
		commandMessage.CommandCode = commandCode;
		OnlineSerializationHelper serializer = new OnlineSerializationHelper();
		string messageJson = serializer.Serialize(MessageTypes.Command, commandMessage);
		
		SendData(messageJson);
	}
	
	public void SendReadyToInitiateMessage(bool isHost) {
		ReadyToInitiateMessage readyToInitiateMessage = new ReadyToInitiateMessage();
		readyToInitiateMessage.PlayerId = _localPlayer.PlayerId;
		readyToInitiateMessage.IsHost = isHost;
		OnlineSerializationHelper serializer = new OnlineSerializationHelper();
		string messageJson = serializer.Serialize(MessageTypes.ReadyToInitiate, readyToInitiateMessage);
		
		SendData(messageJson);
	}
	
	public void SendInitPlayerDataMessage(InitPlayerDataMessage initPlayerDataMessage) {
		if(_onlinePlayers.ContainsKey(initPlayerDataMessage.PlayerId)) {
			OnlinePlayerData opd = _onlinePlayers[initPlayerDataMessage.PlayerId];
			opd.EagleType = initPlayerDataMessage.EagleType;
			opd.DifficultyLevel = initPlayerDataMessage.DifficultyLevel;
		}
		
		OnlineSerializationHelper serializer = new OnlineSerializationHelper();
		string messageJson = serializer.Serialize(MessageTypes.InitPlayerData, initPlayerDataMessage);
		
		SendData(messageJson);
	}
	
	public void UpdateLeaderBoard(LeaderboardData leaderboardData) {
		#if UNITY_IPHONE
			OnlineGameManagerWrapper.UpdateLeaderBoard(leaderboardData.Score);
		#elif UNITY_ANDROID
			AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
			jo.Call("reportScore", leaderboardData.Score);
		#endif
	}
	
	public void NotifyLeaderboardDataRetrievedCallback(string leaderboardDataJsonString) {

		IELeaderboardData[] leaderBoardJsonDataArray = JsonMapper.ToObject<IELeaderboardData[]>(leaderboardDataJsonString);
		
		if(leaderBoardJsonDataArray != null) {
			LeaderboardData[] leaderboardDatas = new LeaderboardData[leaderBoardJsonDataArray.Length];
			for(int counter = 0; counter < leaderBoardJsonDataArray.Length; counter++) {
				
				leaderboardDatas[counter] = new LeaderboardData();
				leaderboardDatas[counter].Id = leaderBoardJsonDataArray[counter].playerId;
				long score = 0;
				Int64.TryParse(leaderBoardJsonDataArray[counter].score, out score);
				leaderboardDatas[counter].Score = score;
				leaderboardDatas[counter].Rank = leaderBoardJsonDataArray[counter].rank;	
			}
			
			if(leaderboardDatas.Length > 0) {				
				LeaderboardDataRetreivedEventArgs retreivedArgs = new LeaderboardDataRetreivedEventArgs();
				retreivedArgs.leaderboardData = leaderboardDatas;
				OnLeaderboardDataRetreived(retreivedArgs);
			}
		}	
	}
	
	public void NotifyLeaderboardDataRetrievedForLocalPlayerCallback(string leaderboardDataJsonString) {

		IELeaderboardData[] leaderBoardJsonDataArray = JsonMapper.ToObject<IELeaderboardData[]>(leaderboardDataJsonString);
		
		LeaderboardData leaderboardDataObj = new LeaderboardData();
		
		if(leaderBoardJsonDataArray != null && leaderBoardJsonDataArray.Length > 0) {
			leaderboardDataObj.Id = leaderBoardJsonDataArray[0].playerId;
			long score = 0;
			Int64.TryParse(leaderBoardJsonDataArray[0].score, out score);
			leaderboardDataObj.Score = score;
			leaderboardDataObj.Rank = leaderBoardJsonDataArray[0].rank;	
		}
		
		if(leaderboardDataObj != null) {				
			LeaderboardDataRetreivedForPlayerEventArgs retreivedArgs = new LeaderboardDataRetreivedForPlayerEventArgs();
			retreivedArgs.leaderboardData = leaderboardDataObj;
			OnLeaderboardDataRetreivedForPlayer(retreivedArgs);
		}
	}
	
	public void NotifyLeaderBoardUpdatedCallback() {
		OnLeaderBoardUpdated(EventArgs.Empty);
	}
	
	public void GetLeaderboardDataList() {
		#if UNITY_IPHONE
			OnlineGameManagerWrapper.GetLeaderboardDataList();
		#elif UNITY_ANDROID
			AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
			jo.Call("getLeaderBoardData" );
		#endif
	}
	
	public void GetLeaderboardDataForPlayerFromGameCentre() {
		#if UNITY_IPHONE
			OnlineGameManagerWrapper.GetLeaderboardDataForPlayerFromGameCentre();
		#elif UNITY_ANDROID
			AndroidJavaObject jo = new AndroidJavaObject("com.zalvavo.insaneeagles.OnlineGameManager");
			jo.Call("getLeaderBoardDataForPlayer" );
		#endif
		
	}
	#endregion Public Methods
}
