/*
 * Hosts the tutorial scene. Start shows a loading screen with a tip, subscribes to
 * TutorialComplete, refreshes the game configurations and runs StartTutorial, then hides the
 * loader. When the tutorial completes, the game state is saved, the loader is shown again, the
 * game is quit, and SceneDismissed is raised with the tutorial scene as its origin.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameTutorialSceneController : MonoBehaviour
{
    private AppController _appController;
	private ScreenAssetManager _assetManager;

	public GameController GameController;
	public GameTutorialController TutorialController;
	
	public GameObject GameLoadingScreenGameObject;
	public GameObject TipsScreen;
	public UILabel TipMessageLabel;
	
	public AudioClip BackgroundMusic;

    public event EventHandler<SceneNavigationEventArgs> SceneDismissed;

	IEnumerator Start ()
	{
		_appController = AppController.GetSharedInstance();
		_assetManager = ScreenAssetManager.GetSharedInstance();
		
		//show screen loader
		yield return StartCoroutine(this.ShowGameLoadingScreen());
		
        this.TutorialController.TutorialComplete += new EventHandler<EventArgs>(TutorialController_TutorialComplete);

		//buffer time
		yield return new WaitForSeconds(0.1f);

        this.GameController.UpdateGameConfigurations();
		
		// The loader is hidden once StartTutorial returns, which is after the environment is
		// configured and the first overlay coroutine has started, not after that overlay is
		// visible.
		yield return StartCoroutine(this.TutorialController.StartTutorial());
		
		//hide screen loader
		this.HideGameLoadingScreen();

	}

	void Update ()
	{
		// no input handling required for tutorial
    }


	void OnDestroy()
	{
		_assetManager.UnLoadAssetsForScreen(UIScreen.Splash, false);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
	}


    private void TutorialController_TutorialComplete(object sender, EventArgs args)
    {
		// Saving here captures IsTutorialCompleted, which GameTutorialController sets before
		// raising the event.
		PersistenceManager.SaveGameState(_appController.GameState);

        StartCoroutine(this.OnSceneDismissed());
	}

    /// <summary>
    /// The loader shown here is not hidden again; OnDestroy unloads its Splash assets and font.
    /// </summary>
    private IEnumerator OnSceneDismissed()
    {
		// show screen loader
		yield return StartCoroutine(this.ShowGameLoadingScreen());
		
		//deactivate game controller
		this.GameController.QuitGame();
		
		
		//buffer time
		yield return new WaitForSeconds(0.1f);

        if (this.SceneDismissed != null)
        {
            SceneNavigationEventArgs args = new SceneNavigationEventArgs();
            args.FromScene = Scene.GameTutorialScene;

            this.SceneDismissed(this, args);
        }
    }

	/// <summary>
	/// The Splash assets load before the loading screen object is activated, and the tip text comes
	/// from GameTipsHelper.
	/// </summary>
	private IEnumerator ShowGameLoadingScreen()
	{
		
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.Splash, 1, false));
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont24);
		
		this.TipMessageLabel.text = GameTipsHelper.GetLastTipMessage();
		this.GameLoadingScreenGameObject.SetActive(true);
	}
	
	private void HideGameLoadingScreen()
	{
		this.GameLoadingScreenGameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(UIScreen.Splash, false);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
	}
}
