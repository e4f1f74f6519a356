/*
 * Runs the multiplayer mode screen. Show loads the screen's atlas through the shared
 * ScreenAssetManager, activates the panel and plays its tween, and the buttons respond only once
 * the tween's duration has passed. Each button handler checks and clears _isActive before raising
 * its one event, so at most one choice goes out per showing, and the listener decides what
 * follows. Hide plays the tween backwards, deactivates the panel and releases the atlas; OnDestroy
 * releases it once more.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Screen where the player picks a multiplayer challenge (time trial or high score) or opens the multiplayer history.
/// </summary>
public class MultiPlayerModeSelectionController : MonoBehaviour {
	
	public UIPanel CurrentPanel;
	
	public UITweener CurrentScreenAnimation;
	
	/// <summary>
	/// Set only when the show tween has finished. Show, Hide and the first button press clear it,
	/// so every later press does nothing until the next Show.
	/// </summary>
	private bool _isActive;
	
	private ScreenAssetManager _screenAssetManager;
	
	#region Event_handling
	
	public event EventHandler<MultiPlayerModeSelectedEventArgs> MultiPlayerModeSelected;
	
	public event EventHandler<EventArgs> HistoryOptionSelected;
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	protected void OnMultiPlayerModeSelected(MultiPlayerModeSelectedEventArgs args) {
		if(MultiPlayerModeSelected != null) {
			MultiPlayerModeSelected(this, args);
		}
	}
	
	protected void OnHistoryOptionSelected(EventArgs args) {
		if(HistoryOptionSelected != null) {
			HistoryOptionSelected(this, args);
		}
	}
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if(ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
	#endregion
	
	void Start() {
		// Starts fully transparent, so nothing is drawn before Show.
		CurrentPanel.alpha = 0f;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
	}
	
	void OnDestroy() {
		// When _Hide has already released the atlas, its count is zero and this call unloads
		// nothing more.
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.MultiPlayerMode);
	}
	
	#region Public Methods
	
	public void Show() {
		StartCoroutine(_Show());
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	public void TimeTrialChallengeButtonSelected() {
		SelectMultiPlayerMode(MultiplayerMode.TimeTrialChallenge);
	}
	
	public void HighScoreChallengeButtonSelected() {
		SelectMultiPlayerMode(MultiplayerMode.HighScoreChallenge);
	}
	
	public void HistoryButtonSelected() {
		if(_isActive) {
			_isActive = false;
			OnHistoryOptionSelected(EventArgs.Empty);
		}
	}
	
	public void CloseButtonSelected() {
		if(_isActive) {
			_isActive = false;
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.MultiPlayerModeSelection;
			OnScreenDismissed(e);
		}
	}
	#endregion
	
	private void SelectMultiPlayerMode(MultiplayerMode mode) {
		if(_isActive) {
			_isActive = false;
			MultiPlayerModeSelectedEventArgs e = new MultiPlayerModeSelectedEventArgs();
			e.SelectedMultiPlayerMode = mode;
			OnMultiPlayerModeSelected(e);
		}
	}
	
	#region Coroutines
	
	private IEnumerator _Show() {
		_isActive = false;
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.MultiPlayerMode));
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
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.MultiPlayerMode);
	}
	#endregion
}
