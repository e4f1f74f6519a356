/*
 * Lets the player browse environments one at a time and pick one to play. _currentEnvironmentIndex
 * is 1-based: EnivronmentList[index - 1] is the visible entry and the index itself is cast to
 * GameEnvironment, so the enum values are expected to run from 1 to the array length. Show seeds
 * the index from the game state; _Show then loads assets, shows only that entry, sets the arrow
 * states and fades in before enabling input. Next and Previous step within 1..count and refresh
 * the lock status, which compares the profile's difficulty level to the environment's unlock
 * level. Play raises EnvironmentSelected; Close hides and raises ScreenDismissed.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentSelectionController : MonoBehaviour {
	
	#region Members
	private ScreenAssetManager	_assetManager;
	private bool				_isActive;
	/// <summary>
	/// Taken from EnivronmentList's length in Start; the upper bound of the 1-based index.
	/// </summary>
	private int					_numberOfEnvironments;
	private int 				_currentEnvironmentIndex;
	
	private TweenAlpha 			_tweenAlpha;
	
	private GameState 			_gameState;
	#endregion
	//	---------------------------------------
	#region UI Members
	public UIPanel EnvironmentSelectionPanel;
	
	public UIButton PreviousButton;
	
	public UIButton NextButton;
	
	public UIButton PlayButton;
	
	public UIButton Continue;
	
	public GameObject [] EnivronmentList;
	
	public GameObject LockScreen;
	
	public UILabel UnlockLabel;
	
	#endregion
	//	---------------------------------------
	#region Event Handling
	
	public event System.EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	/// <summary>
	/// Raised by PlayButtonSelected with the current index cast to GameEnvironment; the panel is
	/// not hidden by that handler.
	/// </summary>
	public event System.EventHandler<EnvironmentSelectedEventArgs> EnvironmentSelected;
	
	#endregion
	// -------------------------------------------
	#region MonoBehaviour
	
	void Start() {
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_gameState = AppController.GetSharedInstance().GameState;
		_numberOfEnvironments = EnivronmentList.Length;
		EnvironmentSelectionPanel.gameObject.SetActive(false);
		_tweenAlpha = (TweenAlpha) EnvironmentSelectionPanel.gameObject.GetComponent("TweenAlpha");
		EnvironmentSelectionPanel.alpha = 0f;
	}
	
	void OnDestroy() {
		_assetManager.UnLoadAssetsForScreen(UIScreen.EnvironmentSelection);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	
	#endregion
	// ------------------------------------------
	#region Events
	
	protected void OnScreenDismissed() {
		if(ScreenDismissed != null) {
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.EnvironmentSelection;
			ScreenDismissed(this, e);
		}
	}
	
	protected void OnEnvironmentSelected(EnvironmentSelectedEventArgs args) {
		if(EnvironmentSelected != null) {
			EnvironmentSelected(this, args);
		}
	}
	
	/// <summary>
	/// Example: unlock level 3 with a profile at level 2 shows the lock screen, a disabled Play or
	/// Continue button and the label "3"; at level 3 or higher it unlocks.
	/// </summary>
	private void UpdateEnivronmentLockStatus() {
		bool unLocked = false;
		int unlockLevel = GameEnvironmentDataHelper.GetItemData((GameEnvironment) _currentEnvironmentIndex).UnlockLevel;
		if((int)_gameState.CurrentEagleProfile.DifficultyLevel >= unlockLevel) {
			unLocked = true;
		}
		
		// Both buttons are hidden first so that exactly one ends up visible: Play in single
		// player, Continue in any other mode.
		PlayButton.gameObject.SetActive(false);
		Continue.gameObject.SetActive(false);
		
		if(_gameState.GamePlayMode == GamePlayMode.SinglePlayer) {
			PlayButton.gameObject.SetActive(true);
			PlayButton.isEnabled = unLocked;	
		}
		else {
			Continue.gameObject.SetActive(true);
			Continue.isEnabled = unLocked;
		}
		
		UnlockLabel.text = unlockLevel.ToString();
		if(unLocked) {
			LockScreen.SetActive(false);
		}
		else {
			LockScreen.SetActive(true);
		}
	}
	#endregion
	// ----------------------------------
	#region Public Methods
	
	public void Show() {
		// Must be set before _Show runs, because _Show indexes EnivronmentList with it.
		_currentEnvironmentIndex = (int)_gameState.Environment;
		StartCoroutine(_Show());
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	public void NextButtonSelected() {
		
		if(!_isActive) {
			return;
		}
		
		_isActive = false;
		
		EnivronmentList[_currentEnvironmentIndex-1].SetActive(false);
		// Example with 4 environments at index 4: the index stays 4, the same entry is hidden and
		// shown again, and Next remains disabled.
		if (_currentEnvironmentIndex < _numberOfEnvironments) 
		{
			_currentEnvironmentIndex+=1;
		}
		
		if (_currentEnvironmentIndex >= _numberOfEnvironments) 
		{
			NextButton.isEnabled = false;
		}
		
		// Any index reached by stepping forward is at least 2, so Previous becomes usable here.
		if (_currentEnvironmentIndex > 1) 
		{
			PreviousButton.isEnabled = true;
		}
		
		EnivronmentList[_currentEnvironmentIndex-1].SetActive(true);
		UpdateEnivronmentLockStatus();
		_isActive = true;
	}
	
	public void PreviousButtonSelected() {
		if(!_isActive) {
			return;
		}
		_isActive = false;
		
		EnivronmentList[_currentEnvironmentIndex-1].SetActive(false);
		// Mirrors NextButtonSelected: index 1 stays at 1 and keeps Previous disabled.
		if (_currentEnvironmentIndex > 1) 
		{
			_currentEnvironmentIndex-=1;
		}
		if (_currentEnvironmentIndex <= 1) 
		{
			PreviousButton.isEnabled = false;
		}
		
		if (_currentEnvironmentIndex < _numberOfEnvironments) 
		{
			NextButton.isEnabled = true;
		}
		
		EnivronmentList[_currentEnvironmentIndex-1].SetActive(true);
		UpdateEnivronmentLockStatus();
		_isActive = true;
	}
	
	public void CloseButtonSelected() {
		// Hide and the event are issued in the same call; the fade-out and unloading continue in
		// the _Hide coroutine.
		if(_isActive) {
			_isActive = false;
			Hide();
			
			OnScreenDismissed();
		}
	}
	
	public void PlayButtonSelected() {
		if(_isActive) {
			_isActive = false;
			
			OnEnvironmentSelected(new EnvironmentSelectedEventArgs(){SelectedEnvironment = (GameEnvironment) _currentEnvironmentIndex});
		}
	}
	#endregion
	// ---------------------------------------
	#region Coroutines
	
	private IEnumerator _Show() {
		
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.EnvironmentSelection));
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		// Deactivates every entry so one left visible by an earlier visit does not overlap the
		// current one.
		int i=0;
		while(i < _numberOfEnvironments){
			EnivronmentList[i].SetActive(false);
			i++;
		}
		
	
			EnivronmentList[_currentEnvironmentIndex-1].SetActive(true);
			// Both arrows start disabled and are re-enabled by bounds; with a single environment
			// both stay off.
			PreviousButton.isEnabled = false;
			NextButton.isEnabled = false;
		
		if (_currentEnvironmentIndex < _numberOfEnvironments) 
		{
			NextButton.isEnabled = true;
		}
		if (_currentEnvironmentIndex > 1) 
		{
			PreviousButton.isEnabled = true;
		}
		UpdateEnivronmentLockStatus();
		EnvironmentSelectionPanel.gameObject.SetActive(true);
		_tweenAlpha.PlayForward();
		// Input stays off until the fade-in duration has elapsed.
		yield return new WaitForSeconds(_tweenAlpha.duration);
		_isActive = true;
	}
	
	private IEnumerator _Hide() {
		_isActive = false;
		_tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(_tweenAlpha.duration);
		EnvironmentSelectionPanel.gameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(UIScreen.EnvironmentSelection);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	#endregion
}

/// <summary>
/// Carries the chosen environment to EnvironmentSelected subscribers.
/// </summary>
public class EnvironmentSelectedEventArgs : System.EventArgs {
	public GameEnvironment SelectedEnvironment
	{
		get;
		set;
	}
}
