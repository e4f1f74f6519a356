/*
 * Fades a pause menu panel in and out with an alpha tween and passes its button presses on to
 * subscribers as events. Awake fetches the shared asset manager. Start caches the tween and sets
 * the panel alpha to 0, so Show and Hide need both to have run first. Show activates the panel,
 * waits for the screen's assets to load and a 0.2 s delay, then fades in. Hide fades out, waits
 * out the tween, deactivates the panel and unloads the assets. ShowPausePanel skips the tween and
 * sets alpha straight to 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PauseMenuController : MonoBehaviour
{
	#region Non-public Variables
	
	private ScreenAssetManager _assetManager;	// singleton, fetched in Awake()
	private TweenAlpha _tweenAlpha;
	
	private float _animDuration						= 0.2f;
	private float _animDelay						= 0.2f;
	
	#endregion
	
	#region Public Properties
	
	// Panels
	public GameObject PauseMenuPanelGameObject;

	#endregion
	
	#region Public Events
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;	
	public event EventHandler<EventArgs> CloseSelected;
	public event EventHandler<EventArgs> MissionsSelected;
	public event EventHandler<EventArgs> SettingsSelected;
	public event EventHandler<EventArgs> QuitSelected;	
		
	#endregion	

	#region Unity lifecycle
	
	void Start()
	{
		_tweenAlpha = (TweenAlpha) PauseMenuPanelGameObject.GetComponent("TweenAlpha");		
		// The wait in _hide uses this same value, so the panel is deactivated only once the
		// reverse fade has finished.
		_tweenAlpha.duration = _animDuration;
		
		// Hide the screen - use alpha so that we can tween in and out
		UIPanel panel = (UIPanel) PauseMenuPanelGameObject.GetComponent("UIPanel");
		panel.alpha = 0.0f;
		
		
	}	
	
	void OnDestroy()
	{	
		// _hide also unloads this screen, so after a Hide the asset manager gets this unload
		// request a second time.
		_assetManager.UnLoadAssetsForScreen(UIScreen.PauseMenu, false);		
	}
	
	void Awake()
	{
		_assetManager = ScreenAssetManager.GetSharedInstance();
	}
	
	// Update is called once per frame
	void Update () 
	{	        
	}	

	#endregion
	
	#region Public Methods
	
	public void Show()
	{				
		// Set the screen to visible
		PauseMenuPanelGameObject.SetActive(true);
		
		// Show the asset
		StartCoroutine(_show());
	}
	
	private IEnumerator _show()
	{			
		// The fade does not start until the asset manager's load coroutine has finished.
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.PauseMenu, 1, false));		
		
			// Show the background
		yield return new WaitForSeconds(_animDelay);		
		
		_tweenAlpha.PlayForward();
	}	
		
	public void Hide()
	{
		// Hide the asset
		StartCoroutine(_hide());
	}
	
	public void ShowPausePanel()
	{
		// Set the panel to visible
		PauseMenuPanelGameObject.SetActive(true);
		// Show the panel - use alpha so that we can tween in and out
		UIPanel panel = (UIPanel) PauseMenuPanelGameObject.GetComponent("UIPanel");
		panel.alpha = 1.0f;
	}
	
	private IEnumerator _hide()
	{			
		_tweenAlpha.PlayReverse();
				
		yield return new WaitForSeconds(_animDuration);		

		PauseMenuPanelGameObject.SetActive(false);
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.PauseMenu, false);		
	}			
	
	#endregion
	
	#region Button Events
	
	public void OnCloseButtonSelected()
	{
		OnCloseSelected();
	}
	
	public void OnMissionsButtonSelected()
	{
		OnMissionsSelected();
	}	
	
	public void OnQuitButtonSelected()
	{
		OnQuitSelected();
	}	
	
	public void OnSettingsButtonSelected()
	{
		OnSettingsSelected();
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
		
	/// <summary>
	/// The null check is needed because invoking an event with no subscribers throws a
	/// NullReferenceException.
	/// </summary>
	protected void OnCloseSelected()
	{		
		if (CloseSelected != null)
		{
			CloseSelected(this, EventArgs.Empty);			
		}
	}
	
	protected void OnMissionsSelected()
	{		
		if (MissionsSelected != null)
		{
			MissionsSelected(this, EventArgs.Empty);			
		}
	}
	
	protected void OnQuitSelected()
	{		
		if (QuitSelected != null)
		{
			QuitSelected(this, EventArgs.Empty);			
		}
	}
	
	protected void OnSettingsSelected()
	{		
		if (SettingsSelected != null)
		{
			SettingsSelected(this, EventArgs.Empty);			
		}
	}	
		
	#endregion 	
	

}
