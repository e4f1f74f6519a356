/*
 * Offers the player a rewarded ad video and grants 200 coins when it is watched to the end. Show
 * loads the screen's assets and two fonts, resets the panel to its confirmation view, fades it in
 * and only then sets _isActive, which gates every button handler and the ad result callback. A
 * finished ad adds the coins to the current profile, saves it and swaps to the reward view. A
 * skipped or failed ad, or no ad being ready, raises ScreenDismissed instead. Hide clears the
 * flag, fades out and unloads what Show loaded; the dismissal handlers only raise the event and
 * leave hiding to the caller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class EarnCoinsController : MonoBehaviour {
	
	#region Members
	
	public UIPanel 		EarnCoinsScreenPanel;
	
	public UILabel		ConfirmationMessageLabel;
	
	public UILabel		RewardMessageLabel;
	
	public GameObject	ConfirmationScreen;
	
	public GameObject	RewardsScreen;
	
	/// <summary>
	/// True only from the end of the fade-in in _Show until a dismissal or _Hide; while false, taps
	/// and late ad results are ignored.
	/// </summary>
	private bool				_isActive;
	private TweenAlpha 			_tweenAlpha;
	private ScreenAssetManager 	_assetManager;
	private GameState			_gameState;
	#endregion
	//	---------------------------------------
	#region Event Handling
	
	public event System.EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	#endregion
	// -------------------------------------------
	#region MonoBehaviour
	
	void Start() {
		EarnCoinsScreenPanel.gameObject.SetActive(false);
		// Starts fully transparent so the forward play of the TweenAlpha in _Show fades it in from
		// zero.
		EarnCoinsScreenPanel.alpha = 0f;
		_assetManager = ScreenAssetManager.GetSharedInstance();
		_gameState = AppController.GetSharedInstance().GameState;
		_tweenAlpha = (TweenAlpha) EarnCoinsScreenPanel.gameObject.GetComponent("TweenAlpha");
	}
	
	void Update() {
		if(!_isActive) {
			return;
		}
	}
	
	void OnDestroy() {
		// Releases the same screen assets and fonts that _Show loads, covering destruction while
		// the panel is still shown.
		_assetManager.UnLoadAssetsForScreen(UIScreen.EarnCoins);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
	}
	
	#endregion
	// ------------------------------------------
	#region Events
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if(ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
	
	#endregion
	// ----------------------------------
	#region Public Methods
	
	public void Show() {
		StartCoroutine(_Show());
	}
	
	public void Hide() {
		StartCoroutine(_Hide());
	}
	
	/// <summary>
	/// Clearing _isActive first means a second tap raises ScreenDismissed only once; the panel
	/// itself stays visible until something calls Hide.
	/// </summary>
	public void ConfirmationCloseButtonSelected() {
		if(!_isActive) {
			return;
		}
		_isActive = false;
		ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
		e.ScreenItem = ScreenItem.EarnCoins;
		OnScreenDismissed(e);
	}
	
	public void RewardCloseButtonSelected() {
		if(!_isActive) {
			return;
		}
		_isActive = false;
		ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
		e.ScreenItem = ScreenItem.EarnCoins;
		OnScreenDismissed(e);
	}
	
	public void EarnCoinsButtonSelected() {
		if(!_isActive)
		{
			return;
		}
		
		// When no ad is ready, the flow is treated as an uncompleted view, so the screen is
		// dismissed without a reward.
		if(Advertisement.isReady()) {
		    ShowOptions opts = new ShowOptions();
		    // Skipped and Failed both map to false, so only a Finished result pays out.
		    opts.resultCallback = delegate(ShowResult result) {			              
		        switch(result) {
		            case ShowResult.Finished:
		                OnAdVideoCompleted(true);
						break;
		            case ShowResult.Skipped: 
						OnAdVideoCompleted(false);
						break;
		            case ShowResult.Failed:
						OnAdVideoCompleted(false);
						break;
		        }
		    };
		    Advertisement.Show(null, opts);
		}
		else {
			OnAdVideoCompleted(false);
		}
	}
	
	private void OnAdVideoCompleted(bool completed) {
		
		// If a close or Hide cleared _isActive while the ad played, the result is dropped and no
		// coins are granted.
		if(!_isActive) {
			return;
		}
		
		// Example: a profile with 150 coins becomes 350 and is saved at once; _isActive stays true
		// so RewardCloseButtonSelected can then dismiss.
		if(completed) {
		
			_gameState.CurrentEagleProfile.Coins += 200;
			PersistenceManager.SaveEagleProfile(_gameState.CurrentEagleProfile);
			ConfirmationScreen.SetActive(false);
			RewardsScreen.SetActive(true);
		}
		else {
			_isActive = false;
			ScreenDismissedEventArgs e = new ScreenDismissedEventArgs();
			e.ScreenItem = ScreenItem.EarnCoins;
			OnScreenDismissed(e);
		}
	}
	
	#endregion
	// ---------------------------------------
	#region Coroutines
	
	private IEnumerator _Show() {
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.EarnCoins));
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont24);
		// Resets to the confirmation view on every show, since a previous visit may have ended on
		// the reward view.
		ConfirmationScreen.SetActive(true);
		RewardsScreen.SetActive(false);
		
		EarnCoinsScreenPanel.gameObject.SetActive(true);
		_tweenAlpha.PlayForward();
		yield return new WaitForSeconds(_tweenAlpha.duration);
		_isActive = true;
	}
	
	private IEnumerator _Hide() {
		// Cleared before the fade-out so taps during the reverse tween do nothing.
		_isActive = false;
		_tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(_tweenAlpha.duration);
		EarnCoinsScreenPanel.gameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(UIScreen.EarnCoins);
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
	}
	#endregion
}
