/*
 * Holds one history row's labels and objects, which HistoryController fills from a stored result.
 */
using UnityEngine;
public class HistoryGridItem : MonoBehaviour {
	
	public PlayerDetails WinnerDetails;
	
	public PlayerDetails LooserDetails;
		
	public GameObject[] Enviournment;

	public UILabel Date;
	
	public UILabel PlayedMode;
	
	public UILabel CoinRewards;
	
	public UILabel XPRewards;
	
}
