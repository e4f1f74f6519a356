/*
 * Shows the stored multiplayer game results in a scrollable grid. Show destroys the rows built on
 * the last visit; _Show then loads assets and fonts, fills the score label and builds one
 * HistoryGridItem per record read from PersistenceManager. It plays the screen tween and enables
 * input once its duration has passed. The scroll buttons move _selectedIndex by one row, and
 * RefreshButtonStatus recomputes both buttons and springs the panel to that row's offset. Close
 * raises ScreenDismissed for MultiPlayerHistory, and _Hide fades out and unloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class HistoryController : MonoBehaviour {
	
	public UIPanel CurrentPanel;
	
	public UITweener CurrentScreenAnimation;
	
	public UIGrid Grid;
	
	public HistoryGridItem HistoryGridItem;
	
	public UIButton ScrollUP;
	
	public UIButton ScrollDown;
	
	public SpringPanel SpringPanel;
	
	/// <summary>
	/// Used with _count to decide whether scrolling down still reveals another row.
	/// </summary>
	private const int kMaximumNumberOfItemsVisible = 2;
	
	private bool _isActive;
	
	/// <summary>
	/// Row scrolled to the top; the panel offset is this times the grid's cell height.
	/// </summary>
	private int _selectedIndex;
	
	private ScreenAssetManager _screenAssetManager;
	
	/// <summary>
	/// Number of records read by the last LoadGridData.
	/// </summary>
	private int _count;
	
	public UILabel MultiplayerScoreLabel;
	
	/// <summary>
	/// Rows created by LoadGridData, kept so the next Show can destroy them.
	/// </summary>
	List<HistoryGridItem> ItemList;

	#region Event_handling
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if(ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
	#endregion
	
	
	
	void Start() {
		CurrentPanel.alpha = 0f;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
		ItemList = new List<HistoryGridItem>();
	}
	
	void OnDestroy() {
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.History);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
	}
	

	public void Show() {
		Grid.GetChildList().Clear();
		
		for(int i=0; i<ItemList.Count; i++)
		{
			// DestroyImmediate removes the old rows within this call rather than at the end of the
			// frame, before new rows are added.
			DestroyImmediate(ItemList[i].gameObject);
		}
		ItemList.Clear();
		StartCoroutine(_Show());
		
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	public void ScrollUPButtonClicked() {
		if(_isActive) {   	
			_selectedIndex--;
			RefreshButtonStatus();
		}
	}
	
	public void ScrollDownButtonClicked() {
		
		if(_isActive) {	
			_selectedIndex++;
			RefreshButtonStatus();
		}
	}

	public void CloseButtonClicked() {
		// Only raises the event; _isActive stays set and the panel stays visible until Hide is
		// called.
		if(_isActive) {	
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.MultiPlayerHistory;
			OnScreenDismissed(e);
		}
	}
	#region Coroutines
	
	private IEnumerator _Show() {
		_isActive = false;
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.History));
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow16);
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.LoadFont(ScreenFont.HelveticaRedFont20);
		MultiplayerScoreLabel.text = AppController.GetSharedInstance().GameState.MultiplayerScore.ToString();
		CurrentPanel.gameObject.SetActive(true);
		LoadGridData();
		CurrentScreenAnimation.PlayForward();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		_isActive = true;
		
	}

	
	private IEnumerator _Hide() {
		_isActive = false;
		CurrentScreenAnimation.PlayReverse();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		CurrentPanel.gameObject.SetActive(false);
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.History);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
	}
	
	private void LoadGridData()
	{
		MultiPlayerGameResult [] Records = PersistenceManager.GetMultiPlayerGameResultList();
		_count = Records.Length;
		if(_count > 0)
		{
			for(int i=0; i<Records.Length; i++)
			{
				// Each row is created at the grid, reparented, has its scale and local position
				// reset, then registered; repositionNow at the end lays them out.
				HistoryGridItem Item = (HistoryGridItem)Instantiate(this.HistoryGridItem, Grid.transform.position, Quaternion.identity);
				ItemList.Add(Item);
				Item.transform.parent = Grid.transform;
				Item.transform.localScale = Vector3.one;
				Item.transform.localPosition = Vector3.zero;
				Grid.AddChild(Item.transform);
				//winner
				Item.WinnerDetails.PlayerName.text = Records[i].Player1Name;
				Item.WinnerDetails.DifficultyLevel.text =((int)Records[i].Player1DifficultyLevel).ToString();
				// The eagle type value is a 1-based index into EagleType: a value of 2 activates
				// element 1. Environment below follows the same rule.
				Item.WinnerDetails.EagleType[(int)Records[i].Player1EagleType - 1].SetActive(true);

				//loser
				Item.LooserDetails.PlayerName.text = Records[i].Player2Name.ToString();
				Item.LooserDetails.DifficultyLevel.text = ((int)Records[i].Player2DifficultyLevel).ToString();
				Item.LooserDetails.EagleType[(int)Records[i].Player2EagleType - 1].SetActive(true);

				//mode
				Item.PlayedMode.text = Records[i].ChallengeType.ToString();
				Item.Enviournment[(int)Records[i].Environment - 1].SetActive(true);				
				//coins
				Item.CoinRewards.text = Records[i].CoinRewards.ToString();
				//xp
				Item.XPRewards.text = Records[i].XPRewards.ToString();
			}	
		}
		// Every load starts scrolled to the top.
		_selectedIndex = 0;
		RefreshButtonStatus();	
		Grid.repositionNow = true;
	}
	
	private void RefreshButtonStatus()
	{
		
		ScrollUP.isEnabled= false;	
		ScrollDown.isEnabled = false;
		
		if (_selectedIndex >= 1) 
		{
			ScrollUP.isEnabled= true;			
		}
		
		// Example with 5 records: Down stays enabled up to index 3 and scrolls to at most 4; with
		// 0 or 1 record it is never enabled.
		if(_selectedIndex <= (_count - kMaximumNumberOfItemsVisible)) {
			ScrollDown.isEnabled= true;	
		}
		// Enabling SpringPanel starts the animated move to the new target.
		SpringPanel.target = new Vector3(0, _selectedIndex*Grid.cellHeight, 0);
		SpringPanel.enabled = true;
	}
    #endregion
}


/// <summary>
/// Serializable so the inspector can assign one player's labels and eagle objects inside each
/// HistoryGridItem.
/// </summary>
[Serializable]
public class PlayerDetails
{
	[SerializeField]
	public UILabel PlayerName;
	[SerializeField]
	public UILabel DifficultyLevel;
	[SerializeField]
	public GameObject[] EagleType;
}
