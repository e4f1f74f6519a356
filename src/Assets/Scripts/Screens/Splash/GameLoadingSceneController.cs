using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Controller of the GameLoadingScene, shown between the menu, game and tutorial scenes: it shows the
/// loading screen with a game tip (the next scene's loading screen goes on showing the same tip),
/// then raises SceneDismissed so that the next scene is loaded.
/// </summary>
public class GameLoadingSceneController : MonoBehaviour
{
	private const float kLoadingScreenDuration = 1.0f;

	public GameObject GameLoadingScreenGameObject;
	public UILabel TipMessageLabel;

	private ScreenAssetManager _assetManager;

	public event EventHandler<SceneNavigationEventArgs> SceneDismissed;

	void OnSceneDismissed(SceneNavigationEventArgs eventArgs)
	{
		if (SceneDismissed != null)
		{
			SceneDismissed(this, eventArgs);
		}
	}

	// Not in Awake: AppController subscribes to SceneDismissed when the scene has been loaded
	void Start()
	{
		_assetManager = ScreenAssetManager.GetSharedInstance();
		StartCoroutine(ShowGameLoadingScreen());
	}

	IEnumerator ShowGameLoadingScreen()
	{
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.GameLoading));
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont24);

		TipMessageLabel.text = GameTipsHelper.GetRandomTipMessage();
		GameLoadingScreenGameObject.SetActive(true);

		yield return new WaitForSeconds(kLoadingScreenDuration);

		SceneNavigationEventArgs eventArgs = new SceneNavigationEventArgs();
		eventArgs.FromScene = Scene.GameLoadingScene;

		OnSceneDismissed(eventArgs);
	}

	void OnDestroy()
	{
		_assetManager.UnLoadAssetsForScreen(UIScreen.GameLoading);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
	}
}
