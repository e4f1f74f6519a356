/*
 * Drives the My Eagles screen. Show first tries to level up the current eagle from its XP; if the
 * eagle level rose, it raises EagleLevelChanged instead of showing anything. Otherwise _Show loads
 * the screen atlas and a font through the shared ScreenAssetManager, fills the per-eagle labels,
 * activates the panel and plays its tween, then enables the buttons. Button handlers act only
 * while _isActive, and the current profile is read through the GameState reference taken from
 * AppController in Start.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// "My Eagles" screen: lists the five eagle profiles, switches the current one, goes to the coin packs
/// and levels the current eagle up with the XP it has earned.
/// </summary>
public class MyEaglesController : MonoBehaviour {
	
	public UIPanel CurrentPanel;
	
	public UITweener CurrentScreenAnimation;
	
	// One label per eagle (5), in EagleType order: BaldEagle, HarpyEagle, EuropeWhiteTailedEagle, CrownedEagle, AsianStellersEagle.
	public UILabel[] LevelLabels;
	
	public UILabel[] XPLabels;
	
	public UILabel[] CoinsLabels;
	
	/// <summary>
	/// True only after the show tween has ended. Dismissing the screen or going to the coin packs
	/// clears it; switching eagles does not.
	/// </summary>
	private bool _isActive;
	
	private ScreenAssetManager _screenAssetManager;
	
	private GameState _gameState;
	
	#region Event_handling
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	public event EventHandler<EagleProfileSwitchedEventArgs> EagleProfileSwitched;
	
	public event EventHandler<EventArgs> PurchaseCoinSelected;
	
	public event EventHandler<EagleLevelChangedEventArgs> EagleLevelChanged;
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if(ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
	
	protected void OnEagleProfileSwitched(EagleProfileSwitchedEventArgs args) {
		if(EagleProfileSwitched != null) {
			EagleProfileSwitched(this, args);
		}
	}
	
	protected void OnPurchaseCoinSelected(EventArgs args) {
		if(PurchaseCoinSelected != null) {
			PurchaseCoinSelected(this, args);
		}
	}
	
	protected void OnEagleLevelChanged(EagleLevelChangedEventArgs args) {
		if(EagleLevelChanged != null) {
			EagleLevelChanged(this, args);
		}
	}
	#endregion
	
	void Start() {
		CurrentPanel.alpha = 0f;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
		_gameState = AppController.GetSharedInstance().GameState;
	}
	
	void OnDestroy() {
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.MyEagles);
		// The font is counted apart from the atlas, so both are released here as in _Hide; when
		// their counts are already zero, these calls unload nothing more.
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	
	#region Public Methods
	
	public void Show() {
		// A new eagle level is shown on the level-up screen first; MenuSceneController shows
		// this screen again when the level-up screen is closed.
		if(UpdateEagleLevel()) {
			EagleLevelChangedEventArgs e = new EagleLevelChangedEventArgs();
			e.EagleProfile = _gameState.CurrentEagleProfile;
			OnEagleLevelChanged(e);
			return;
		}
		StartCoroutine(_Show());
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	public void BaldEagleButtonSelected() {
		SwitchEagleProfile(EagleType.BaldEagle);
	}
	
	public void HarpyEagleButtonSelected() {
		SwitchEagleProfile(EagleType.HarpyEagle);
	}
	
	public void EuropeWhiteTailedEagleButtonSelected() {
		SwitchEagleProfile(EagleType.EuropeWhiteTailedEagle);
	}
	
	public void CrownedEagleButtonSelected() {
		SwitchEagleProfile(EagleType.CrownedEagle);
	}
	
	public void AsianStellersEagleButtonSelected() {
		SwitchEagleProfile(EagleType.AsianStellersEagle);
	}
	
	public void PurchaseCoinsButtonSelected() {
		if(_isActive) {
			_isActive = false;
			OnPurchaseCoinSelected(EventArgs.Empty);
		}
	}
	
	public void CloseButtonSelected() {
		if(_isActive) {
			_isActive = false;
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.MyEagles;
			OnScreenDismissed(e);
		}
	}
	#endregion
	
	private void SwitchEagleProfile(EagleType eagleType) {
		// Picking the eagle already in use does nothing. Unlike the other buttons, this leaves
		// _isActive set, so more presses still go through. The profile passed on is read from
		// PersistenceManager, not from the game state.
		if(_isActive && eagleType != _gameState.CurrentEagleProfile.EagleType) {
			EagleProfileSwitchedEventArgs e = new EagleProfileSwitchedEventArgs();
			e.SelectedEagleProfile = PersistenceManager.GetEagleProfile(eagleType);
			OnEagleProfileSwitched(e);
		}
	}
	
	/// <summary>
	/// Raises the current eagle's difficulty level to the highest one whose RequiredXP its XP reaches
	/// (each level reached pays its RewardCoins), then its eagle level to the highest one whose
	/// MinimumDifficultyLevel it has reached, and saves the profile if it changed.
	/// </summary>
	/// <returns><c>true</c> if the eagle level changed.</returns>
	private bool UpdateEagleLevel() {
		EagleProfile eagleProfile = _gameState.CurrentEagleProfile;
		DifficultyLevel previousDifficultyLevel = eagleProfile.DifficultyLevel;
		EagleLevel previousEagleLevel = eagleProfile.EagleLevel;
		
		// Adding one to the enum asks for the level above the current one, and a null result means
		// there is none, which ends the loop. Example: with XP 250 and next RequiredXP values of
		// 100, 200 and 300, the eagle climbs two levels, gains both RewardCoins and stops before
		// 300.
		DifficultyLevelData nextDifficultyLevel = DifficultyLevelDataHelper.GetItemData(eagleProfile.DifficultyLevel + 1);
		while(nextDifficultyLevel != null && eagleProfile.XP >= nextDifficultyLevel.RequiredXP) {
			eagleProfile.DifficultyLevel = nextDifficultyLevel.Type;
			eagleProfile.Coins += nextDifficultyLevel.RewardCoins;
			nextDifficultyLevel = DifficultyLevelDataHelper.GetItemData(eagleProfile.DifficultyLevel + 1);
		}
		
		// Runs after the difficulty loop, so the eagle level follows the difficulty just reached,
		// possibly rising several steps at once.
		EagleLevelData nextEagleLevel = EagleLevelDataHelper.GetItemData(eagleProfile.EagleLevel + 1);
		while(nextEagleLevel != null && eagleProfile.DifficultyLevel >= nextEagleLevel.MinimumDifficultyLevel) {
			eagleProfile.EagleLevel = nextEagleLevel.Type;
			nextEagleLevel = EagleLevelDataHelper.GetItemData(eagleProfile.EagleLevel + 1);
		}
		
		if(eagleProfile.DifficultyLevel == previousDifficultyLevel && eagleProfile.EagleLevel == previousEagleLevel) {
			return false;
		}
		PersistenceManager.SaveEagleProfile(eagleProfile);
		GameMissionController.GetSharedInstance().UpdateCurrentDifficultyLevel(eagleProfile.DifficultyLevel);
		// A rise in difficulty alone is still saved and passed to GameMissionController, but it
		// returns false, so Show goes on to open this screen.
		return eagleProfile.EagleLevel != previousEagleLevel;
	}
	
	private void LoadEagleProfiles() {
		foreach(EagleType eagleType in Enum.GetValues(typeof(EagleType))) {
			// The index is the type's value minus one: the type with value 1 fills slot 0, so each
			// label array needs a slot for every EagleType value.
			int i = (int)eagleType - 1;
			// The current eagle comes from the in-memory profile, which already holds any level-up
			// UpdateEagleLevel made; the others are read from storage.
			EagleProfile eagleProfile = _gameState.CurrentEagleProfile;
			if(eagleType != eagleProfile.EagleType) {
				eagleProfile = PersistenceManager.GetEagleProfile(eagleType);
			}
			// The level column shows the difficulty level's number, not the EagleLevel.
			LevelLabels[i].text = ((int)eagleProfile.DifficultyLevel).ToString();
			XPLabels[i].text = eagleProfile.XP.ToString();
			CoinsLabels[i].text = eagleProfile.Coins.ToString();
		}
	}
	
	#region Coroutines
	
	private IEnumerator _Show() {
		// The buttons stay dead while the atlas loads and the tween plays.
		_isActive = false;
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.MyEagles));
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		// The labels are filled before the panel is activated, so its first visible frame shows
		// the current values.
		LoadEagleProfiles();
		CurrentPanel.gameObject.SetActive(true);
		CurrentScreenAnimation.PlayForward();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		_isActive = true;
	}
	
	private IEnumerator _Hide() {
		_isActive = false;
		CurrentScreenAnimation.PlayReverse();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		CurrentPanel.gameObject.SetActive(false);
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.MyEagles);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	#endregion
}
