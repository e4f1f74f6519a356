/*
 * Loads the splash screen's assets, shows the splash object for two seconds, then raises
 * SceneDismissed asking to go from the splash scene to the menu scene; the assets are unloaded
 * when the object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;

public class SplashSceneController : MonoBehaviour {

	public GameObject SplashScreen;

	private ScreenAssetManager _assetManager;

	public event EventHandler<SceneNavigationEventArgs> SceneDismissed;
	
	void OnSceneDismissed(SceneNavigationEventArgs eventArgs)
	{
		if (SceneDismissed != null) {
			SceneDismissed(this, eventArgs);
		}
	}

	void Start () {
		_assetManager = ScreenAssetManager.GetSharedInstance ();
		StartCoroutine(ShowSplash());
	}

	IEnumerator ShowSplash ()
	{
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.Splash));
		SplashScreen.SetActive (true);

		yield return new WaitForSeconds(2);

		SceneNavigationEventArgs eventArgs = new SceneNavigationEventArgs ();
		eventArgs.FromScene = Scene.SplashScene;
		eventArgs.ToScene = Scene.MenuScene;
		
		// ScreenToLoad is left unset, and nothing is raised if no handler has subscribed by this
		// point.
		OnSceneDismissed(eventArgs);
	}

	void OnDestroy ()
	{
		_assetManager.UnLoadAssetsForScreen (UIScreen.Splash);
	}
	
}
