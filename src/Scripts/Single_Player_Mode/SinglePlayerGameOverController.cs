/*
 * Shows the single-player end-of-round results screen. It plays a timed sequence that counts up
 * this round's score, XP, coins and distance, folds them into the eagle profile's running totals,
 * and saves the result. Show fades the panel in, builds the menu eagle, and waits on
 * PlayGameResultAnimation, a coroutine that starts counters and tweens and waits on them step by
 * step. Update advances whichever counters are flagged as running, reading the start and add
 * values the coroutine wrote. Totals grow in a fixed order: round rewards first, then
 * score-derived coins and XP, then completed-mission rewards, and they reach the profile only at
 * the end. Start must run before Show, since it fetches the shared game state, asset manager and
 * tween components.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine;

public class SinglePlayerGameOverController : MonoBehaviour {
	/// <summary>
	/// Shared game state fetched in Start. It supplies the round's results and the current eagle
	/// profile, and it receives the updated totals and the leaderboard score.
	/// </summary>
	private GameState _gameState = null;
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	public event EventHandler<EagleProfileSwitchedEventArgs> EagleProfileSwitched;
	public event EventHandler<EventArgs> EagleShopSelected;
	public event EventHandler<EventArgs> MainMenuSelected;
	public event EventHandler<EventArgs> PlaySelected;

	private ScreenAssetManager _assetManager = null;
	/// <summary>
	/// Controller on the instantiated menu eagle. It is null until the first Show builds the model,
	/// and null again after Hide destroys it, so the next load instantiates a fresh model.
	/// </summary>
	private EagleCustomizationController _eagleCustomizationController = null;

	/// <summary>
	/// Length in seconds of every counter in Update. It is also the pause the result sequence takes
	/// after starting each counter, so a counter reaches its final value before the next step
	/// replaces its start value.
	/// </summary>
	private const float kAnimationDuration = 1.0f;
	/// <summary>
	/// Set only after the result sequence ends and the buttons are enabled. The button handlers act
	/// only while it is true and clear it once they raise an event, so one press leads to one
	/// screen change.
	/// </summary>
	private bool _isActive = false;
	/// <summary>
	/// Per-counter flags read by Update. The result sequence sets a flag to true while zeroing its
	/// elapsed time, and Update clears it when the elapsed time reaches kAnimationDuration.
	/// </summary>
	private bool _isScoreCounterAnimationRunning = false, _isXpCounterAnimationRunning = false, _isCoinCounterAnimationRunning = false, _isDistanceCounterAnimationRunning = false;
	private bool _isOverallCoinsCounterAnimationRunning = false, _isOverallXPCounterAnimationRunning = false, _isOverallScoreCounterAnimationRunning = false;
	private float _scoreCounterAnimationTimeElapsed = 0.0f, _xpCounterAnimationTimeElapsed = 0.0f, _coinCounterAnimationTimeElapsed = 0.0f, _distanceCounterAnimationTimeElapsed = 0.0f;
	private float _overallCoinsCounterAnimationTimeElapsed = 0.0f;
	/// <summary>
	/// Overall counters show the start value plus a growing share of the added value, so they count
	/// up from the current running total rather than from zero. The sequence rewrites both values
	/// for each reward step.
	/// </summary>
	private long _overallCoinsCounterAnimationStartValue = 0, _overallCoinsCounterAnimationValueToAdd = 0;
	private float _overallXPCounterAnimationTimeElapsed = 0.0f;
	private long _overallXPCounterAnimationStartValue = 0, _overallXPCounterAnimationValueToAdd = 0;
	private float _overallScoreCounterAnimationTimeElapsed = 0.0f;
	private long _overallScoreCounterAnimationStartValue = 0, _overallScoreCounterAnimationValueToAdd = 0;

	/// <summary>
	/// Fade tween on the game-over panel, played forward to show and in reverse to hide. Its
	/// duration sets how long each of those waits before continuing.
	/// </summary>
	private TweenAlpha _tweenAlpha = null;
	public UILabel EagleCurrentLevelLabel;

	// START OF GAME SCORE LABELS
	public UILabel ScoreToCoins;
	public UILabel ScoreToXP;
	public UILabel ScoreToScore;
	
	public UILabel EarningXpToOvrallXp;
	public UILabel EarningCoinsToOvrallCoins;
	public UILabel EarningDaimondToOvrallCoins;
	
	public UILabel MissionThreeCoinsToOverallCoins;
	public UILabel MissionThreeXpToOverallXp;
	
	public UILabel MissionTwoCoinsToOverallCoins;
	public UILabel MissionTwoXpToOverallXp;
	
	public UILabel MissionOneCoinsToOverallCoins;
	public UILabel MissionOneXpToOverallXp;
	
	public GameObject MissionOneCheck;
	public GameObject MissionTwoCheck;
	public GameObject MissionThreeCheck;

	public GameObject ParticleScore;
	public GameObject ParticleXP;
	public GameObject ParticleCoints;
	public GameObject ParticleDistance;
	
	public GameObject ParticleOvarallXP;
	public GameObject ParticleOvarallScore;	
	public GameObject ParticleOvarallCoints;		
	
	public GameObject ParticleMissionOne;	
	public GameObject ParticleMissionTwo;	
	public GameObject ParticleMissionThree;	
	
	
	public GameObject ParticleHighScore;
	
	/// <summary>
	/// Scale and position tweens on the flying reward labels, fetched in Start. Each is reset to
	/// its beginning before being played, so a label repeats its flight on every round.
	/// </summary>
	private TweenScale ScoreToScoreScale;
	private TweenPosition ScoreToScorePosition;

	private TweenScale ScoreToXPScale;
	private TweenPosition ScoreToXPPosition;

	private TweenScale ScoreToCoinsScale;
	private TweenPosition ScoreToCoinsPosition;

	private TweenScale EarningCoinsToOvrallCoinsScale;
	private TweenPosition EarningCoinsToOvrallCoinsPosition;

	private TweenScale EarningXpToOvrallXpScale;
	private TweenPosition EarningXpToOvrallXpPosition;
	
	private TweenScale EarningDaimondToOvrallCoinsScale;
	private TweenPosition EarningDaimondToOvrallCoinsPosition;
	
	private TweenPosition MissionOneCoinsPosition;
	private TweenPosition MissionOneXPPosition;
	private TweenPosition MissionTwoCoinsPosition;
	private TweenPosition MissionTwoXPPosition;
	
	private TweenPosition MissionThreeCoinsPosition;
	private TweenPosition MissionThreeXPPosition;

	private TweenScale MissionOneCheckBoxScale;
	private TweenScale MissionTwoCheckBoxScale;
	private TweenScale MissionThreeCheckBoxScale;
	// END OF GAME SCORE LABELS

	// PERMANENT OVER ALL SCORE, COINS AND XP
	private long _overAllScore = 0;
	private long _overAllXP = 0;	
	private long _overAllCoins = 0;

	public UILabel CurrentScore;
	public UILabel CurrentEarningXp;
	public UILabel CurrentEarningCoins;
	public UILabel CurrentEarningDimaond;
	
	public UILabel OvarallCoin;
	public UILabel OvarallXP;
	public UILabel OvarallScore;
	
	public UILabel PreviousBestScore;

	public UILabel MissionStatus1Desc;
	public UILabel MissionStatus1Coins;
	public UILabel MissionStatus1Xp;
	
	public UILabel MissionStatus2Desc;
	public UILabel MissionStatus2Xp;
	public UILabel MissionStatus2Coins;
	
	public UILabel MissionStatus3Desc;
	public UILabel MissionStatus3Xp;
	public UILabel MissionStatus3Coins;
	
	public GameObject HighScoreImage;
	
	public UIButton MainMenuButton;
	public UIButton EagleShopButton;
	public UIButton PlayAgainButton;
	
	/// <summary>
	/// Counts finished result sequences across Show calls; reaching 3 triggers an ad attempt and
	/// resets the count to 0.
	/// </summary>
	private int _numberOfGameRoundsCompleted = 0;
	
	public UIPanel SinglePlayerGameOverPanel;

	public GameObject AsianStellersEagleName;
	public GameObject BaldEagleName;
	public GameObject CrownedEagleName;
	public GameObject EuropeWhiteTailedEagleName;
	public GameObject HarpyEagleName;
	
	public Transform EagleTransform;
	public GameObject LightForEagle;

	public AudioClip SoundForRewards;
	public AudioClip SoundForHighScore;

	/// <summary>
	/// Raises the event only when it has subscribers, since a C# event with no handlers is null.
	/// </summary>
	protected void OnEagleProfileSwitched(EagleProfileSwitchedEventArgs eventArgs) {
		if (EagleProfileSwitched != null) {
			EagleProfileSwitched(this, eventArgs);
		}
	}
	
	protected void OnScreenDismissed(ScreenDismissedEventArgs eventArgs) {
		if (ScreenDismissed != null) {
			ScreenDismissed(this, eventArgs);
		}
	}

	/// <summary>
	/// Runs the show sequence as a coroutine so the asset load, fade and result animation can wait
	/// across frames without blocking.
	/// </summary>
	public void Show() {
		StartCoroutine(_Show());
	}

	private IEnumerator _Show() {
		// Negative round scores are clamped to zero before anything reads them. This way the
		// counter, the score-to-reward conversion, the total score and the best-score check never
		// see a negative value.
		if (_gameState.CurrentGameData.Score < 0) {
			_gameState.CurrentGameData.Score = 0;
		}
		
		// Waits for the screen's assets to finish loading before touching any widgets; the same
		// screen assets and fonts are unloaded in _hide and OnDestroy.
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.SinglePlayerGameOver, 1, false));
		
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.LoadFont(ScreenFont.HelveticaGold24);
		_assetManager.LoadFont(ScreenFont.HelveticaGold16);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont20);
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont16);

		HighScoreImage.SetActive(false);
		
		// Buttons stay disabled through the fade and the whole result sequence, and are enabled
		// again only after PlayGameResultAnimation completes.
		MainMenuButton.isEnabled = false;
		EagleShopButton.isEnabled = false;
		PlayAgainButton.isEnabled = false;

		SinglePlayerGameOverPanel.gameObject.SetActive(true);
		// The panel becomes active at the alpha 0 set in Start, then fades in. The coroutine waits
		// the tween's own duration so the eagle and results appear after the fade.
		_tweenAlpha.PlayForward();
		
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
		LoadEagleWithCustomizableComponents(_gameState.CurrentEagleProfile);
		
		LightForEagle.SetActive (true);
		
		// Every flying label, particle object, mission check mark and the high-score effect is
		// turned off first. Nothing left visible from the previous round shows before its own step
		// turns it on again.
		EarningCoinsToOvrallCoins.gameObject.SetActive (false);
		EarningDaimondToOvrallCoins.gameObject.SetActive (false);
		EarningXpToOvrallXp.gameObject.SetActive (false);
		ScoreToCoins.gameObject.SetActive (false);
		ScoreToXP.gameObject.SetActive (false);
		ScoreToScore.gameObject.SetActive (false);
		
		ParticleXP.SetActive (false);
		ParticleCoints.SetActive (false);
		ParticleDistance.SetActive (false);		
		ParticleScore.SetActive (false);
		
		
		ParticleOvarallXP.SetActive (false);
		ParticleOvarallScore.SetActive (false);		
		ParticleOvarallCoints.SetActive (false);		
		
		
		MissionOneCoinsToOverallCoins.gameObject.SetActive (false);
		MissionOneXpToOverallXp.gameObject.SetActive (false);
		MissionTwoCoinsToOverallCoins.gameObject.SetActive (false);
		MissionTwoXpToOverallXp.gameObject.SetActive (false);
		MissionThreeCoinsToOverallCoins.gameObject.SetActive (false);
		MissionThreeXpToOverallXp.gameObject.SetActive (false);
		
		MissionOneCheck.SetActive (false);
		MissionTwoCheck.SetActive (false);
		MissionThreeCheck.SetActive (false);
		
		ParticleMissionOne.SetActive (false);
		ParticleMissionTwo.SetActive (false);
		ParticleMissionThree.SetActive (false);
		
		ParticleHighScore.SetActive (false);

		// Runs the full result sequence and resumes only when it finishes, including the save and
		// leaderboard update at its end.
		yield return StartCoroutine (PlayGameResultAnimation ());
			
		MainMenuButton.isEnabled = true;
		EagleShopButton.isEnabled = true;
		PlayAgainButton.isEnabled = true;
		
		this._isActive = true;
		
		// An ad is tried once every three finished rounds. The counter resets to 0 whether or not
		// an ad was ready, so a missed ad is not retried next round. Example: rounds 1 and 2 do
		// nothing; round 3 shows an ad if one is ready and restarts the count.
		this._numberOfGameRoundsCompleted++;
		if (this._numberOfGameRoundsCompleted >= 3) {
			if (Advertisement.IsReady()) {
				Advertisement.Show();
			}
			this._numberOfGameRoundsCompleted = 0;
		}
	}
	
	public void Hide() {
		StartCoroutine (this._hide ());
	}
	
	private IEnumerator _hide() {
		// Cleared first so button presses during the fade-out are ignored.
		this._isActive = false;

		// Reverses the fade and waits its duration before deactivating, so the panel fades out
		// rather than vanishing.
		this._tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(this._tweenAlpha.duration);
		
		SinglePlayerGameOverPanel.gameObject.SetActive(false);
		LightForEagle.SetActive (false);
		
		_assetManager.UnLoadAssetsForScreen(UIScreen.SinglePlayerGameOver, false);
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaGold24);
		_assetManager.UnLoadFont(ScreenFont.HelveticaGold16);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);

		// The menu eagle is destroyed and the reference cleared, so the next Show builds a new
		// model for whichever eagle profile is current then.
		if (this._eagleCustomizationController != null) {
			this._eagleCustomizationController.UnloadAllAttachments();
			DestroyImmediate(this._eagleCustomizationController.gameObject);
			this._eagleCustomizationController = null;
		}
	}

	/// <summary>
	/// Advances each running counter by the frame's delta time. While elapsed is below
	/// kAnimationDuration, the label shows the target times elapsed/duration, truncated. Once
	/// elapsed reaches it, the label gets the exact target and the flag is cleared; for the four
	/// round counters, the matching particle object is turned on. Example: score 500 at elapsed
	/// 0.25 shows (int)(500 × 0.25) = 125, and the frame that passes 1.0 shows 500.
	/// </summary>
	void Update() {
		if (this._isScoreCounterAnimationRunning) {
			this._scoreCounterAnimationTimeElapsed += Time.deltaTime;
			if (this._scoreCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isScoreCounterAnimationRunning = false;
				CurrentScore.text = this._gameState.CurrentGameData.Score.ToString();
				ParticleScore.SetActive (true);
			} else {
				float percentage = this._scoreCounterAnimationTimeElapsed / kAnimationDuration;
				CurrentScore.text = ((int)(this._gameState.CurrentGameData.Score * percentage)).ToString();
			}
		}
		
		if (this._isXpCounterAnimationRunning) {
			this._xpCounterAnimationTimeElapsed += Time.deltaTime;
			if (this._xpCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isXpCounterAnimationRunning = false;
				CurrentEarningXp.text = this._gameState.CurrentGameData.XP.ToString();
				ParticleXP.SetActive (true);
			} else {
				float percentage = this._xpCounterAnimationTimeElapsed / kAnimationDuration;
				CurrentEarningXp.text = ((int)(this._gameState.CurrentGameData.XP * percentage)).ToString();
			}
		}
		
		if (this._isCoinCounterAnimationRunning) {
			this._coinCounterAnimationTimeElapsed += Time.deltaTime;
			if (this._coinCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isCoinCounterAnimationRunning = false;
				CurrentEarningCoins.text = this._gameState.CurrentGameData.Coins.ToString();
				ParticleCoints.SetActive (true);
			} else {
				float percentage = this._coinCounterAnimationTimeElapsed / kAnimationDuration;
				CurrentEarningCoins.text = ((int)(this._gameState.CurrentGameData.Coins * percentage)).ToString();
			}
		}
		
		if (this._isDistanceCounterAnimationRunning) {
			this._distanceCounterAnimationTimeElapsed += Time.deltaTime;
			if (this._distanceCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isDistanceCounterAnimationRunning = false;
				// Distance is shown with two decimals, both while counting and for the final
				// value.
				CurrentEarningDimaond.text = this._gameState.CurrentGameData.Distance.ToString("0.00");
				ParticleDistance.SetActive(true);
			} else {
				float percentage = this._distanceCounterAnimationTimeElapsed / kAnimationDuration;
				CurrentEarningDimaond.text = (this._gameState.CurrentGameData.Distance * percentage).ToString("0.00");
			}
		}
		
		// Overall counters add a fraction of the added value to a fixed start. Example: start 100,
		// add 20, elapsed 0.5 shows 100 + (long)(20 × 0.5) = 110, ending at exactly 120.
		if (this._isOverallScoreCounterAnimationRunning) {
			this._overallScoreCounterAnimationTimeElapsed = this._overallScoreCounterAnimationTimeElapsed + Time.deltaTime;
			if (this._overallScoreCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isOverallScoreCounterAnimationRunning = false;
				this.OvarallScore.text = (this._overallScoreCounterAnimationStartValue + this._overallScoreCounterAnimationValueToAdd).ToString();
			} else {
				float percentage = this._overallScoreCounterAnimationTimeElapsed / kAnimationDuration;
				this.OvarallScore.text = (this._overallScoreCounterAnimationStartValue + (long) (this._overallScoreCounterAnimationValueToAdd * percentage)).ToString();
			}
		}

		if (this._isOverallCoinsCounterAnimationRunning) {
			this._overallCoinsCounterAnimationTimeElapsed = this._overallCoinsCounterAnimationTimeElapsed + Time.deltaTime;
			if (this._overallCoinsCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isOverallCoinsCounterAnimationRunning = false;
				this.OvarallCoin.text = (this._overallCoinsCounterAnimationStartValue + this._overallCoinsCounterAnimationValueToAdd).ToString();
			} else {
				float percentage = this._overallCoinsCounterAnimationTimeElapsed / kAnimationDuration;
				this.OvarallCoin.text = (this._overallCoinsCounterAnimationStartValue + (long) (this._overallCoinsCounterAnimationValueToAdd * percentage)).ToString();
			}
		}
		
		if (this._isOverallXPCounterAnimationRunning) {
			this._overallXPCounterAnimationTimeElapsed = this._overallXPCounterAnimationTimeElapsed + Time.deltaTime;
			if (this._overallXPCounterAnimationTimeElapsed >= kAnimationDuration) {
				this._isOverallXPCounterAnimationRunning = false;
				this.OvarallXP.text = (this._overallXPCounterAnimationStartValue + this._overallXPCounterAnimationValueToAdd).ToString();
			} else {
				float percentage = this._overallXPCounterAnimationTimeElapsed / kAnimationDuration;
				this.OvarallXP.text = (this._overallXPCounterAnimationStartValue + (long) (this._overallXPCounterAnimationValueToAdd * percentage)).ToString();
			}
		}
	}
	
	/// <summary>
	/// Raises MainMenuSelected once per Show; later presses are ignored because the flag is
	/// cleared.
	/// </summary>
	public void MainMenuButtonSelected() {
		if (this._isActive) {
			OnMainMenuSelected();
			this._isActive = false;
		}
	}
	
	public void EagleShopButtonSelected() {
		if (this._isActive) {
			OnEagleShopSelected();
			this._isActive = false;
		}
	}
	
	/// <summary>
	/// With no energy left, an alert is shown and the active flag stays set. The player can still
	/// choose the main menu or the shop afterward, because only a raised event clears the flag.
	/// </summary>
	public void PlayButtonSelected() {
		if (this._isActive) {
			if (this._gameState.CurrentEagleProfile.EnergyLevel <= 0) {
				MessageDialogController.GetSharedInstance ().ShowAlertMessage ("Do not have energy to play game, Please wait to refill Energy Bar.", MessageDialogType.Ok, MessageDialogContext.Info);
			} else {
				OnPlaySelected();
				this._isActive = false;
			}
		}
	}

	/// <summary>
	/// Fetches the shared singletons and tween components once; Show depends on these, so it cannot
	/// work before Start has run. Components are looked up by type-name string and cast, so a
	/// missing component leaves its field null.
	/// </summary>
	void Start() {
		this._gameState = AppController.GetSharedInstance().GameState;
		this._assetManager = ScreenAssetManager.GetSharedInstance();
		
		this._tweenAlpha = (TweenAlpha) SinglePlayerGameOverPanel.gameObject.GetComponent("TweenAlpha");

		this.ScoreToScoreScale = (TweenScale) ScoreToScore.gameObject.GetComponent("TweenScale");
		this.ScoreToScorePosition = (TweenPosition) ScoreToScore.gameObject.GetComponent("TweenPosition");

		this.ScoreToXPScale = (TweenScale) ScoreToXP.gameObject.GetComponent("TweenScale");
		this.ScoreToXPPosition = (TweenPosition) ScoreToXP.gameObject.GetComponent("TweenPosition");

		this.ScoreToCoinsScale = (TweenScale) ScoreToCoins.gameObject.GetComponent("TweenScale");
		this.ScoreToCoinsPosition = (TweenPosition) ScoreToCoins.gameObject.GetComponent("TweenPosition");

		this.EarningCoinsToOvrallCoinsScale = (TweenScale) EarningCoinsToOvrallCoins.gameObject.GetComponent("TweenScale");
		this.EarningCoinsToOvrallCoinsPosition = (TweenPosition) EarningCoinsToOvrallCoins.gameObject.GetComponent("TweenPosition");

		this.EarningXpToOvrallXpScale = (TweenScale) EarningXpToOvrallXp.gameObject.GetComponent("TweenScale");
		this.EarningXpToOvrallXpPosition = (TweenPosition) EarningXpToOvrallXp.gameObject.GetComponent("TweenPosition");
		
		this.EarningDaimondToOvrallCoinsScale = (TweenScale) EarningDaimondToOvrallCoins.gameObject.GetComponent("TweenScale");
		this.EarningDaimondToOvrallCoinsPosition = (TweenPosition) EarningDaimondToOvrallCoins.gameObject.GetComponent("TweenPosition");

		this.MissionOneCoinsPosition = (TweenPosition) MissionOneCoinsToOverallCoins.gameObject.GetComponent("TweenPosition");
		this.MissionOneXPPosition = (TweenPosition) MissionOneXpToOverallXp.gameObject.GetComponent("TweenPosition");
		this.MissionTwoCoinsPosition = (TweenPosition) MissionTwoCoinsToOverallCoins.gameObject.GetComponent("TweenPosition");
		this.MissionTwoXPPosition = (TweenPosition) MissionTwoXpToOverallXp.gameObject.GetComponent("TweenPosition");
		
		this.MissionThreeCoinsPosition = (TweenPosition) MissionThreeCoinsToOverallCoins.gameObject.GetComponent("TweenPosition");
		this.MissionThreeXPPosition = (TweenPosition) MissionThreeXpToOverallXp.gameObject.GetComponent("TweenPosition");

		this.MissionOneCheckBoxScale = (TweenScale) this.MissionOneCheck.gameObject.GetComponent("TweenScale");
		this.MissionTwoCheckBoxScale = (TweenScale) this.MissionTwoCheck.gameObject.GetComponent("TweenScale");
		this.MissionThreeCheckBoxScale = (TweenScale) this.MissionThreeCheck.gameObject.GetComponent("TweenScale");

		// The panel starts fully transparent so the fade-in in _Show begins from invisible.
		SinglePlayerGameOverPanel.alpha = 0.0f;
	}
	
	/// <summary>
	/// Releases the eagle's attachments and the screen's assets and fonts when the object is
	/// destroyed, which also covers destruction without a prior Hide.
	/// </summary>
	void OnDestroy() {
		if (this._eagleCustomizationController != null) {
			this._eagleCustomizationController.UnloadAllAttachments();
		}
		this._assetManager.UnLoadAssetsForScreen(UIScreen.SinglePlayerGameOver, false);

		this._assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow24);
		this._assetManager.UnLoadFont(ScreenFont.HelveticaGold24);
		this._assetManager.UnLoadFont(ScreenFont.HelveticaGold16);
		this._assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
		this._assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
	}
	
	/// <summary>
	/// Builds or reuses the menu eagle, dresses it from the profile, and updates the name and level
	/// widgets. The prefab is loaded from Resources by the eagle type's name, e.g. BaldEagle loads
	/// "MenuEaglePrefabs/BaldEagle", and only when no model exists yet. A reused model keeps its
	/// type, so Hide must destroy it before a different eagle type is shown.
	/// </summary>
	void LoadEagleWithCustomizableComponents(EagleProfile eagleProfile) {
		if (this._eagleCustomizationController == null) {
			GameObject prefab = Resources.Load("MenuEaglePrefabs/" + eagleProfile.EagleType.ToString(), typeof(GameObject)) as GameObject;
			GameObject eagle = (GameObject)Instantiate(prefab);
			this._eagleCustomizationController = (EagleCustomizationController)eagle.
				GetComponent("EagleCustomizationController");
			// Every renderer, inactive ones included, is moved to layer 9 so the whole model sits
			// on one layer.
			Renderer[] components = eagle.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer component in components) {
				component.gameObject.layer = 9;
			}
			// Parented under EagleTransform with identity local position, rotation and scale, so
			// the model sits exactly at that anchor whatever the prefab's own transform.
			eagle.transform.parent = this.EagleTransform;
			eagle.transform.localPosition = Vector3.zero;
			eagle.transform.localRotation = Quaternion.identity;
			eagle.transform.localScale = Vector3.one;
		}
		// Existing attachments are cleared first so a reused model does not keep items from an
		// earlier load.
		this._eagleCustomizationController.UnloadAllAttachments();
		if (eagleProfile.ActiveAttachments != null) {
			foreach (EagleAttachmentType attachment in eagleProfile.ActiveAttachments) {
				this._eagleCustomizationController.LoadAttachment(attachment);
			}
			// A missile is loaded only when the inventory holds at least one and one of the four
			// missile launcher levels is among the active attachments.
			if (eagleProfile.Inventory.Missiles > 0) {
				if (eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel1) ||
					    eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel2) ||
					    eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel3) ||
					    eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherInsane)) {
					this._eagleCustomizationController.LoadMissile();
				}
			}
			// If none of the active attachments is a key in ArmorDataHelper's item list, the
			// default belt is loaded instead. All of this attachment handling is skipped when
			// ActiveAttachments is null.
			bool atLeastOneItemIsUsed = false;
			foreach (EagleAttachmentType attachmentType in ArmorDataHelper.GetItemList().Keys) {
				if (eagleProfile.ActiveAttachments.Contains(attachmentType)) {
					atLeastOneItemIsUsed = true;
					break;
				}
			}
			if (!atLeastOneItemIsUsed) {
				this._eagleCustomizationController.LoadDefaultBelt();
			}
		}
		
		EagleLevelData eagleLevelData = EagleLevelDataHelper.GetItemData (eagleProfile.EagleLevel);
		
		Animator animator = this._eagleCustomizationController.gameObject.GetComponentInChildren<Animator>();
		// The level's scale factor is applied as the weight of the animator's menu scale layer.
		animator.SetLayerWeight (EagleCustomizationController.kMenuEagleAnimatorScaleLayerIndex, eagleLevelData.ScaleFactor);

		// The level label shows DifficultyLevel cast to int, not EagleLevel.
		EagleCurrentLevelLabel.text = ((int)eagleProfile.DifficultyLevel).ToString ();
		
		// All five name objects are hidden, then only the one matching the eagle type is shown; a
		// type not listed in the switch leaves all of them hidden.
		AsianStellersEagleName.SetActive (false);
		BaldEagleName.SetActive (false);
		CrownedEagleName.SetActive (false);
		EuropeWhiteTailedEagleName.SetActive (false);
		HarpyEagleName.SetActive (false);
		
		switch (eagleProfile.EagleType) {
			case EagleType.AsianStellersEagle:
				AsianStellersEagleName.SetActive (true);
				break;
			case EagleType.BaldEagle:
				BaldEagleName.SetActive (true);
				break;
			case EagleType.CrownedEagle:
				CrownedEagleName.SetActive (true);
				break;
			case EagleType.EuropeWhiteTailedEagle:
				EuropeWhiteTailedEagleName.SetActive (true);
				break;
			case EagleType.HarpyEagle:
				HarpyEagleName.SetActive (true);
				break;
		}
	}
	
	private void OnEagleShopSelected() {
		if (EagleShopSelected != null) {
			EagleShopSelected(this, EventArgs.Empty);
		}
	}
	
	private void OnMainMenuSelected() {
		if (MainMenuSelected != null) {
			MainMenuSelected(this, EventArgs.Empty);
		}
	}
	
	private void OnPlaySelected() {
		if (PlaySelected != null) {
			PlaySelected(this, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// Result sequence. It snapshots the profile's totals and the round's results, then advances
	/// local running totals step by step: round XP, round coins, score-derived rewards, then each
	/// completed mission. Each step flies a label and waits for its tween, then restarts the
	/// overall particles and counters from the running total. After waiting kAnimationDuration, it
	/// adds the step's amount. The profile is written only after all steps.
	/// </summary>
	private IEnumerator PlayGameResultAnimation() {
		long currentOverallCoinsValue = _gameState.CurrentEagleProfile.Coins;
		long currentOverallXPValue = _gameState.CurrentEagleProfile.XP;
		long currentOverallScoreValue = _gameState.CurrentEagleProfile.TotalSinglePlayerScore;
		int previousBestScoreValue = _gameState.CurrentEagleProfile.BestSinglePlayerScoreInOneGame;
		
		int currentCoinsValue = _gameState.CurrentGameData.Coins;
		int currentXPValue = _gameState.CurrentGameData.XP;
		int currentScoreValue = _gameState.CurrentGameData.Score;
		
		OvarallCoin.text = currentOverallCoinsValue.ToString ();
		OvarallXP.text = currentOverallXPValue.ToString ();
		OvarallScore.text = currentOverallScoreValue.ToString ();
		// Shows the best score held before this round; the profile's best is updated only near the
		// end of this method.
		PreviousBestScore.text = previousBestScoreValue.ToString ();
		
		List<GameMissionStatus> gameMissionStatusList = GameMissionController.GetSharedInstance ().GetCurrentMissions ();

		// Mission texts are filled only when at least three missions exist; the per-mission reward
		// steps below check each index on its own.
		if(gameMissionStatusList!=null && gameMissionStatusList.Count >=3){
			MissionStatus1Desc.text = gameMissionStatusList [0].Mission.Description;
			MissionStatus1Xp.text = gameMissionStatusList [0].Mission.XPRewards.ToString();
			MissionStatus1Coins.text = gameMissionStatusList [0].Mission.CoinRewards.ToString();
			
			MissionStatus2Desc.text = gameMissionStatusList [1].Mission.Description;
			MissionStatus2Xp.text = gameMissionStatusList [1].Mission.XPRewards.ToString();
			MissionStatus2Coins.text = gameMissionStatusList [1].Mission.CoinRewards.ToString();
			
			MissionStatus3Desc.text = gameMissionStatusList [2].Mission.Description;
			MissionStatus3Xp.text = gameMissionStatusList [2].Mission.XPRewards.ToString();
			MissionStatus3Coins.text = gameMissionStatusList [2].Mission.CoinRewards.ToString();
		}
		// Starts the four round counters together; Update drives them, and the next wait lets them
		// all finish.
		this._scoreCounterAnimationTimeElapsed = 0.0f;
		this._isScoreCounterAnimationRunning = true;
		
		this._coinCounterAnimationTimeElapsed = 0.0f;
		this._isCoinCounterAnimationRunning = true;
		
		this._xpCounterAnimationTimeElapsed = 0.0f;
		this._isXpCounterAnimationRunning = true;
		
		this._distanceCounterAnimationTimeElapsed = 0.0f;
		this._isDistanceCounterAnimationRunning = true;
		
		
		yield return new WaitForSeconds(kAnimationDuration);

		EarningXpToOvrallXp.gameObject.SetActive (true);

		EarningXpToOvrallXp.text = currentXPValue.ToString ();
		EarningXpToOvrallXpScale.ResetToBeginning();
		EarningXpToOvrallXpPosition.ResetToBeginning();
		EarningXpToOvrallXpScale.PlayForward();
		EarningXpToOvrallXpPosition.PlayForward();
		
		yield return new WaitForSeconds(EarningXpToOvrallXpPosition.duration);

		// The overall XP particle object is turned off and on again so it goes through activation
		// again even when it is already active.
		ParticleOvarallXP.SetActive (false);
		EarningXpToOvrallXp.gameObject.SetActive (false);

		
		ParticleOvarallXP.SetActive (true);
		AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
		// Round XP counts up from the profile's starting XP.
		this._overallXPCounterAnimationStartValue = currentOverallXPValue;
		this._overallXPCounterAnimationValueToAdd = currentXPValue;
		this._overallXPCounterAnimationTimeElapsed = 0.0f;
		this._isOverallXPCounterAnimationRunning = true;
		
		yield return new WaitForSeconds(kAnimationDuration);
		EarningCoinsToOvrallCoins.gameObject.SetActive (true);

		EarningCoinsToOvrallCoins.text = currentCoinsValue.ToString ();
		EarningCoinsToOvrallCoinsScale.ResetToBeginning();
		EarningCoinsToOvrallCoinsPosition.ResetToBeginning();
		EarningCoinsToOvrallCoinsScale.PlayForward();
		EarningCoinsToOvrallCoinsPosition.PlayForward();
		
		yield return new WaitForSeconds(EarningCoinsToOvrallCoinsPosition.duration);

		ParticleOvarallCoints.SetActive (false);
		EarningCoinsToOvrallCoins.gameObject.SetActive (false);
		
		
		ParticleOvarallCoints.SetActive (true);
		AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
		this._overallCoinsCounterAnimationStartValue = currentOverallCoinsValue;
		this._overallCoinsCounterAnimationValueToAdd = currentCoinsValue;
		this._overallCoinsCounterAnimationTimeElapsed = 0.0f;
		this._isOverallCoinsCounterAnimationRunning = true;

		yield return new WaitForSeconds(kAnimationDuration);
		// Running totals now include the round's coins and XP, and the score-derived rewards below
		// start from these.
		currentOverallCoinsValue = currentOverallCoinsValue + currentCoinsValue;
		currentOverallXPValue = currentOverallXPValue + currentXPValue;
		
		
		// Score converts to 1% as coins and 10% as XP, truncated. Example: score 1234 gives
		// (int)12.34 = 12 coins and (int)123.4 = 123 XP. A score under 10 gives 0 XP.
		currentCoinsValue = (int)(currentScoreValue * 0.01f);
		currentXPValue = (int)(currentScoreValue * 0.1f);
		
		ScoreToScore.text = currentScoreValue.ToString ();
		ScoreToScore.gameObject.SetActive (true);
		ScoreToScoreScale.ResetToBeginning();
		ScoreToScorePosition.ResetToBeginning();
		ScoreToScoreScale.PlayForward();
		ScoreToScorePosition.PlayForward();
		
		ScoreToXP.text = currentXPValue.ToString ();
		ScoreToXP.gameObject.SetActive (true);
		ScoreToXPScale.ResetToBeginning();
		ScoreToXPPosition.ResetToBeginning();
		ScoreToXPScale.PlayForward();
		ScoreToXPPosition.PlayForward();

		ScoreToCoins.text = currentCoinsValue.ToString ();
		ScoreToCoins.gameObject.SetActive (true);
		ScoreToCoinsScale.ResetToBeginning();
		ScoreToCoinsPosition.ResetToBeginning();
		ScoreToCoinsScale.PlayForward();
		ScoreToCoinsPosition.PlayForward();
		
		// All three flying labels share one wait, taken from the coins label's position tween
		// duration.
		yield return new WaitForSeconds(ScoreToCoinsPosition.duration);
		ScoreToCoins.gameObject.SetActive(false);
		ScoreToXP.gameObject.SetActive(false);
		ScoreToScore.gameObject.SetActive(false);
		ParticleOvarallXP.SetActive (false);
		ParticleOvarallCoints.SetActive (false);
		ParticleOvarallScore.SetActive (false);
		
		// Coins, XP and total score now count up together, each from its running total.
		this._overallCoinsCounterAnimationStartValue = currentOverallCoinsValue;
		this._overallCoinsCounterAnimationValueToAdd = currentCoinsValue;
		this._overallCoinsCounterAnimationTimeElapsed = 0.0f;
		this._isOverallCoinsCounterAnimationRunning=true;
		
		this._overallXPCounterAnimationStartValue = currentOverallXPValue;
		this._overallXPCounterAnimationValueToAdd = currentXPValue;
		this._overallXPCounterAnimationTimeElapsed = 0.0f;
		this._isOverallXPCounterAnimationRunning=true;
		
		this._overallScoreCounterAnimationStartValue = currentOverallScoreValue;
		this._overallScoreCounterAnimationValueToAdd = currentScoreValue;
		this._overallScoreCounterAnimationTimeElapsed = 0.0f;
		this._isOverallScoreCounterAnimationRunning=true;

		ParticleOvarallXP.SetActive (true);
		ParticleOvarallCoints.SetActive (true);
		ParticleOvarallScore.SetActive (true);
		AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
		
		yield return new WaitForSeconds(kAnimationDuration);
		
		// Example of the coin total so far: profile 100, round 20 and score 1234 give 100 + 20 +
		// 12 = 132, the start value for the first completed mission's coins.
		currentOverallCoinsValue = currentOverallCoinsValue + currentCoinsValue;
		currentOverallXPValue = currentOverallXPValue + currentXPValue;
		currentOverallScoreValue = currentOverallScoreValue + currentScoreValue;

		// Each completed mission adds its coin and XP rewards in order one, two, three. Incomplete
		// missions are skipped without any wait.
		if(gameMissionStatusList!=null){
			if(gameMissionStatusList.Count>=1 && gameMissionStatusList[0].IsComplete){

				currentCoinsValue = gameMissionStatusList[0].Mission.CoinRewards;
				currentXPValue =gameMissionStatusList[0].Mission.XPRewards;
				MissionOneCoinsToOverallCoins.text = currentCoinsValue.ToString();
				MissionOneCoinsToOverallCoins.gameObject.SetActive(true);
				
				MissionOneXpToOverallXp.text = currentXPValue.ToString();
				MissionOneXpToOverallXp.gameObject.SetActive(true);

				MissionOneCheckBoxScale.ResetToBeginning();
				MissionOneCheckBoxScale.PlayForward();
				MissionOneCheck.SetActive(true);
				
				ParticleMissionOne.SetActive(true);
				
				MissionOneCoinsPosition.ResetToBeginning();
				MissionOneCoinsPosition.PlayForward();
				
				MissionOneXPPosition.ResetToBeginning();
				MissionOneXPPosition.PlayForward();
				
				// The wait uses the coins label's position tween; the XP label's tween and the
				// check-box tween run alongside it.
				yield return new WaitForSeconds(MissionOneCoinsPosition.duration);
				
				ParticleOvarallXP.SetActive (false);
				ParticleOvarallCoints.SetActive (false);
				
				MissionOneCoinsToOverallCoins.gameObject.SetActive(false);
				MissionOneXpToOverallXp.gameObject.SetActive(false);
				
				
				ParticleOvarallXP.SetActive (true);
				ParticleOvarallCoints.SetActive (true);
				AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
				
				this._overallCoinsCounterAnimationStartValue = currentOverallCoinsValue;
				this._overallCoinsCounterAnimationValueToAdd = currentCoinsValue;
				this._overallCoinsCounterAnimationTimeElapsed = 0.0f;
				this._isOverallCoinsCounterAnimationRunning=true;
				
				this._overallXPCounterAnimationStartValue = currentOverallXPValue;
				this._overallXPCounterAnimationValueToAdd = currentXPValue;
				this._overallXPCounterAnimationTimeElapsed = 0.0f;
				this._isOverallXPCounterAnimationRunning=true;
				
				yield return new WaitForSeconds(kAnimationDuration);
				
				currentOverallCoinsValue = currentOverallCoinsValue + currentCoinsValue;
				currentOverallXPValue = currentOverallXPValue + currentXPValue;	
			}
			
			if(gameMissionStatusList.Count>=2 && gameMissionStatusList[1].IsComplete){

				currentCoinsValue = gameMissionStatusList[1].Mission.CoinRewards;
				currentXPValue =gameMissionStatusList[1].Mission.XPRewards;
				MissionTwoCoinsToOverallCoins.text = currentCoinsValue.ToString();
				MissionTwoCoinsToOverallCoins.gameObject.SetActive(true);
				
				MissionTwoXpToOverallXp.text = currentXPValue.ToString();
				MissionTwoXpToOverallXp.gameObject.SetActive(true);

				MissionTwoCheckBoxScale.ResetToBeginning();
				MissionTwoCheckBoxScale.PlayForward();
				MissionTwoCheck.SetActive(true);
				
				ParticleMissionTwo.SetActive(true);
				
				MissionTwoCoinsPosition.ResetToBeginning();
				MissionTwoCoinsPosition.PlayForward();
				
				MissionTwoXPPosition.ResetToBeginning();
				MissionTwoXPPosition.PlayForward();

				yield return new WaitForSeconds(MissionTwoCoinsPosition.duration);
				
				ParticleOvarallXP.SetActive (false);
				ParticleOvarallCoints.SetActive (false);
				
				MissionTwoCoinsToOverallCoins.gameObject.SetActive(false);
				MissionTwoXpToOverallXp.gameObject.SetActive(false);
				
				
				ParticleOvarallXP.SetActive (true);
				ParticleOvarallCoints.SetActive (true);
				AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
				
				this._overallCoinsCounterAnimationStartValue = currentOverallCoinsValue;
				this._overallCoinsCounterAnimationValueToAdd = currentCoinsValue;
				this._overallCoinsCounterAnimationTimeElapsed = 0.0f;
				this._isOverallCoinsCounterAnimationRunning=true;
				
				this._overallXPCounterAnimationStartValue = currentOverallXPValue;
				this._overallXPCounterAnimationValueToAdd = currentXPValue;
				this._overallXPCounterAnimationTimeElapsed = 0.0f;
				this._isOverallXPCounterAnimationRunning=true;
				
				yield return new WaitForSeconds(kAnimationDuration);
				
				currentOverallCoinsValue = currentOverallCoinsValue + currentCoinsValue;
				currentOverallXPValue = currentOverallXPValue + currentXPValue;	
				
			}
			
			if(gameMissionStatusList.Count>=3 && gameMissionStatusList[2].IsComplete){
				
				currentCoinsValue = gameMissionStatusList[2].Mission.CoinRewards;
				currentXPValue =gameMissionStatusList[2].Mission.XPRewards;
				MissionThreeCoinsToOverallCoins.text = currentCoinsValue.ToString();
				MissionThreeCoinsToOverallCoins.gameObject.SetActive(true);
				
				MissionThreeXpToOverallXp.text = currentXPValue.ToString();
				MissionThreeXpToOverallXp.gameObject.SetActive(true);

				MissionThreeCheckBoxScale.ResetToBeginning();
				MissionThreeCheckBoxScale.PlayForward();
				MissionThreeCheck.SetActive(true);
				
				ParticleMissionThree.SetActive(true);
				
				MissionThreeCoinsPosition.ResetToBeginning();
				MissionThreeCoinsPosition.PlayForward();
				
				MissionThreeXPPosition.ResetToBeginning();
				MissionThreeXPPosition.PlayForward();
				
				yield return new WaitForSeconds(MissionThreeCoinsPosition.duration);
				
				ParticleOvarallXP.SetActive (false);
				ParticleOvarallCoints.SetActive (false);
				
				MissionThreeCoinsToOverallCoins.gameObject.SetActive(false);
				MissionThreeXpToOverallXp.gameObject.SetActive(false);
				
				
				ParticleOvarallXP.SetActive (true);
				ParticleOvarallCoints.SetActive (true);
				AudioController.GetSharedInstance().PlayEagleCollectSFX(this.SoundForRewards, false, true);
				
				this._overallCoinsCounterAnimationStartValue = currentOverallCoinsValue;
				this._overallCoinsCounterAnimationValueToAdd = currentCoinsValue;
				this._overallCoinsCounterAnimationTimeElapsed = 0.0f;
				this._isOverallCoinsCounterAnimationRunning=true;
				
				this._overallXPCounterAnimationStartValue = currentOverallXPValue;
				this._overallXPCounterAnimationValueToAdd = currentXPValue;
				this._overallXPCounterAnimationTimeElapsed = 0.0f;
				this._isOverallXPCounterAnimationRunning=true;
				
				yield return new WaitForSeconds(kAnimationDuration);
				
				currentOverallCoinsValue = currentOverallCoinsValue + currentCoinsValue;
				currentOverallXPValue = currentOverallXPValue + currentXPValue;	

			}
		}


		// Running totals replace the profile's values only here. Example: profile 100 coins, round
		// 20, score 1234, and only mission one complete with 50 coins saves 100 + 20 + 12 + 50 =
		// 182.
		_gameState.CurrentEagleProfile.Coins = currentOverallCoinsValue;
		
		_gameState.CurrentEagleProfile.XP = currentOverallXPValue;

		_gameState.CurrentEagleProfile.TotalSinglePlayerScore = currentOverallScoreValue;

		// Compared against the best score the profile held before this round, so a tie is not a
		// new high score. The high-score particle is turned off before on so its object is
		// activated again.
		if (this._gameState.CurrentGameData.Score > this._gameState.CurrentEagleProfile.BestSinglePlayerScoreInOneGame) {
			this._gameState.CurrentEagleProfile.BestSinglePlayerScoreInOneGame = this._gameState.CurrentGameData.Score;
			ParticleHighScore.SetActive(false);
			HighScoreImage.SetActive(true);
			ParticleHighScore.SetActive(true);
			AudioController.GetSharedInstance().PlaySFX(this.SoundForHighScore, false);
		}
		
		// The profile is saved before the five profiles are read back through PersistenceManager
		// below.
		PersistenceManager.SaveEagleProfile (_gameState.CurrentEagleProfile);
		
		
		long[] singlePlayerScoreList = new long[5];
		singlePlayerScoreList[0] = PersistenceManager.GetEagleProfile(EagleType.AsianStellersEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[1] = PersistenceManager.GetEagleProfile(EagleType.BaldEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[2] = PersistenceManager.GetEagleProfile(EagleType.CrownedEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[3] = PersistenceManager.GetEagleProfile(EagleType.EuropeWhiteTailedEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[4] = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle).TotalSinglePlayerScore;
		
		// Highest TotalSinglePlayerScore across the five eagle types; starting at 0 keeps the
		// result from being negative.
		long topSinglePlayerScore = 0;
		
		foreach (long singlePlayerScore in singlePlayerScoreList) {
			if (singlePlayerScore > topSinglePlayerScore) {
				topSinglePlayerScore = singlePlayerScore;
			}
		}
		
		// Leaderboard score is the average of the multiplayer score and that top single-player
		// total, computed in float and truncated. Example: multiplayer 300 and top 901 give
		// (long)(1201 / 2.0) = 600.
		_gameState.LeaderBoardScore = (long) ((_gameState.MultiplayerScore + topSinglePlayerScore) / 2.0f);
				
		// Sent only when higher than LastSyncedScore; equal or lower values are not uploaded.
		if (this._gameState.LeaderBoardScore > this._gameState.LastSyncedScore) {
			
			LeaderboardData leaderboardData = new LeaderboardData ();
			leaderboardData.Score = _gameState.LeaderBoardScore;
			OnlineGameManager.GetSharedInstance().UpdateLeaderBoard(leaderboardData);
		}
		
		// Game state is saved after the leaderboard score is set, and mission updates for the
		// profile come as the very last step.
		PersistenceManager.SaveGameState (_gameState);
		
		GameMissionController.GetSharedInstance().UpdateMissionsForEagleProfile();
	}
}
