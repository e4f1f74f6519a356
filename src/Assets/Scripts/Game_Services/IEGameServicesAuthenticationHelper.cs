using UnityEngine;
using LitJson;

#region NS classes

#region parse json data


public class IELocalPlayerDataJson
{
	public bool IsAuthenticated;
	public string PlayerAlias;
	public IEConnectedPlayerData[] LocalPlayerData;
}

public class IEConnectedPlayersDataJson
{
	public IEConnectedPlayerData[] ConnectedPlayersData;
}

#endregion


#endregion
