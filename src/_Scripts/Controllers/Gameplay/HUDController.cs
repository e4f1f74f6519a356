/*
 * Show and Hide go through StartScreenRoutine, so a newer call stops the one still running. Show,
 * the count down and the calibrate screen each wait on LoadAssets first, and HUD assets are loaded
 * at most once until they are unloaded. Two flags drive the screen. _isShown lets Update refresh
 * the status labels and tick the power-up timers, and lets the missile lock and fire button
 * appear. _isActive opens the buttons only after the show animation has finished. Results go back
 * to the owner through the CountDownCompleted, PauseSelected and TiltCalibrateDissmissed events.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The in-game HUD: the run's score, coins, distance, speed, level, health, jetpack fuel and missiles,
/// the pause button, the count down before a run, the tilt calibration screen, the timers of the
/// jetpack, coin magnet and score multiplier, and the missile lock with its fire button.
/// </summary>
public class HUDController : MonoBehaviour
{
    #region Constants
    private const int kCountDownStart = 3;
    private const float kCountDownStepDuration = 1.0f;
    #endregion

    #region Instance Variables
    private ScreenAssetManager _assetManager;
    private AudioController _audioController;
    private GameState _gameState;
    /// <summary>
    /// Set before the load is awaited, so a LoadAssets started while the first load is still
    /// running skips loading and returns at once; UnLoadAssets clears it.
    /// </summary>
    private bool _areAssetsLoaded = false;
    /// <summary>
    /// True from the moment _Show has filled in the status until _Hide starts; while it is false,
    /// timers do not tick and no indicator, lock marker or fire button is shown.
    /// </summary>
    private bool _isShown = false;
    /// <summary>
    /// True only once the show animation's duration has passed; the pause and fire handlers ignore
    /// taps while it is false.
    /// </summary>
    private bool _isActive = false;
    /// <summary>
    /// The Show or Hide coroutine last started, kept so the next one can stop it.
    /// </summary>
    private IEnumerator _screenRoutine;
    private PowerUpTimer _jetPackTimer;
    private PowerUpTimer _coinMagnetTimer;
    private PowerUpTimer _scoreMultiplierTimer;
    private PowerUpTimer[] _timers;
    #endregion

    #region Nested Types
    /// <summary>
    /// A power-up's time remaining and the indicator that counts it down.
    /// </summary>
    private class PowerUpTimer
    {
        public GameObject Indicator;
        public UILabel Label;
        /// <summary>
        /// Update keeps subtracting from it, so it can go below zero; the indicator shows only
        /// while it is above zero.
        /// </summary>
        public float TimeRemaining = 0.0f;
    }
    #endregion

    #region Property Interface
    public UIPanel CurrentPanel;
    public UITweener CurrentScreenAnimation;

    // Game status
    public GameObject GameStatusGameObject;
    public UILabel ScoreLabel;
    public UILabel CoinsLabel;
    public UILabel DistanceLabel;
    public UILabel SpeedLabel;
    public UILabel LevelLabel;
    public UISlider HealthBar;
    public UILabel JetPackFuelLabel;
    public UILabel MissilesLabel;

    // Power-up timers
    public GameObject JetPackTimerGameObject;
    public UILabel JetPackTimerLabel;
    public GameObject CoinMagnetTimerGameObject;
    public UILabel CoinMagnetTimerLabel;
    public GameObject ScoreMultiplierTimerGameObject;
    public UILabel ScoreMultiplierTimerLabel;

    // Missile lock
    public GameObject MissileLockGameObject;
    public GameObject FireMissileButtonGameObject;
    public Camera GameCamera;
    public Camera UICamera;

    // Count down and tilt calibration
    public GameObject CountDownGameObject;
    public UILabel CountDownLabel;
    public GameObject CalibrateScreenGameObject;
    #endregion

    #region Event Handling Methods
    public event EventHandler<EventArgs> CountDownCompleted;
    public event EventHandler<EventArgs> PauseSelected;
    public event EventHandler<EventArgs> TiltCalibrateDissmissed;

    protected void OnCountDownCompleted()
    {
        if (CountDownCompleted != null)
        {
            CountDownCompleted(this, EventArgs.Empty);
        }
    }

    protected void OnPauseSelected()
    {
        if (PauseSelected != null)
        {
            PauseSelected(this, EventArgs.Empty);
        }
    }

    protected void OnTiltCalibrateDissmissed()
    {
        if (TiltCalibrateDissmissed != null)
        {
            TiltCalibrateDissmissed(this, EventArgs.Empty);
        }
    }
    #endregion

    #region Unity Interface
    void Awake()
    {
        // Built in Awake so that _timers exists before Start calls HideGameplayIndicators.
        _jetPackTimer = new PowerUpTimer { Indicator = JetPackTimerGameObject, Label = JetPackTimerLabel };
        _coinMagnetTimer = new PowerUpTimer { Indicator = CoinMagnetTimerGameObject, Label = CoinMagnetTimerLabel };
        _scoreMultiplierTimer = new PowerUpTimer { Indicator = ScoreMultiplierTimerGameObject, Label = ScoreMultiplierTimerLabel };
        _timers = new PowerUpTimer[] { _jetPackTimer, _coinMagnetTimer, _scoreMultiplierTimer };
    }

    void Start()
    {
        _assetManager = ScreenAssetManager.GetSharedInstance();
        _audioController = AudioController.GetSharedInstance();
        _gameState = AppController.GetSharedInstance().GameState;

        // The panel starts invisible and inactive; only _Show activates it and plays the fade-in.
        CurrentPanel.alpha = 0.0f;
        CurrentPanel.gameObject.SetActive(false);
        CountDownGameObject.SetActive(false);
        CalibrateScreenGameObject.SetActive(false);
        HideGameplayIndicators();
    }

    void Update()
    {
        if (_isShown)
        {
            foreach (PowerUpTimer timer in _timers)
            {
                // Runs only while shown, so a timer's remaining time stays frozen while the HUD is
                // hidden and carries on after the next Show.
                timer.TimeRemaining -= Time.deltaTime;
                UpdateTimer(timer);
            }

            UpdateGameStatus();
        }
    }

    void OnDestroy()
    {
        UnLoadAssets();
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// Shows the HUD.
    /// </summary>
    /// <param name="showGameStatus">Show the run's status (score, coins, distance, health...) and the pause button;
    /// false shows only the gameplay indicators (power-up timers, missile lock and fire button).</param>
    public void Show(bool showGameStatus)
    {
        StartScreenRoutine(_Show(showGameStatus));
    }

    public void Hide()
    {
        StartScreenRoutine(_Hide());
    }

    /// <summary>
    /// Plays the start sound and counts down 3-2-1, then raises CountDownCompleted.
    /// </summary>
    public void StartCountDown(AudioClip clip)
    {
        StartCoroutine(CountDown(clip));
    }

    /// <summary>
    /// Shows the screen that asks the player to hold the device in the position to play in;
    /// CalibrateButtonSelected dismisses it.
    /// </summary>
    public void ShowCalibrateScreen()
    {
        StartCoroutine(_ShowCalibrateScreen());
    }

    public void DeployJetPack(float duration)
    {
        StartTimer(_jetPackTimer, duration);
    }

    public void UnDeployJetPack()
    {
        // A zero duration makes UpdateTimer hide the indicator straight away.
        DeployJetPack(0.0f);
    }

    public void DeployCoinMagnet(float duration)
    {
        StartTimer(_coinMagnetTimer, duration);
    }

    public void UnDeployCoinMagnet()
    {
        DeployCoinMagnet(0.0f);
    }

    public void DeployScoreMultiplier(float duration)
    {
        StartTimer(_scoreMultiplierTimer, duration);
    }

    public void UnDeployScoreMultiplier()
    {
        DeployScoreMultiplier(0.0f);
    }

    /// <summary>
    /// Puts the lock marker over the target (a position in the game world).
    /// </summary>
    public void ShowMissileLock(Vector3 targetPosition)
    {
        // Ignored while the HUD is hidden, so the marker does not appear over a hidden screen.
        if (!_isShown)
        {
            return;
        }
        // Converts the target to game-camera screen pixels, then into the UI camera's world space,
        // so the marker lands over the target on screen.
        Vector3 screenPosition = GameCamera.WorldToScreenPoint(targetPosition);
        // Here z is the distance from the UI camera that ScreenToWorldPoint uses; zero puts the
        // marker in the camera's plane instead of at the target's depth from the game camera.
        screenPosition.z = 0.0f;
        MissileLockGameObject.transform.position = UICamera.ScreenToWorldPoint(screenPosition);
        MissileLockGameObject.SetActive(true);
    }

    public void HideMissileLock()
    {
        MissileLockGameObject.SetActive(false);
    }

    public void ShowFireMissileButton()
    {
        if (_isShown)
        {
            FireMissileButtonGameObject.SetActive(true);
        }
    }

    public void HideFireMissileButton()
    {
        FireMissileButtonGameObject.SetActive(false);
    }

    public void UpdateJetPackFuelStatus()
    {
        JetPackFuelLabel.text = _gameState.CurrentGameData.NumberOfJetPackFuelAvailable.ToString();
    }

    public void UpdateMissileStatus()
    {
        MissilesLabel.text = _gameState.CurrentGameData.NumberOfMissilesAvailable.ToString();
    }
    #endregion

    #region Button Handlers
    public void PauseButtonSelected()
    {
        if (_isActive)
        {
            OnPauseSelected();
        }
    }

    public void FireMissileButtonSelected()
    {
        if (_isActive)
        {
            EagleController.GetSharedInstance().FireMissile();
        }
    }

    public void CalibrateButtonSelected()
    {
        // Checking activeSelf makes further taps after dismissal do nothing, so the event is
        // raised once per showing.
        if (CalibrateScreenGameObject.activeSelf)
        {
            CalibrateScreenGameObject.SetActive(false);
            OnTiltCalibrateDissmissed();
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator _Show(bool showGameStatus)
    {
        _isActive = false;
        // The labels below need the HUD assets, so the status is filled in only after the load
        // finishes.
        yield return StartCoroutine(LoadAssets());

        GameStatusGameObject.SetActive(showGameStatus);
        // The eagle's level does not change during a run
        LevelLabel.text = ((int)_gameState.CurrentEagleProfile.DifficultyLevel).ToString();
        UpdateGameStatus();
        // Set before the panel animates, so Update refreshes the status during the fade-in.
        _isShown = true;

        CurrentPanel.gameObject.SetActive(true);
        CurrentScreenAnimation.PlayForward();
        yield return new WaitForSeconds(CurrentScreenAnimation.duration);
        _isActive = true;
    }

    private IEnumerator _Hide()
    {
        _isActive = false;
        // Both flags are cleared first, so Update stops ticking timers and nothing shows the lock
        // or fire button during the fade-out.
        _isShown = false;
        HideGameplayIndicators();

        CurrentScreenAnimation.PlayReverse();
        yield return new WaitForSeconds(CurrentScreenAnimation.duration);
        CurrentPanel.gameObject.SetActive(false);
        // If a Show stops this coroutine before this line, the assets stay loaded and
        // _areAssetsLoaded stays true, so that Show does not load them again.
        UnLoadAssets();
    }

    private IEnumerator CountDown(AudioClip clip)
    {
        yield return StartCoroutine(LoadAssets());

        _audioController.PlaySFX(clip, false);
        CountDownGameObject.SetActive(true);
        // Shows 3, 2 and 1 for one second each, about three seconds after the sound starts. It is
        // not run through StartScreenRoutine, so a Hide does not stop it.
        for (int count = kCountDownStart; count > 0; count--)
        {
            CountDownLabel.text = count.ToString();
            yield return new WaitForSeconds(kCountDownStepDuration);
        }
        CountDownGameObject.SetActive(false);

        OnCountDownCompleted();
    }

    private IEnumerator _ShowCalibrateScreen()
    {
        yield return StartCoroutine(LoadAssets());

        CalibrateScreenGameObject.SetActive(true);
    }

    private IEnumerator LoadAssets()
    {
        if (!_areAssetsLoaded)
        {
            _areAssetsLoaded = true;
            yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.HUD, 1, false));
        }
    }
    #endregion

    #region Convenience Methods
    private void StartScreenRoutine(IEnumerator routine)
    {
        // A Show right after a Hide (or the reverse) replaces it
        if (_screenRoutine != null)
        {
            StopCoroutine(_screenRoutine);
        }
        _screenRoutine = routine;
        StartCoroutine(_screenRoutine);
    }

    private void UnLoadAssets()
    {
        if (_areAssetsLoaded)
        {
            _areAssetsLoaded = false;
            _assetManager.UnLoadAssetsForScreen(UIScreen.HUD, false);
        }
    }

    private void UpdateGameStatus()
    {
        GameData gameData = _gameState.CurrentGameData;
        ScoreLabel.text = gameData.Score.ToString();
        CoinsLabel.text = gameData.Coins.ToString();
        // Two decimals; for example, 12.3456 is shown as "12.35".
        DistanceLabel.text = gameData.Distance.ToString("0.00");
        // The cast truncates, so 42.9 mph is shown as "42".
        SpeedLabel.text = ((int)gameData.SpeedMph).ToString();
        // The bar takes only 0 to 1: a health of 1.2 shows a full bar and -0.1 an empty one.
        HealthBar.value = Mathf.Clamp01(gameData.Health);
        UpdateJetPackFuelStatus();
        UpdateMissileStatus();
    }

    private void StartTimer(PowerUpTimer timer, float duration)
    {
        // Replaces rather than adds: deploying 5 s while 2 s remain leaves 5 s, not 7.
        timer.TimeRemaining = duration;
        UpdateTimer(timer);
    }

    private void UpdateTimer(PowerUpTimer timer)
    {
        // Math.Ceiling rounds the seconds up, so 2.1 s shows "3" and 0.4 s shows "1"; at zero or
        // below the indicator is hidden.
        bool isRunning = _isShown && timer.TimeRemaining > 0.0f;
        timer.Indicator.SetActive(isRunning);
        if (isRunning)
        {
            timer.Label.text = ((int)Math.Ceiling(timer.TimeRemaining)).ToString();
        }
    }

    /// <summary>
    /// Used by Start and by _Hide, so each showing starts with no timers, lock marker or fire
    /// button visible.
    /// </summary>
    private void HideGameplayIndicators()
    {
        foreach (PowerUpTimer timer in _timers)
        {
            timer.Indicator.SetActive(false);
        }
        MissileLockGameObject.SetActive(false);
        FireMissileButtonGameObject.SetActive(false);
    }
    #endregion
}
