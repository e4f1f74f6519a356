/*
 * Field-only classes shaped to receive JSON data: local player authentication state and alias,
 * connected players' data, and one leaderboard entry's player, score and rank.
 */
using UnityEngine;
using LitJson;

#region NS classes

#region parse json data


public class IELocalPlayerDataJson
{
	public bool IsAuthenticated;
	public string PlayerAlias;
	public ConnectedPlayerData[] LocalPlayerData;
}

public class IEConnectedPlayersDataJson
{
	public ConnectedPlayerData[] ConnectedPlayersData;
}

public class IELeaderboardData
{
	public string playerId;
	public string score;
	public int rank;
}

#endregion


#endregion
