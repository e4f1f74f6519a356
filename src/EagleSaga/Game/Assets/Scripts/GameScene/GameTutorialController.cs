/*
 * Runs the in-game tutorial as a sequence of GameTutorialState steps stored in the shared
 * GameState. StartTutorial sets up the environment and starts and pauses the game, then
 * ShowTutorialScreen loads and shows the overlay for the current step. A touch outside the skip
 * button hides that overlay. A gameplay step then resumes the game and reveals a finish button,
 * whose handler advances the step, reconfigures the difficulty and restarts the game paused, while
 * a HUD step advances straight to the next overlay. The run ends when the step after a gameplay
 * step lies past the enum's name count, or on Skip; both mark the tutorial completed and raise
 * TutorialComplete.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameTutorialController : MonoBehaviour
{
	private GameState _gameState;
	/// <summary>
	/// Number of names in GameTutorialState; a step value plus one at or above this count ends the
	/// tutorial, which relies on the enum values being numbered from 0 with no gaps.
	/// </summary>
	private int _tutorialCount;
	/// <summary>
	/// Set only after an overlay is fully shown; Update acts on touches only while it is true.
	/// </summary>
	private bool _isTutorialScreenVisible = false;
	/// <summary>
	/// True for gameplay steps, where dismissing the overlay resumes play; false for HUD steps,
	/// which chain on to the next overlay.
	/// </summary>
	private bool _canPlayGame = false;
	private ScreenAssetManager _assetManager;
	/// <summary>
	/// Kept so that HideTutorialScreen and OnDestroy unload the same screen assets that were
	/// loaded.
	/// </summary>
	private UIScreen _activeTutorialScreen;
	private GameObject _activeTutorialScreenGameObject;
		
	public HUDController HUDController;
	public GameController GameController;
	public Camera UICamera;
	
	public GameObject NavigateTutorialGameObject;
	public GameObject FlapWingsTutorialGameObject;
	public GameObject JetpackTutorialGameObject;
	public GameObject FireMissileTutorialGameObject;
	public GameObject PickPreyTutorialGameObject;
	public GameObject FinishTutorialGameObject;
	
	public GameObject FinishTutorialButtonGameObject;
	public GameObject SkipTutorialButtonGameObject;
	
	public GameObject CoinsTutorialGameObject;
	public GameObject JetpackIntroductionTutorialGameObject;
	public GameObject LevelIntroductionTutorialGameObject;
	public GameObject LifeTutorialGameObject;
	public GameObject MissileTutorialGameObject;
	public GameObject PauseTutorialGameObject;
	public GameObject ScoreTutorialGameObject;
	public GameObject SpeedTutorialGameObject;


    public event EventHandler<EventArgs> TutorialComplete;
    

	void Awake()
	{
		_assetManager =	ScreenAssetManager.GetSharedInstance();
	}
	
	void Start()
	{
		_gameState = AppController.GetSharedInstance().GameState;
		_tutorialCount = Enum.GetNames(typeof(GameTutorialState)).Length;
	}
	
	/// <summary>
	/// Only the first touch is checked, on every frame; HideTutorialScreen clears the visible flag
	/// before the branch runs, so later frames of the same touch do nothing until the next overlay
	/// is shown.
	/// </summary>
	void Update()
	{
		// show next screen if tutorial screen is visible
		if (_isTutorialScreenVisible == true && Input.touchCount > 0 && !this.IsInputOnSkipButton(Input.touches[0].position))
		{
			this.HideTutorialScreen();
			if (_canPlayGame == true)
			{
				//resume game
				this.PlayTutorialGame();
			}
			else
			{
			   this.ShowNextHudScreen();
			}
		}
	}

	void OnDestroy()
	{
		// Unloads the last screen recorded in _activeTutorialScreen.
		_assetManager.UnLoadAssetsForScreen(_activeTutorialScreen, false);
	}
	
	private void OnTutorialComplete()
	{
		// The flag is set before listeners run, so a handler that saves GameState stores the
		// completed tutorial.
		_gameState.IsTutorialCompleted = true;

        if (TutorialComplete != null)
        {
            TutorialComplete(this, EventArgs.Empty);
        }
	}

	/// <summary>
	/// Each branch picks the overlay for the current step. HUD-explaining steps also show the HUD
	/// and clear _canPlayGame, and the fire-missile step calls Show with false. A state that
	/// matches no branch keeps the previous screen and object.
	/// </summary>
	private IEnumerator ShowTutorialScreen()
	{
		// The HUD starts hidden for every step, and the branches below show it again where needed.
		this.HUDController.Hide ();
		//set active tutorial Screen
		_canPlayGame = true;

		if (_gameState.TutorialState == GameTutorialState.NavigateTutorial)
		{
            _activeTutorialScreen = UIScreen.NavigateTutorial;
            _activeTutorialScreenGameObject = this.NavigateTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.FlapWingsTutorial)
		{
            _activeTutorialScreen = UIScreen.FlapWingsTutorial;
            _activeTutorialScreenGameObject = this.FlapWingsTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.JetpackTutorial)
		{
            _activeTutorialScreen = UIScreen.JetpackTutorial;
            _activeTutorialScreenGameObject = this.JetpackTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.FireMissileTutorial)
		{
			this.HUDController.Show(false);
			
            _activeTutorialScreen = UIScreen.FireMissileTutorial;
            _activeTutorialScreenGameObject = this.FireMissileTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.PickPreyTutorial)
		{
            _activeTutorialScreen = UIScreen.PickPreyTutorial;
            _activeTutorialScreenGameObject = this.PickPreyTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.FinishTutorial)
		{
            _activeTutorialScreen = UIScreen.FinishTutorial;
            _activeTutorialScreenGameObject = this.FinishTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.CoinTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.CoinTutorial;
            _activeTutorialScreenGameObject = this.CoinsTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.JetpackIntroduction)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.JetpackIntroduction;
            _activeTutorialScreenGameObject = this.JetpackIntroductionTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.LevelTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.LevelTutorial;
            _activeTutorialScreenGameObject = this.LevelIntroductionTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.LifeTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.LifeTutorial;
            _activeTutorialScreenGameObject = this.LifeTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.MissileTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.MissileTutorial;
            _activeTutorialScreenGameObject = this.MissileTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.PauseTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.PauseTutorial;
            _activeTutorialScreenGameObject = this.PauseTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.ScoreTutorial)
		{
			this.HUDController.Show(true);
			
			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.ScoreTutorial;
            _activeTutorialScreenGameObject = this.ScoreTutorialGameObject;
		}
		else if (_gameState.TutorialState == GameTutorialState.SpeedTutorial)
		{
			this.HUDController.Show(true);

			_canPlayGame = false;

            _activeTutorialScreen = UIScreen.SpeedTutorial;
            _activeTutorialScreenGameObject = this.SpeedTutorialGameObject;
		}
		
		//show active tutorial screen
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(_activeTutorialScreen, 1, false));

		// The object is activated only after the asset-loading coroutine has finished.
		_activeTutorialScreenGameObject.SetActive(true);
			
		// Enable Skip Tutorial Button
		if (_gameState.TutorialState != GameTutorialState.FinishTutorial)
		{
			this.SkipTutorialButtonGameObject.SetActive(true);
		}
		else
		{
			this.SkipTutorialButtonGameObject.SetActive(false);
		}

		// Only HUD steps wait here. They follow directly from a touch handled in Update, which
		// keeps seeing touchCount above zero for as long as that finger stays down.
		if (_canPlayGame == false)
		{
			//wait for some time to buffer touch for tutorial screen hide
			yield return new WaitForSeconds(0.2f);
		}
		//set next action 
		_isTutorialScreenVisible = true;
	}
	
	private void HideTutorialScreen()
	{
		_isTutorialScreenVisible = false;
		_activeTutorialScreenGameObject.SetActive(false);
		_assetManager.UnLoadAssetsForScreen(_activeTutorialScreen, false);
	}
	
	private void PlayTutorialGame()
	{
		// This does not advance the state; FinishTutorialButtonSelected does that. Example: if the
		// enum had 14 names, a gameplay step with value 13 gives 14, which ends the tutorial
		// instead of resuming.
		int nextTutorialState = Convert.ToInt32(_gameState.TutorialState) + 1;
		
		//check if tutorial completed 
		if (nextTutorialState >= _tutorialCount)
		{
			this.OnTutorialComplete();
		}
		else
		{
			// The finish button is the only way onward from a gameplay step, and Skip is hidden
			// during play.
			this.FinishTutorialButtonGameObject.SetActive(true);
			
			//play game
			this.GameController.ResumeGame();

			this.SkipTutorialButtonGameObject.SetActive(false);
		}
	}
	
	private void ShowNextHudScreen()
	{
		// There is no completion check on this path, so the step after a HUD step should be
		// another named step; an unnamed value would match no branch in ShowTutorialScreen.
		int nextTutorialState = Convert.ToInt32(_gameState.TutorialState) + 1;
		_gameState.TutorialState = (GameTutorialState) nextTutorialState;
		
		//show hud screen to user
		StartCoroutine(ShowTutorialScreen());
	}

	/// <summary>
	/// Builds a box around the button's screen position from the sprite's width and height, with
	/// the edges excluded. Example: centre (100, 50), width 80 and height 40 give x between 60 and
	/// 140 and y between 30 and 70. Returns false when there is no child UISprite.
	/// </summary>
	private bool IsInputOnSkipButton(Vector2 inputPosition)
	{
		UISprite skipTutorialButtonSprite = this.SkipTutorialButtonGameObject.GetComponentInChildren<UISprite>();
		
		if (skipTutorialButtonSprite == null)
		{
			return false;
		}

		Vector2 skipButtonScreenPosition = this.UICamera.WorldToScreenPoint(this.SkipTutorialButtonGameObject.transform.position);
		float left = skipButtonScreenPosition.x - (skipTutorialButtonSprite.width / 2f);
		float right = skipButtonScreenPosition.x + (skipTutorialButtonSprite.width / 2f);
		float bottom = skipButtonScreenPosition.y - (skipTutorialButtonSprite.height / 2f);
		float top = skipButtonScreenPosition.y + (skipTutorialButtonSprite.height / 2f);

		if (inputPosition.x > left && inputPosition.x < right && inputPosition.y > bottom && inputPosition.y < top)
		{
			return true;
		}

		return false;		
	}

	/// <summary>
	/// Sets up the DownTown environment and configuration 51, starts and pauses the game, then
	/// shows the overlay for whatever step GameState currently holds.
	/// </summary>
	public IEnumerator StartTutorial()
    {
        yield return StartCoroutine(this.GameController.ConfigureGameEnvironment(GameEnvironment.DownTown));
        this.GameController.ConfigureGameDifficultyLevel(GameEnvironment.DownTown, 51);

		// Game becomes active at first time here
		this.GameController.StartGame();  // create eagle etc
		this.GameController.PauseGame();  // pause eagle and game, allowing animations
		
		//start tutorial
		StartCoroutine(ShowTutorialScreen());
	}


	/// <summary>
	/// Advances the step first, then picks the difficulty configuration for the new step: 52 for
	/// PickPrey, 53 for FireMissile, otherwise 51. It then restarts and pauses the game and shows
	/// that step's overlay.
	/// </summary>
	public void FinishTutorialButtonSelected()
	{
		//hide FinishTutorialButton
		this.FinishTutorialButtonGameObject.SetActive(false);
		this.GameController.PauseGame();

	   // get the next tutorial state
		int nextTutorialState = Convert.ToInt32(_gameState.TutorialState) + 1;
		_gameState.TutorialState = (GameTutorialState) nextTutorialState;
		
		if (_gameState.TutorialState == GameTutorialState.PickPreyTutorial)
		{
			this.GameController.ConfigureGameDifficultyLevel(GameEnvironment.DownTown, 52);
		}
		else if (_gameState.TutorialState == GameTutorialState.FireMissileTutorial)
		{
			this.GameController.ConfigureGameDifficultyLevel(GameEnvironment.DownTown, 53);
		}
		else
		{
			this.GameController.ConfigureGameDifficultyLevel(GameEnvironment.DownTown, 51);
		}
		
		this.GameController.StartGame();  // create eagle etc
		this.GameController.PauseGame();  // pause eagle and game, allowing animations

		
		//show tutorial
		StartCoroutine(ShowTutorialScreen());
	}


	/// <summary>
	/// Ends the tutorial from any step without advancing TutorialState.
	/// </summary>
	public void SkipTutorialButtonSelected()
	{
		OnTutorialComplete();
	}
}
