/*
 * Turns the profile settings tab object on and off, and offers a ScreenDismissed event that the
 * protected OnScreenDismissed raises only when something has subscribed.
 */
using UnityEngine;
using System;

public class ProfileSettingsController : MonoBehaviour
{
	public GameObject ProfileSettingsTabGameObject;

	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
		
	protected void OnScreenDismissed(ScreenDismissedEventArgs args) {
		if (ScreenDismissed != null) {
			ScreenDismissed(this, args);
		}
	}

	public void Show ()
	{
		ProfileSettingsTabGameObject.SetActive (true);
	}

	public void Hide ()
	{
		ProfileSettingsTabGameObject.SetActive (false);
	}

	void Start ()
	{
		
	}			
}
