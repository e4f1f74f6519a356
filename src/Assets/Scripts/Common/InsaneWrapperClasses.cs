/*
 * Event-argument and small holder classes through which the online game manager hands
 * authentication, connection, message and leaderboard results to its subscribers. Each class keeps
 * private fields behind properties, and most of those properties can be written after
 * construction. PlayerInvitationAcceptedEventArgs is the exception: its id can only be read. The
 * manager also reads ConnectedPlayerData arrays out of deserialized JSON.
 */
using System;

public class ConnectedPlayerData
{
	private string _playerId;
	private string _playerName;
	
	/// <summary>
	/// Starts with empty strings rather than null, so PlayerId is always a string before
	/// authentication; the manager uses it as a dictionary key, and a null key would throw.
	/// </summary>
	public ConnectedPlayerData()
	{
		_playerId = string.Empty;
		_playerName = string.Empty;
	}
	
	public ConnectedPlayerData(string playerId, string playerName)
	{
		_playerId = playerId;
		_playerName = playerName;
	}
	
	public string PlayerId
	{
		get {
			return _playerId;
		}
		
		set {
			_playerId = value;
		}
	}
	
	public string PlayerName
	{
		get {
			return _playerName;
		}
		
		set {
			_playerName = value;
		}
	}
}

public class AuthenticationChangedEventArgs : EventArgs
{
	private bool _isAuthenticated;
	
	public AuthenticationChangedEventArgs(bool isAuthenticated)
	{
		_isAuthenticated = isAuthenticated;
	}
	
	public bool IsAuthenticated
	{
		get {
			return _isAuthenticated;
		}
		
		set {
			_isAuthenticated = value;
		}
	}
}

public class PlayerInvitationAcceptedEventArgs : EventArgs
{
	private string _playerId;
	
	public PlayerInvitationAcceptedEventArgs(string playerid){
		_playerId = playerid;
	}
	
	public string PlayerId
	{
		get {return _playerId;}
	}
}

public class DataReceivedEventArgs : EventArgs
{
	/// <summary>
	/// Holds one of the MessageTypes codes, which tells a handler which class to cast Message to.
	/// </summary>
	private byte _messageType;
	/// <summary>
	/// Holds whatever Deserialize produced, which is null when the type byte matched none of its
	/// cases.
	/// </summary>
	private System.Object _message;
	
	public DataReceivedEventArgs(byte messageType, System.Object message)
	{
		_messageType = messageType;
		_message = message;
	}
	
	public byte MessageType
	{
		get {
			return _messageType;
		}
		
		set {
			_messageType = value;
		}
	}
	
	public System.Object Message
	{
		get {
			return _message;
		}
		
		set {
			_message = value;
		}
	}
}

public class PlayerDisconnectedEventArgs : EventArgs
{
	private string _disconnectedPlayerId;
	
	public PlayerDisconnectedEventArgs(string disconnectedPlayerId)
	{
		_disconnectedPlayerId = disconnectedPlayerId;
	}
	
	public string DisconnectedPlayerId
	{
		get {
			return _disconnectedPlayerId;
		}
		
		set {
			_disconnectedPlayerId = value;
		}
	}
}

public class LoadGameSelectedEventArgs : EventArgs
{	
	private bool _isHost;
	
	/// <summary>
	/// IsHost starts false and is set by the caller after construction.
	/// </summary>
	public LoadGameSelectedEventArgs()
	{
	}
	
	public bool IsHost
	{
		get {
			return _isHost;
		}
		
		set {
			_isHost = value;
		}
	}	
}
public class LeaderboardDataRetreivedEventArgs : EventArgs
{
	/// <summary>
	/// The manager sets this only when at least one entry was parsed, so subscribers never see an
	/// empty array from it.
	/// </summary>
	private LeaderboardData[] _leaderboardData;
	
	public LeaderboardDataRetreivedEventArgs()
	{
	}
	
	public LeaderboardData[] leaderboardData
	{
		get {
			return _leaderboardData;
		}
		
		set {
			_leaderboardData = value;
		}
	}	
}

public class LeaderboardDataRetreivedForPlayerEventArgs : EventArgs
{
	/// <summary>
	/// When the JSON array is empty, the manager still raises the event, carrying a LeaderboardData
	/// with default values.
	/// </summary>
	private LeaderboardData _leaderboardData;
	
	public LeaderboardDataRetreivedForPlayerEventArgs()
	{
	}
	
	public LeaderboardData leaderboardData
	{
		get {
			return _leaderboardData;
		}
		
		set {
			_leaderboardData = value;
		}
	}	
}
