/*
 * Runs the settings screen. Show loads the screen's assets and font, copies the shared game
 * settings into the sliders and toggles, opens the General tab and fades the panel in; Hide fades
 * it out and unloads the same assets. Control callbacks write back into the shared
 * GameSettingsData object, and the volume sliders also call the audio controller. The _isActive
 * flag is true only from the end of the fade-in until Hide starts, and it gates every write-back,
 * so values set while the screen is being filled or faded do not change settings. Closing hides
 * the screen and then raises ScreenDismissed with the Settings item.
 */
using UnityEngine;
using System;
using System.Collections;

public class SettingsController : MonoBehaviour
{
	public UIPanel SettingsScreenPanel;
	public GameObject GeneralSettingsTabGameObject;
	public GameObject ControlsSettingsTabGameObject;
	public UIToggle VFXLowTab;
	public UIToggle VFXMediumTab;
	public UIToggle VFXHighTab;
	public UIToggle TiltTab;
	public UIToggle TouchTab;
	public UISlider TouchSensitivitySlider;
	public UISlider TiltSensitivitySlider;
	public UISlider SFXSlider;
	public UISlider MusicSlider;
	public UIToggle GeneralTab;
	public UIToggle ControlsTab;

	private ScreenAssetManager _assetManager;
	private AudioController _audioController;
	private bool _isActive;
	/// <summary>
	/// One args instance is reused for every dismissal, so its ScreenItem is overwritten on each
	/// close.
	/// </summary>
	private ScreenDismissedEventArgs _screenDismissedEventArgs;
	private TweenAlpha _tweenAlpha;
	private GameSettingsData _gameSettings;

	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;

	void Start ()
	{
		_assetManager = ScreenAssetManager.GetSharedInstance ();
		_audioController = AudioController.GetSharedInstance ();
		_gameSettings = AppController.GetSharedInstance ().GameSettings;
		_screenDismissedEventArgs = new ScreenDismissedEventArgs();
		_tweenAlpha = (TweenAlpha)SettingsScreenPanel.gameObject.GetComponent ("TweenAlpha");
		// Starting at alpha 0 lets the first PlayForward in _show fade the panel in from
		// invisible.
		SettingsScreenPanel.alpha = 0;
	}

	void OnDestroy ()
	{
		// Unloads the Settings assets and font on destruction, whether or not Hide has already
		// unloaded them.
		_assetManager.UnLoadAssetsForScreen (UIScreen.Settings);
		_assetManager.UnLoadFont (ScreenFont.HelveticaRedFont20);
	}

	private void HandleTabSelection (SettingsTab selectedTab)
	{
		if (selectedTab == SettingsTab.General) {
			GeneralTab.Set (true);
			ControlsTab.Set (false);
			GeneralSettingsTabGameObject.SetActive (true);
			ControlsSettingsTabGameObject.SetActive (false);
		} else {
			GeneralTab.Set (false);
			ControlsTab.Set (true);
			GeneralSettingsTabGameObject.SetActive (false);
			ControlsSettingsTabGameObject.SetActive (true);
		}
	}

	public void Show ()
	{
		StartCoroutine (_show ());
	}

	private IEnumerator _show ()
	{
		// Waits for the screen's assets to finish loading before any control is filled or the
		// panel is shown.
		yield return StartCoroutine (_assetManager.LoadAssetsForScreen (UIScreen.Settings));
		_assetManager.LoadFont (ScreenFont.HelveticaRedFont20);
		TouchSensitivitySlider.value = _gameSettings.TouchSensitivity;
		TiltSensitivitySlider.value = _gameSettings.TiltSensitivity;
		SFXSlider.value = _gameSettings.SFXVolume;
		MusicSlider.value = _gameSettings.MusicVolume;

		// A control mode other than Tilt or Touch leaves both toggles as they were, and the same
		// holds for a VFX quality outside Low, Medium and High.
		if (_gameSettings.ControlMode == GameControlMode.Tilt) {
			TiltTab.Set (true);
			TouchTab.Set (false);
		} else if (_gameSettings.ControlMode == GameControlMode.Touch) {
			TiltTab.Set (false);
			TouchTab.Set (true);
		}

		if (_gameSettings.VFXQuality == GameVFXQuality.Low) {
			VFXLowTab.Set (true);
			VFXMediumTab.Set (false);
			VFXHighTab.Set (false);
		} else if (_gameSettings.VFXQuality == GameVFXQuality.Medium) {
			VFXLowTab.Set (false);
			VFXMediumTab.Set (true);
			VFXHighTab.Set (false);
		} else if (_gameSettings.VFXQuality == GameVFXQuality.High) {
			VFXLowTab.Set (false);
			VFXMediumTab.Set (false);
			VFXHighTab.Set (true);
		}

		// Every Show opens on the General tab, whatever tab was active when the screen was last
		// hidden.
		GeneralTab.Set (true);
		ControlsTab.Set (false);
		GeneralSettingsTabGameObject.SetActive (true);
		ControlsSettingsTabGameObject.SetActive (false);
		SettingsScreenPanel.gameObject.SetActive (true);
		_tweenAlpha.PlayForward ();
		yield return new WaitForSeconds (_tweenAlpha.duration);
		_isActive = true;
	}

	public void GeneralSettingsTabSelected ()
	{
		HandleTabSelection (SettingsTab.General);
	}

	public void ControlsSettingsTabSelected ()
	{
		HandleTabSelection (SettingsTab.Controls);
	}

	public void CloseButtonSelected ()
	{
		Hide ();
		_screenDismissedEventArgs.ScreenItem = ScreenItem.Settings;
		OnScreenDismissed(_screenDismissedEventArgs);
	}

	public void Hide ()
	{
		StartCoroutine (_hide ());
	}

	private IEnumerator _hide ()
	{
		_isActive = false;
		_tweenAlpha.PlayReverse ();
		yield return new WaitForSeconds (_tweenAlpha.duration);
		SettingsScreenPanel.gameObject.SetActive (false);
		_assetManager.UnLoadAssetsForScreen (UIScreen.Settings);
		_assetManager.UnLoadFont (ScreenFont.HelveticaRedFont20);
	}

	public void VFXQualityLowSelected ()
	{
		// Checking the toggle's own value means only a toggle that is now on writes its quality; a
		// call made while it is off changes nothing.
		if (_isActive && VFXLowTab.value) {
			_gameSettings.VFXQuality = GameVFXQuality.Low;
		}
	}

	public void VFXQualityMediumSelected ()
	{
		if (_isActive && VFXMediumTab.value) {
			_gameSettings.VFXQuality = GameVFXQuality.Medium;
		}
	}

	public void VFXQualityHighSelected ()
	{
		if (_isActive && VFXHighTab.value) {
			_gameSettings.VFXQuality = GameVFXQuality.High;
		}
	}

	public void TouchControlToggleSelected ()
	{
		if (_isActive) {

			// Reads TiltTab whichever toggle raised the call: tilt on means Tilt, anything else
			// means Touch.
			if (TiltTab.value) {
				_gameSettings.ControlMode = GameControlMode.Tilt;
			} else {
				_gameSettings.ControlMode = GameControlMode.Touch;
			}
		}
	}

	public void TiltSensitivitySliderSelected ()
	{
		if (_isActive) {
			_gameSettings.TiltSensitivity = TiltSensitivitySlider.value;
		}
	}

	public void TouchSensitivitySliderSelected ()
	{
		if (_isActive) {
			_gameSettings.TouchSensitivity = TouchSensitivitySlider.value;
		}
	}

	public void SFXSliderSelected ()
	{
		if (_isActive) {
			_gameSettings.SFXVolume = SFXSlider.value;
			_audioController.UpdateSFXVolume ();
		}
	}

	public void MusicsliderSelected ()
	{
		if (_isActive) {
			_gameSettings.MusicVolume = MusicSlider.value;
			_audioController.UpdateMusicVolume ();
		}
	}

	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if (ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}
}
