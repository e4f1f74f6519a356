using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// In-game missions screen: shows the current missions of the eagle and lets the player give one up for coins.
/// </summary>
public class MissionStatusController : MonoBehaviour
{
	/// <summary>
	/// Why the screen is shown: before the run starts, or from the pause menu.
	/// </summary>
	public enum MissionStatusContext
	{
		GameStart,
		GamePause
	}
	
	#region Non-public Variables
	
	private const int kNumberOfMissionRows = 3;
	
	private ScreenAssetManager _assetManager;
	private GameMissionController _gameMissionController;
	private GameState _gameState;
	private MissionStatusContext _context;
	private bool _isActive;
	
	#endregion
	
	#region Public Properties
	
	public UIPanel CurrentPanel;
	
	public UITweener CurrentScreenAnimation;
	
	// One item per mission row (3: the eagle has up to three current missions).
	public UILabel[] MissionDescriptionLabels;
	public UILabel[] MissionProgressLabels;
	public UILabel[] MissionGiveUpCoinsLabels;
	public GameObject[] MissionCompleteMarkers;
	public UIButton[] MissionGiveUpButtons;
	
	// Coins of the current eagle (what a give-up is paid with)
	public UILabel CoinsLabel;
	
	#endregion
	
	#region Public Events
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	public event EventHandler<EagleProfileUpdatedEventArgs> EagleProfileUpdated;
	
	#endregion
	
	#region Unity lifecycle
	
	void Start()
	{
		CurrentPanel.alpha = 0f;
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_gameMissionController = GameMissionController.GetSharedInstance();
		_gameState = AppController.GetSharedInstance().GameState;
	}
	
	void OnDestroy()
	{
		_assetManager.UnLoadAssetsForScreen(UIScreen.MissionStatus, false);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	
	#endregion
	
	#region Public Methods
	
	public void Show(MissionStatusContext context)
	{
		_context = context;
		StartCoroutine(_show());
	}
	
	public void Hide()
	{
		StartCoroutine(_hide());
	}
	
	#endregion
	
	#region Button Events
	
	public void CloseButtonSelected()
	{
		if (_isActive)
		{
			_isActive = false;
			ScreenDismissedEventArgs args = new ScreenDismissedEventArgs();
			args.Context = _context;
			OnScreenDismissed(args);
		}
	}
	
	public void Mission1GiveUpButtonSelected()
	{
		GiveUpMission(0);
	}
	
	public void Mission2GiveUpButtonSelected()
	{
		GiveUpMission(1);
	}
	
	public void Mission3GiveUpButtonSelected()
	{
		GiveUpMission(2);
	}
	
	#endregion
	
	#region Protected Methods
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs args)
	{
		if (ScreenDismissed != null)
		{
			ScreenDismissed(this, args);
		}
	}
	
	protected void OnEagleProfileUpdated(EagleProfileUpdatedEventArgs args)
	{
		if (EagleProfileUpdated != null)
		{
			EagleProfileUpdated(this, args);
		}
	}
	
	#endregion
	
	#region Non-public Methods
	
	/// <summary>
	/// Gives up the mission of a row: its GiveUpCoins are taken from the current eagle and
	/// GameMissionController replaces the mission with a new one.
	/// </summary>
	/// <param name="index">Row index.</param>
	private void GiveUpMission(int index)
	{
		List<GameMissionStatus> missions = _gameMissionController.GetCurrentMissions();
		if (!_isActive || index >= missions.Count || !CanGiveUpMission(missions[index]))
		{
			return;
		}
		
		EagleProfile eagleProfile = _gameState.CurrentEagleProfile;
		eagleProfile.Coins -= missions[index].Mission.GiveUpCoins;
		_gameMissionController.GiveUpMission(missions[index].Mission.MissionId);
		
		EagleProfileUpdatedEventArgs args = new EagleProfileUpdatedEventArgs();
		args.EagleProfile = eagleProfile;
		OnEagleProfileUpdated(args);
		
		LoadMissions();
	}
	
	/// <summary>
	/// A mission can be given up before the run starts only: giving up saves and drops the missions
	/// completed so far (GameMissionController.UpdateMissionsForEagleProfile), which during a run would
	/// lose their rewards and the progress of one-round missions.
	/// </summary>
	private bool CanGiveUpMission(GameMissionStatus missionStatus)
	{
		return _context == MissionStatusContext.GameStart
			&& !missionStatus.IsComplete
			&& _gameState.CurrentEagleProfile.Coins >= missionStatus.Mission.GiveUpCoins;
	}
	
	private void LoadMissions()
	{
		List<GameMissionStatus> missions = _gameMissionController.GetCurrentMissions();
		for (int i = 0; i < kNumberOfMissionRows; i++)
		{
			// A row without a mission is blank
			GameMissionStatus m = i < missions.Count ? missions[i] : null;
			MissionDescriptionLabels[i].text = m != null ? m.Mission.Description : string.Empty;
			MissionProgressLabels[i].text = m != null ? m.GetProgressString() : string.Empty;
			MissionGiveUpCoinsLabels[i].text = m != null ? m.Mission.GiveUpCoins.ToString() : string.Empty;
			MissionCompleteMarkers[i].SetActive(m != null && m.IsComplete);
			MissionGiveUpButtons[i].isEnabled = m != null && CanGiveUpMission(m);
		}
		CoinsLabel.text = _gameState.CurrentEagleProfile.Coins.ToString();
	}
	
	private IEnumerator _show()
	{
		_isActive = false;
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MissionStatus, 1, false));
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		LoadMissions();
		CurrentPanel.gameObject.SetActive(true);
		CurrentScreenAnimation.PlayForward();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		_isActive = true;
	}
	
	private IEnumerator _hide()
	{
		_isActive = false;
		CurrentScreenAnimation.PlayReverse();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		CurrentPanel.gameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(UIScreen.MissionStatus, false);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	
	#endregion
}
