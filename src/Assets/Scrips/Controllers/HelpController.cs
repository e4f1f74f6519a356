/*
 * Shows a paged help screen with Next and Previous arrows, a Close button and a Tutorial button.
 * _Show loads two asset sets, waits _animDelay, starts the fade-in and enables input straight
 * away, showing page 0. Each page turn runs as a coroutine that clears _isActive and restores it
 * after _kHelpPageDelay, so taps within half a second of a turn are ignored. Close and Tutorial
 * both start Hide; Close raises ScreenDismissed while Tutorial raises TutorialModeSelected
 * instead. _Hide and OnDestroy unload both asset sets.
 */
using UnityEngine;
using System.Collections;

public class HelpController : MonoBehaviour {
	
	#region Members
	private ScreenAssetManager	_assetManager;
	private int					_currentDisplayedPageIndex;
	private int					_maxNumberOfPages;
	private bool				_isActive;
	private TweenAlpha 			_tweenAlpha;
	/// <summary>
	/// Assigned to the TweenAlpha duration in Start, and _Hide waits this long before deactivating,
	/// so the fade-out and deactivation stay in step.
	/// </summary>
	private float 				_animDuration = 0.2f;
	private float 				_animDelay = 0.2f;
	
	/// <summary>
	/// Input lockout after each page turn.
	/// </summary>
	private float 				_kHelpPageDelay = 0.5f;
	#endregion
	//-------------------------------------
	#region UI Members
	public GameObject HelpPanelGameObject;
	
	public UIButton PreviousButton;
	public UIButton NextButton;
	public GameObject [] PageList;
	#endregion
	//---------------------------------------
	#region Event Handling
	
	public event System.EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	public event System.EventHandler<System.EventArgs> TutorialModeSelected;
	
	#endregion
	// -------------------------------------------
	#region MonoBehaviour
	
	void Start() {
		HelpPanelGameObject.SetActive(false);
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_maxNumberOfPages = PageList.Length;
		_tweenAlpha = (TweenAlpha)HelpPanelGameObject.GetComponent("TweenAlpha");
		// Overrides whatever duration the tween component was set up with.
		_tweenAlpha.duration = _animDuration;
		UIPanel uip = (UIPanel) HelpPanelGameObject.GetComponent("UIPanel");
		uip.alpha = 0f;
	}
	#endregion
	// -------------------------------------------
	#region Public Methods
	
	public void NextButtonSelected() {
		if(_isActive) {
			_isActive = false;
			StartCoroutine(_NextButtonSelected());
		}
	}
	
	/// <summary>
	/// Example with 3 pages at index 1: move to 2, which is at least 2, so Next is disabled; the
	/// clamp keeps the index in range if this runs on the last page.
	/// </summary>
	private IEnumerator _NextButtonSelected() {
		PageList[_currentDisplayedPageIndex].SetActive(false);
		_currentDisplayedPageIndex++;
		PreviousButton.isEnabled = true;
		if(_currentDisplayedPageIndex >= _maxNumberOfPages - 1) {
			NextButton.isEnabled = false;
			_currentDisplayedPageIndex = _maxNumberOfPages-1;
		}
		else {
			NextButton.isEnabled = true;
		}
		PageList[_currentDisplayedPageIndex].SetActive(true);
		yield return new WaitForSeconds(_kHelpPageDelay);
		_isActive = true;
	}
	
	public void PreviousButtonSelected() {
		if(_isActive) {
			_isActive = false;
			StartCoroutine(_PreviousButtonSelected());
		}
	}
	
	private IEnumerator _PreviousButtonSelected() {
		PageList[_currentDisplayedPageIndex].SetActive(false);
		_currentDisplayedPageIndex--;
		NextButton.isEnabled = true;
		// Mirrors the Next case: reaching or passing 0 disables Previous and pins the index at 0.
		if(_currentDisplayedPageIndex <= 0) {
			PreviousButton.isEnabled = false;
			_currentDisplayedPageIndex = 0;
		}
		else {
			PreviousButton.isEnabled = true;
		}
		PageList[_currentDisplayedPageIndex].SetActive(true);
		yield return new WaitForSeconds(_kHelpPageDelay);
		_isActive =  true;
	}
	
	public void CloseButtonSelected() {
		if(_isActive) {
			_isActive = false;
			Hide();
			OnScreenDismissed();
		}	
	}
	
	public void TutorialButtonSelected() {
		if(_isActive) {
			_isActive = false;
			Hide();
			OnTutorialModeSelected();
		}
	}
	
	protected void OnScreenDismissed() {
		if(ScreenDismissed != null) {
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.Help;
			ScreenDismissed(this, e);
		}
	}
	
	protected void OnTutorialModeSelected() {
		if(TutorialModeSelected != null) {
			TutorialModeSelected(this, System.EventArgs.Empty);
		}
	}
	
	#endregion
	// --------------------------------------------
	#region Coroutines
	
	public void Show() {
		StartCoroutine(_Show());
	}
	
	private IEnumerator _Show() {
		_currentDisplayedPageIndex = 0;
		// The common set is loaded before the help set, and both are released in _Hide and
		// OnDestroy.
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.CommonAssetSet2));
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.Help));
		yield return new WaitForSeconds(_animDelay);
		// Unlike the page turns, _isActive becomes true without waiting, so buttons respond during
		// the fade-in.
		_tweenAlpha.PlayForward();
		HelpPanelGameObject.SetActive(true);
		int i=0;
		while(i < _maxNumberOfPages){
			PageList[i].SetActive(false);
			i++;
		}
		PageList[_currentDisplayedPageIndex].SetActive(true);
		PreviousButton.isEnabled =false;
		// Next is enabled even with a single page; a tap then goes to index 1 and is clamped back
		// to 0 with Next disabled.
		NextButton.isEnabled = true;
		_isActive = true;
		
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	private IEnumerator _Hide() {
		_isActive = false;
		_tweenAlpha.PlayReverse();
		// Waits _animDuration rather than reading the tween, which matches because Start copies it
		// into the tween.
		yield return new WaitForSeconds(_animDuration);
		HelpPanelGameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(UIScreen.CommonAssetSet2);
		_assetManager.UnLoadAssetsForScreen(UIScreen.Help);
	}
	
	#endregion
	// ---------------------------------------------
	#region Private Methods

	void OnDestroy() {
		_assetManager.UnLoadAssetsForScreen(UIScreen.CommonAssetSet2);
		_assetManager.UnLoadAssetsForScreen(UIScreen.Help);
	}
	
	#endregion
}
