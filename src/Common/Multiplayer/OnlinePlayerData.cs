/// <summary>
/// Record kept by the manager for each opponent, keyed by player id. The id and name come from the
/// connected-players JSON, and the eagle type and difficulty come as raw bytes from InitPlayerData
/// messages. HasLeftGame and IsKilled start false.
/// </summary>
public class OnlinePlayerData
{
	private string _playerId;
	private string _playerName;
	private byte _eagleType;
	private byte _difficultyLevel;
	private bool _hasLeftGame;
	private bool _isKilled;
	
	public OnlinePlayerData()
	{
	}
	
	public string PlayerId 
	{
		get { return _playerId;}
		set { _playerId = value;}
	}
	
	public string PlayerName 
	{
		get { return _playerName;}
		set { _playerName = value;}
	}
	
	public byte EagleType 
	{
		get { return _eagleType;}
		set { _eagleType = value;}
	}
	
	public byte DifficultyLevel 
	{
		get { return _difficultyLevel;}
		set { _difficultyLevel = value;}
	}

	public bool HasLeftGame {
		get { return _hasLeftGame;}
		set { _hasLeftGame = value;}
	}

	public bool IsKilled {
		get { return _isKilled;}
		set { _isKilled = value;}
	}
}
