/*
 * Runs one round of the flying game. Input becomes eagle movement and a target speed, the actual
 * speed eases toward that target every frame, and the result is turned into miles flown, score,
 * health drain and mission progress. Awake makes this object the input delegate and subscribes to
 * eagle and destructible events, and Start fetches the shared game state, settings, audio and
 * mission controllers. Callers call UpdateGameConfigurations, which sets the start cruising speed,
 * and the ConfigureGame methods before StartGame; PauseGame and ResumeGame toggle the running flag
 * and the pausable waits. Collision and prey-attack coroutines slow the eagle for one second, and
 * a round ends through OnGameOver, which raises GameOver.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Implements IEagleInputDelegate so that InputController, which gets this object as its delegate
/// in Awake, delivers each input sample to HandleInput.
/// </summary>
public class GameController : MonoBehaviour, IEagleInputDelegate
{
    #region Constants
    /// <summary>
    /// Unscaled speed that UpdateGameConfigurations multiplies by the settings and difficulty terms
    /// to get _startCruisingSpeed.
    /// </summary>
    private const float kBaseCruisingSpeed = 75.0f;
    /// <summary>
    /// Together with kCruisingSpeedupFactor this sets how fast the cruise speed grows: the factor
    /// 0.0115 is added once per 10 seconds of running time, so after 100 s cruising is 1 + 10 *
    /// 0.0115 = 1.115 times the start speed.
    /// </summary>
    private const float kCruisingSpeedupDuration = 10.0f;
    private const float kCruisingSpeedupFactor = 0.0115f;
    /// <summary>
    /// Seconds after the latest prey capture during which prey points count double. Every capture
    /// restarts this window.
    /// </summary>
    private const float kPreyCaptureScoreMultiplicationDuration = 2.5f;
    /// <summary>
    /// Points added for each kUnitDistanceInMilesRequiredToAddScore flown. With 0.01 miles per
    /// point, a 1.5-mile flight earns 150 points from distance alone.
    /// </summary>
    private const int kScoreForFlyingUnitDistance = 1;
    private const float kUnitDistanceInMilesRequiredToAddScore = 0.01f;
    /// <summary>
    /// Length of a high-score challenge in seconds of running time. UpdateMultiplayerGameStatus
    /// ends the round once _gameTimeElapsed reaches it.
    /// </summary>
    public const float kMaximumTimeForHighScoreChallenge = 180.0f;
    #endregion

    #region Instance Variables
    /// <summary>
    /// Gates all per-frame work in Update. StartGame and ResumeGame set it last, and PauseGame and
    /// OnGameOver clear it.
    /// </summary>
    private bool _isGameRunning = false;
    /// <summary>
    /// The collision and prey-attack coroutines set these two flags for one second. While either is
    /// set, HandleInput skips the jetpack and speed-up handling but still moves the eagle.
    /// </summary>
    private bool _isHandlingCollision = false;
    private bool _isHandlingPreyAttack = false;
    /// <summary>
    /// Set once health runs out. It stops UpdateGameData, mission time and the multiplayer checks,
    /// and HandleInput then only moves the eagle.
    /// </summary>
    private bool _isDeathInitiated = false;
    /// <summary>
    /// Seconds of running time since StartGame. Update adds to it only while _isGameRunning is
    /// true, so paused time is not counted.
    /// </summary>
    private float _gameTimeElapsed = 0.0f;
    private bool _scoreMultiplierForPreyCaptureIsOn = false;
    private float _timeElapsedSinceLastPreyCapture = 0.0f;
    private float _distanceCoveredAfterAddingScore = 0.0f;
    /// <summary>
    /// Speed actually sent to the grid renderer. Update eases it toward _targetSpeed, while the
    /// coroutines set it directly to make the slowdown instant.
    /// </summary>
    private float _currentSpeed;
    private float _targetSpeed;
    /// <summary>
    /// Set only by UpdateGameConfigurations, so that call must happen before StartGame.
    /// UpdateGameData divides by this value.
    /// </summary>
    private float _startCruisingSpeed;
    /// <summary>
    /// Grows from _startCruisingSpeed with running time and is capped at 2.5 times that speed.
    /// Speed targets are computed as multiples of its current value.
    /// </summary>
    private float _cruisingSpeed;
    private GameState _gameState;
    private GameSettingsData _gameSettings;
    private AudioController _audioController;
    private GameMissionController _gameMissionController;
    #endregion

    #region Property Interface
    public Light SceneLight;
    public HUDController HUDController;
    public InputController InputController;
    public CameraController CameraController;
    public LevelManager LevelManager;
    public LevelGridRenderer GridRenderer;
    public EagleController EagleController;
    public PreyAudioHelper PreyAudioHelper;
    public DestructibleMasterController DestructibleMasterController;
    public AudioClip SoundForMissileExplosion;
    #endregion
    
    #region Event Handling Methods
    public event EventHandler<EventArgs> GameOver;
    #endregion

    #region Delegate Methods
    /// <summary>
    /// HandleInput is called once per input sample. side and height always move the eagle. A
    /// jetpackSwipe above 0.5 deploys the jetpack, and a speedUp of exactly 1.0 means the player is
    /// holding the flap boost; any other value drops back to cruising.
    /// </summary>
    void IEagleInputDelegate.HandleInput(float side, float height, float turn, float jetpackSwipe, float speedUp)
    {
        if (!_isHandlingCollision && !_isHandlingPreyAttack && !_isDeathInitiated)
        {
            // Flapping is stopped before the jetpack is deployed, so the wing animation does not
            // run under jetpack thrust.
            if (jetpackSwipe > 0.5f)
            {
                if (EagleController.IsFlappingWings())
                {
                    EagleController.StopFlappingWings();   
                }
                EagleController.DeployJetpack();    
            }
        
            // While the jetpack is active, the target speed set by EagleController_JetpackDeployed
            // is left alone until the JetpackExhausted handler resets it.
            if (!EagleController.IsJetpackActive)
            {
                if (speedUp == 1.0f)
                {
                    // The flap boost is the base setting plus the exo-wings boost when those are
                    // equipped.
                    float boostFactor = _gameSettings.EagleFlappingBoost;
                    if (_gameState.CurrentGameData.ExoWingsAvailable)
                    {
                        boostFactor += _gameState.CurrentGameData.ExoWingsSpeedBoostFactor;
                    }
                    if (_gameState.GamePlayMode == GamePlayMode.Tutorial)
                    {
                        _targetSpeed = (1 + boostFactor) * _cruisingSpeed;
                    }
                    else
                    {
                        // Difficulty adds 1% per level above 1. With boost 0.3 at difficulty 3 the
                        // target is (1 + 0.3 + 0.02) = 1.32 times cruising, and at difficulty 1
                        // the extra term is zero. The Tutorial branch above leaves this term out.
                        float levelBoostFactor = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
                        _targetSpeed = (1 + boostFactor + 0.01f * (levelBoostFactor - 1)) * _cruisingSpeed;
                    }
                    if (!EagleController.IsFlappingWings())
                    {
                        EagleController.StartFlappingWings();
                    }
                }
                else
                {
                    // Releasing the boost only resets the target. Update then eases _currentSpeed
                    // back down over the following frames instead of dropping it at once.
                    _targetSpeed = _cruisingSpeed;
                    if (EagleController.IsFlappingWings())
                    {
                        EagleController.StopFlappingWings();
                    }
                }
            }
        }
        // Movement limits come from the grid renderer around the eagle's current position and are
        // applied even while input handling above is blocked.
        Vector2 lowerBounds;
        Vector2 upperBounds;
        Vector3 eagleCenter = EagleController.GetEaglePosition();
        GridRenderer.GetPlayerBounds(out lowerBounds, out upperBounds, eagleCenter);
        // The upper x limit is widened by 2 units before it is passed to Move, which lets the
        // eagle go that far past the renderer's bound on that side.
        float upperBoundOffsetXForEagleMovementRestriction = 2.0f;
        upperBounds.x += upperBoundOffsetXForEagleMovementRestriction;
        EagleController.Move(side, height, lowerBounds, upperBounds);
    }
    #endregion

    #region Unity Interface
    void Awake()
    {
        // Keep the screen awake while the game is in progress
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Set the input delegate for the eagle
        InputController.InputDelegate = this;
        
        // Register for the events on the game play objects
        EagleController.JetpackDeployed += EagleController_JetpackDeployed;
        EagleController.JetpackExhausted += EagleController_JetpackExhausted;

        EagleController.CoinMagnetDeployed += EagleController_CoinMagnetDeployed;
        EagleController.CoinMagnetExhausted += EagleController_CoinMagnetExhausted;

        EagleController.MissileLaunched += EagleController_MissileLaunched;

        EagleController.DeathAnimationCompleted += Eagle_DeathAnimationCompleted;
        EagleController.CollidedWithObstacle += Eagle_CollidedWithObstacle;
        EagleController.ObjectCollected += Eagle_ObjectCollected;

        EagleController.PickedPrey += Eagle_PickedPrey;
        EagleController.EnemyAttacked += Eagle_EnemyAttacked;

        // These events drive the missile-lock HUD and the explosion sound in the destructible
        // handlers below.
        DestructibleMasterController.DestructibleEnteredFiringRange += DestructibleMasterController_DestructibleEnteredFiringRange;
        DestructibleMasterController.DestructibleExitedFiringRange += DestructibleMasterController_DestructibleExitedFiringRange;
        DestructibleMasterController.DestructibleExploded += DestructibleMasterController_DestructibleExploded;
    }

    void Start()
    {
        // The shared state, settings, audio and mission objects are cached here, and every handler
        // and Update step below reads them through these fields.
        _gameState = AppController.GetSharedInstance().GameState;
        _gameSettings = AppController.GetSharedInstance().GameSettings;
        _audioController = AudioController.GetSharedInstance();
        _gameMissionController = GameMissionController.GetSharedInstance();
    }

    /// <summary>
    /// Update does nothing unless a round is running. The order inside matters: the multiplier
    /// timer runs first, then cruise speed, then speed easing, then the data that depends on the
    /// eased speed.
    /// </summary>
    void Update()
    {
        if (_isGameRunning)
        {
            _gameTimeElapsed += Time.deltaTime;

            // The double-score window closes once more than 2.5 s have passed since the last
            // capture, and the HUD indicator is removed at the same moment.
            if (_scoreMultiplierForPreyCaptureIsOn)
            {
                _timeElapsedSinceLastPreyCapture += Time.deltaTime;
                if (_timeElapsedSinceLastPreyCapture > kPreyCaptureScoreMultiplicationDuration)
                {
                    _scoreMultiplierForPreyCaptureIsOn = false;
                    HUDController.UnDeployScoreMultiplier();
                }
            }

            // Linear growth with time: at 200 s the speed is (1 + 20 * 0.0115) = 1.23 times the
            // start speed.
            _cruisingSpeed = (1 + _gameTimeElapsed / kCruisingSpeedupDuration * kCruisingSpeedupFactor) * _startCruisingSpeed;
            // The cap of 2.5 times the start speed is reached after about 1304 s, because 1.5 /
            // 0.0115 * 10 = 1304.
            _cruisingSpeed = Mathf.Clamp(_cruisingSpeed, _startCruisingSpeed, _startCruisingSpeed * 2.5f);
        
            // Using deltaTime as the Lerp fraction closes a share of the remaining gap each frame.
            // At 60 fps that is about 1.7% per frame, which is roughly 63% of the gap per second.
            _currentSpeed = Mathf.Lerp(_currentSpeed, _targetSpeed, Time.deltaTime);
            
            if (GridRenderer != null)
            {
                GridRenderer.SetSpeed(_currentSpeed);
            }

            // Tutorial rounds never accumulate distance, score or health drain. After death
            // starts, no more data or mission time is recorded while the death animation plays.
            if (!_isDeathInitiated && (_gameState.GamePlayMode != GamePlayMode.Tutorial))
            {
                UpdateGameData(); 
                if (_gameState.GamePlayMode == GamePlayMode.MultiPlayer)
                {
                    UpdateMultiplayerGameStatus();  
                }
                else
                {
                    // Mission time is advanced in every running non-tutorial, non-multiplayer
                    // round.
                    _gameMissionController.UpdateTime(Time.deltaTime);                      
                }
            }
        }
    }
    #endregion

    #region Eagle Controller Event Handler Methods
    /// <summary>
    /// The jetpack target is a multiple of cruising speed at the moment of deployment. With the
    /// default factor 0.5 and cruising at 80, the target is 120. Outside the Tutorial, one fuel
    /// unit is taken from both the round count and the stored inventory.
    /// </summary>
    public void EagleController_JetpackDeployed(object sender, EventArgs eventArgs)
    {
        _targetSpeed = (1 + _gameState.CurrentGameData.JetPackBoostFactor) * _cruisingSpeed;
        HUDController.DeployJetPack(_gameState.CurrentGameData.JetPackBoostDuration);

        if (_gameState.GamePlayMode != GamePlayMode.Tutorial)
        {
            _gameState.CurrentGameData.NumberOfJetPackFuelAvailable--;
            _gameState.CurrentEagleProfile.Inventory.JetpackFuel--;
        }
    }

    /// <summary>
    /// This handler restores cruising as the target. Flapping was stopped on deployment, so no flap
    /// boost needs to be restored.
    /// </summary>
    public void EagleController_JetpackExhausted(object sender, EventArgs eventArgs)
    {
        _targetSpeed = _cruisingSpeed;
        HUDController.UnDeployJetPack();
    }

    /// <summary>
    /// In the Tutorial the magnet flag and HUD timer are not touched, so no magnet indicator
    /// appears there.
    /// </summary>
    public void EagleController_CoinMagnetDeployed(object sender, EventArgs eventArgs)
    {
        if (_gameState.GamePlayMode != GamePlayMode.Tutorial)
        {
            _gameState.CurrentGameData.CoinMagnetAvailable = true;
            HUDController.DeployCoinMagnet(_gameState.CurrentGameData.CoinMagnetDuration);
        }
    }

    public void EagleController_CoinMagnetExhausted(object sender, EventArgs eventArgs)
    {
        if (_gameState.GamePlayMode != GamePlayMode.Tutorial)
        {
            _gameState.CurrentGameData.CoinMagnetAvailable = false;
            HUDController.UnDeployCoinMagnet();                         
        }
    }

    /// <summary>
    /// Outside the Tutorial each launch spends one missile from both the round count and the stored
    /// inventory before the HUD is refreshed.
    /// </summary>
    public void EagleController_MissileLaunched(object sender, EventArgs eventArgs)
    {
        if (_gameState.GamePlayMode != GamePlayMode.Tutorial)
        {
            _gameState.CurrentGameData.NumberOfMissilesAvailable--;
            _gameState.CurrentEagleProfile.Inventory.Missiles--;
            HUDController.UpdateMissileStatus();
        }
    }

    /// <summary>
    /// A round that ends by death reaches OnGameOver only here, after the eagle's death animation
    /// has finished.
    /// </summary>
    private void Eagle_DeathAnimationCompleted(object sender, EventArgs args)
    {
        OnGameOver();
    }

    /// <summary>
    /// Ignored once death has started. In the Tutorial a hit never costs health and always triggers
    /// the slowdown. Otherwise health drops, and if it reaches about zero no slowdown is started;
    /// the next UpdateGameData sees health at or below 0 and starts death.
    /// </summary>
    private void Eagle_CollidedWithObstacle(object sender, EventArgs args)
    {
        if (!_isDeathInitiated)
        {
            bool flameOutImminent = true;
            if (_gameState.GamePlayMode != GamePlayMode.Tutorial)
            {
                // Protection comes from the total hit capacities of the helmet and armor added
                // together, not from their remaining capacities.
                int numberOfHit = 0;
                if (_gameState.CurrentGameData.HelmetAvailable)
                {
                    numberOfHit += _gameState.CurrentGameData.HelmetTotalHitCapacity;
                }
                if (_gameState.CurrentGameData.ArmorAvailable)
                {
                    numberOfHit += _gameState.CurrentGameData.ArmorTotalHitCapacity;
                }

                float healthHitFactor = 1.0f;
                // With no protection a hit costs all health (1.0). Helmet 2 plus armor 2 gives 4,
                // so each hit costs 1 / 4 * 0.5 = 0.125; a total capacity of 1 costs 0.5 per hit.
                if (numberOfHit > 0)
                {
                    healthHitFactor = 1.0f / (float)numberOfHit * 0.5f;
                }
                _gameState.CurrentGameData.Health = Mathf.Clamp01(_gameState.CurrentGameData.Health - healthHitFactor);
                // A small threshold is used instead of exact zero because health is a float that
                // has been reduced and clamped.
                if (_gameState.CurrentGameData.Health <= 0.001f)
                {
                    flameOutImminent = false;   
                }
            }
            
            if (flameOutImminent)
            {
                StartCoroutine(HandleEagleCollisionWithObstacle());
            }
        }
    }

    /// <summary>
    /// Every collectible updates the round's game data in any mode, but mission progress is
    /// reported only in SinglePlayer.
    /// </summary>
    private void Eagle_ObjectCollected(object sender, ObjectCollectedEventArgs args)
    {
        switch (args.CollectibleType)
        {
        case CollectibleType.Coin:
            // The coin multiplier doubles coins only; each coin still gives 10 XP and 10 score
            // either way.
            if (_gameState.CurrentGameData.CoinMultiplierAvailable)
            {
                _gameState.CurrentGameData.Coins += 2;
                if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
                {
                    _gameMissionController.UpdateCollectible(CollectibleType.Coin, 2);
                }
            }
            else
            {
                _gameState.CurrentGameData.Coins += 1;
                if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
                {
                    _gameMissionController.UpdateCollectible(CollectibleType.Coin, 1);
                }
            }

            _gameState.CurrentGameData.XP += 10;
            _gameState.CurrentGameData.Score += 10;
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                _gameMissionController.UpdateXPEarned(10);
            }
            break;
        // A diamond is worth 100 coins, 1000 XP and 1000 score, and is also counted as one
        // diamond.
        case CollectibleType.Diamond:
            _gameState.CurrentGameData.Coins += 100;
            _gameState.CurrentGameData.Diamond += 1;
            _gameState.CurrentGameData.XP += 1000;
            _gameState.CurrentGameData.Score += 1000;
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                _gameMissionController.UpdateCollectible(CollectibleType.Diamond, 1);
                _gameMissionController.UpdateXPEarned(1000);
            }
            break;
        // Stored inventory always gains the fuel unit. The in-round fuel count and HUD change only
        // when a jetpack is equipped for this round.
        case CollectibleType.JetpackFuel:
            _gameState.CurrentEagleProfile.Inventory.JetpackFuel += 1;
            if (_gameState.CurrentGameData.JetPackAvailable)
            {
                _gameState.CurrentGameData.NumberOfJetPackFuelAvailable++;
                HUDController.UpdateJetPackFuelStatus();             
            }
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                _gameMissionController.UpdateCollectible(CollectibleType.JetpackFuel, 1);                
            }
            break;
        // As with fuel: inventory always gains the missile, while the usable count and HUD change
        // only if a launcher is equipped.
        case CollectibleType.Missile:
            _gameState.CurrentEagleProfile.Inventory.Missiles += 1;
            if (_gameState.CurrentGameData.MissileLauncherAvailable)
            {
                _gameState.CurrentGameData.NumberOfMissilesAvailable++;
                HUDController.UpdateMissileStatus();
            }
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                _gameMissionController.UpdateCollectible(CollectibleType.Missile, 1);                
            }
            break;
        // A collected coin magnet only counts toward missions here. The magnet's active state is
        // set by EagleController_CoinMagnetDeployed.
        case CollectibleType.CoinMagnet:
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                _gameMissionController.UpdateCollectible(CollectibleType.CoinMagnet, 1);                                
            }
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Prey data is looked up by eagle level and prey type, and an unknown pair does nothing. Score
    /// doubles inside the capture window but XP does not: a PointGain of 50 taken 1 s after another
    /// capture gives +100 score and +50 XP. HealthGain is a percentage, so 20 adds 0.2, capped at
    /// full health.
    /// </summary>
    private void Eagle_PickedPrey(object sender, PreyEventArgs args)
    {
        PreyData preyData = PreyDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel, args.PreyType);
        if (preyData != null)
        {
            int scoreMultiplier = 1;
            if (_scoreMultiplierForPreyCaptureIsOn)
            {
                scoreMultiplier = 2;
            }
            _gameState.CurrentGameData.XP += preyData.PointGain;
            _gameState.CurrentGameData.Score += (preyData.PointGain * scoreMultiplier);
            _gameState.CurrentGameData.Health = Mathf.Clamp01(_gameState.CurrentGameData.Health + (preyData.HealthGain * 0.01f));
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                // Missions count prey by the type returned from GetPreyTypeForMission, so the CW
                // and OW forms of a bird add to the same counter.
                LevelObjectType preyTypeForMission = GetPreyTypeForMission(args.PreyType);
                _gameMissionController.UpdatePrey(preyTypeForMission, 1);   
                _gameMissionController.UpdateXPEarned(preyData.PointGain);
            }

            AudioClip soundForPreyReaction = PreyAudioHelper.GetReactSound(preyData.Type);
            if (soundForPreyReaction != null)
            {
                _audioController.PlayPreySFX(soundForPreyReaction, false);
            }
                
            // Every capture restarts the 2.5 s window, so catching prey within 2.5 s of each other
            // keeps doubling the score.
            _timeElapsedSinceLastPreyCapture = 0.0f;
            _scoreMultiplierForPreyCaptureIsOn = true;
            HUDController.DeployScoreMultiplier(kPreyCaptureScoreMultiplicationDuration);         
        }
    }

    /// <summary>
    /// An enemy hit takes PointLoss from score and HealthLoss percent from health with no clamp, so
    /// health can go below zero. UpdateGameData then starts death on its next frame, except in the
    /// Tutorial, where it never runs. The half-speed slowdown starts even when no prey data is
    /// found.
    /// </summary>
    private void Eagle_EnemyAttacked(object sender, PreyEventArgs args)
    {
        PreyData   preyData = PreyDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel, args.PreyType);
        if (preyData != null)
        {
            _gameState.CurrentGameData.Score -= preyData.PointLoss;
            _gameState.CurrentGameData.Health -= (preyData.HealthLoss * 0.01f);
            AudioClip soundForPreyAttack = PreyAudioHelper.GetAttackSound(preyData.Type);
            if (soundForPreyAttack != null)
            {
                _audioController.PlayPreySFX(soundForPreyAttack, false);
            }
        }
        StartCoroutine(HandlePreyAttack());
    }
    #endregion

    #region Destructible Master Controller Event Handler Methods
    /// <summary>
    /// The missile lock and fire button appear in the Tutorial only during its fire-missile step.
    /// In other modes they need an equipped launcher and at least one missile.
    /// </summary>
    private void DestructibleMasterController_DestructibleEnteredFiringRange(object sender, DesctructibleEventArgs eventArgs)
    {
        if (((_gameState.GamePlayMode == GamePlayMode.Tutorial) && (_gameState.TutorialState == GameTutorialState.FireMissileTutorial)) ||
            ((_gameState.GamePlayMode != GamePlayMode.Tutorial) && _gameState.CurrentGameData.MissileLauncherAvailable && (_gameState.CurrentGameData.NumberOfMissilesAvailable > 0)))
        {
            HUDController.ShowMissileLock(eventArgs.TargetPosition);
            HUDController.ShowFireMissileButton();
        }
    }
    
    /// <summary>
    /// The lock and fire button are hidden whenever any target leaves range, without checking the
    /// mode.
    /// </summary>
    private void DestructibleMasterController_DestructibleExitedFiringRange(object sender, EventArgs eventArgs)
    {
        HUDController.HideMissileLock();
        HUDController.HideFireMissileButton();
    }
    
    private void DestructibleMasterController_DestructibleExploded(object sender, EventArgs eventArgs)
    {
        _audioController.PlaySFX(SoundForMissileExplosion, false);
    }
    #endregion

    #region Convenience Methods
    /// <summary>
    /// Reached from the death animation and from the multiplayer limits. Clearing _isGameRunning
    /// stops Update, so the per-frame multiplayer checks cannot call this again in the same round.
    /// </summary>
    private void OnGameOver()
    {
        if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
        {
            _gameMissionController.UpdateRounds(1);          
        }
        _isGameRunning = false;
        PauseEnvironmentRendering();
        InputController.DisableInput();
        EagleController.Pause();
        CameraController.Reset();
        // GameOver is raised only when it has at least one subscriber.
        if (GameOver != null)
        {
            GameOver(this, EventArgs.Empty);    
        }
    }

    /// <summary>
    /// Both renderers are stopped before they are started, so a new round begins from stopped
    /// rendering even if the last round was only paused. The grid is given the current speed before
    /// it starts moving, which is why StartGame sets the speeds before calling this.
    /// </summary>
    private void StartEnvironmentRendering()
    {
        if (LevelManager != null)
        {
            LevelManager.StopLevelRendering();
        }
        if (GridRenderer != null)
        {
            GridRenderer.StopRender();
        }
        if (LevelManager != null)
        {
            LevelManager.StartLevelRendering();
        }
        if (GridRenderer != null)
        {
            GridRenderer.StartRender();
            GridRenderer.SetSpeed(_currentSpeed);
            GridRenderer.StartMoving();
        }
    }

    /// <summary>
    /// Besides stopping rendering, this releases the prey audio, the level grid loader's data and
    /// the renderer pool that ConfigureGameEnvironment loaded.
    /// </summary>
    private void StopEnvironmentRendering()
    {
        if (LevelManager != null)
        {
            LevelManager.StopLevelRendering();
        }
        if (GridRenderer != null)
        {
            GridRenderer.StopRender();
        }

        PreyAudioHelper.UnloadAudioFiles();
        LevelGridLoader.GetSharedInstance().Cleanup();
        LevelRendererPool.GetSharedInstance().CleanupRendererPool();
    }

    /// <summary>
    /// Pausing and resuming touch only the grid renderer; LevelManager keeps its state so that
    /// resuming can continue the same level.
    /// </summary>
    private void PauseEnvironmentRendering()
    {
        if (GridRenderer != null)
        {
            GridRenderer.PauseLevel();
        }
    }

    private void ResumeEnvironmentRendering()
    {
        if (GridRenderer != null)
        {
            GridRenderer.ResumeLevel();
        }
    }
    
    /// <summary>
    /// The speed drops to 75% of cruising at once, because the current speed is set as well as the
    /// target. The wait comes from the pausable wait manager, so time spent paused does not count
    /// toward the one second. Afterwards only the target returns to cruising, and Update eases the
    /// speed back up.
    /// </summary>
    private IEnumerator HandleEagleCollisionWithObstacle()
    {
        _isHandlingCollision = true;
        _targetSpeed = _cruisingSpeed * 0.75f;
        _currentSpeed = _targetSpeed;
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(1.0f);
        _targetSpeed = _cruisingSpeed;
        _isHandlingCollision = false;
    }

    /// <summary>
    /// The same pattern as the collision slowdown, but to half of cruising speed. It blocks
    /// speed-up and jetpack input through _isHandlingPreyAttack for the same pausable second.
    /// </summary>
    private IEnumerator HandlePreyAttack()
    {
        _isHandlingPreyAttack = true;
        _targetSpeed = _cruisingSpeed * 0.5f;
        _currentSpeed = _targetSpeed;
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(1.0f);
        _targetSpeed = _cruisingSpeed;
        _isHandlingPreyAttack = false;
    }

    /// <summary>
    /// Rebuilds the round's game data from the profile: counters are zeroed, health is set to full
    /// and every attachment slot is cleared, then each equipped attachment fills its slot.
    /// </summary>
    private void InitialiseGameData()
    {
        _gameState.CurrentGameData.CoinMultiplierAvailable = _gameState.CurrentEagleProfile.Inventory.CoinMultiplier;

        // The highest owned coin-magnet level is used, and level 1 is the fallback when no higher
        // level is owned.
        CoinMagnetBoosterType coinMagnetBoosterType = CoinMagnetBoosterType.CoinMagnetBoosterLevel1;
        if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel4)
        {
            coinMagnetBoosterType = CoinMagnetBoosterType.CoinMagnetBoosterLevel4;
        }
        else if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3)
        {
            coinMagnetBoosterType = CoinMagnetBoosterType.CoinMagnetBoosterLevel3;
        }
        else if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2)
        {
            coinMagnetBoosterType = CoinMagnetBoosterType.CoinMagnetBoosterLevel2;
        }
        CoinMagnetBoosterData coinMagnetBoosterdata = CoinMagnetBoosterDataHelper.GetItemData(coinMagnetBoosterType);
        // The magnet starts inactive and becomes active only through
        // EagleController_CoinMagnetDeployed.
        _gameState.CurrentGameData.CoinMagnetAvailable = false;
        _gameState.CurrentGameData.CoinMagnetTimeElapsed = 0.0f;
        _gameState.CurrentGameData.CoinMagnetDuration = coinMagnetBoosterdata.Duration;
        _gameState.CurrentGameData.CoinMagnetEffectRange = coinMagnetBoosterdata.Range;
        _gameState.CurrentGameData.Coins = 0;
        _gameState.CurrentGameData.Score = 0;
        _gameState.CurrentGameData.XP = 0;
        _gameState.CurrentGameData.Diamond = 0;
        _gameState.CurrentGameData.Distance = 0.0f;
        _gameState.CurrentGameData.SpeedMph = 0.0f;
        _gameState.CurrentGameData.TimeElapsed = 0.0f;
        _gameState.CurrentGameData.Health = 1.0f;

        _gameState.CurrentGameData.ArmorAvailable = false;
        _gameState.CurrentGameData.ArmorTotalHitCapacity = 0;
        _gameState.CurrentGameData.ArmorRemainingHitCapacity = 0;
        
        _gameState.CurrentGameData.ExoWingsAvailable = false;
        _gameState.CurrentGameData.ExoWingsSpeedBoostFactor = 0.0f;
        _gameState.CurrentGameData.ExoWingsEnergyLossReductionFactor = 0.0f;
        
        _gameState.CurrentGameData.HelmetAvailable = false;
        _gameState.CurrentGameData.HelmetTotalHitCapacity = 0;
        _gameState.CurrentGameData.HelmetRemainingHitCapacity = 0;
        
        _gameState.CurrentGameData.JetPackAvailable = false;
        // The jetpack boost is given a duration of 5 s and a factor of 0.5 even when no jetpack is
        // equipped. EagleController_JetpackDeployed uses these values, in the Tutorial as well.
        _gameState.CurrentGameData.JetPackBoostDuration = 5.0f;
        _gameState.CurrentGameData.JetPackBoostFactor = 0.5f;
        _gameState.CurrentGameData.JetPackCapacity = 0;
        _gameState.CurrentGameData.NumberOfJetPackFuelAvailable = 0;

        _gameState.CurrentGameData.MissileLauncherAvailable = false;
        _gameState.CurrentGameData.MissileLauncherCapacity = 0;
        _gameState.CurrentGameData.NumberOfMissilesAvailable = 0;
        
        // Attachments are applied in list order, so if two of the same kind are active, the later
        // one's values win.
        foreach (EagleAttachmentType attachment in _gameState.CurrentEagleProfile.ActiveAttachments)
        {
            switch (attachment)
            {
            case EagleAttachmentType.BodyArmorLeather1:
            case EagleAttachmentType.BodyArmorLeather2:
            case EagleAttachmentType.BodyArmorLeather3:
            case EagleAttachmentType.BodyArmorLeather4:
            case EagleAttachmentType.BodyArmorLeather5:
            case EagleAttachmentType.BodyArmorMetal1:
            case EagleAttachmentType.BodyArmorMetal2:
            case EagleAttachmentType.BodyArmorMetal3:
            case EagleAttachmentType.BodyArmorMetal4:
            case EagleAttachmentType.BodyArmorMetal5:
            case EagleAttachmentType.BodyArmorCarbonFiber1:
            case EagleAttachmentType.BodyArmorCarbonFiber2:
            case EagleAttachmentType.BodyArmorCarbonFiber3:
            case EagleAttachmentType.BodyArmorCarbonFiber4:
            case EagleAttachmentType.BodyArmorCarbonFiber5:
            case EagleAttachmentType.BodyArmorDiamond1:
            case EagleAttachmentType.BodyArmorDiamond2:
            case EagleAttachmentType.BodyArmorDiamond3:
            case EagleAttachmentType.BodyArmorDiamond4:
            case EagleAttachmentType.BodyArmorDiamond5:
                ArmorData armorData = ArmorDataHelper.GetItemData(attachment);
                _gameState.CurrentGameData.ArmorAvailable = true;
                _gameState.CurrentGameData.ArmorTotalHitCapacity = armorData.HitCapacity;
                _gameState.CurrentGameData.ArmorRemainingHitCapacity = armorData.HitCapacity;
                break;
            case EagleAttachmentType.ExoWingsLevel1:
            case EagleAttachmentType.ExoWingsLevel2:
            case EagleAttachmentType.ExoWingsInsane:
                ExoWingsData exoWingsData = ExoWingsDataHelper.GetItemData(attachment);
                _gameState.CurrentGameData.ExoWingsAvailable = true;
                _gameState.CurrentGameData.ExoWingsSpeedBoostFactor = exoWingsData.SpeedBoostFactor;
                _gameState.CurrentGameData.ExoWingsEnergyLossReductionFactor = exoWingsData.EnergyLossReductionFactor;
                break;
            case EagleAttachmentType.HelmetLeather1:
            case EagleAttachmentType.HelmetLeather2:
            case EagleAttachmentType.HelmetLeather3:
            case EagleAttachmentType.HelmetLeather4:
            case EagleAttachmentType.HelmetLeather5:
            case EagleAttachmentType.HelmetMetal1:
            case EagleAttachmentType.HelmetMetal2:
            case EagleAttachmentType.HelmetMetal3:
            case EagleAttachmentType.HelmetMetal4:
            case EagleAttachmentType.HelmetMetal5:
            case EagleAttachmentType.HelmetCarbonFiber1:
            case EagleAttachmentType.HelmetCarbonFiber2:
            case EagleAttachmentType.HelmetCarbonFiber3:
            case EagleAttachmentType.HelmetCarbonFiber4:
            case EagleAttachmentType.HelmetCarbonFiber5:
            case EagleAttachmentType.HelmetDiamond1:
            case EagleAttachmentType.HelmetDiamond2:
            case EagleAttachmentType.HelmetDiamond3:
            case EagleAttachmentType.HelmetDiamond4:
            case EagleAttachmentType.HelmetDiamond5:
                HelmetData helmetData = HelmetDataHelper.GetItemData(attachment);
                _gameState.CurrentGameData.HelmetAvailable = true;
                _gameState.CurrentGameData.HelmetTotalHitCapacity = helmetData.HitCapacity;
                _gameState.CurrentGameData.HelmetRemainingHitCapacity = helmetData.HitCapacity;
                break;
            case EagleAttachmentType.JetpackLevel1Style1:
            case EagleAttachmentType.JetpackLevel1Style2:
            case EagleAttachmentType.JetpackLevel1Style3:
            case EagleAttachmentType.JetpackLevel1Style4:
            case EagleAttachmentType.JetpackLevel1Style5:
            case EagleAttachmentType.JetpackLevel2Style1:
            case EagleAttachmentType.JetpackLevel2Style2:
            case EagleAttachmentType.JetpackLevel2Style3:
            case EagleAttachmentType.JetpackLevel2Style4:
            case EagleAttachmentType.JetpackLevel2Style5:
            case EagleAttachmentType.JetpackLevel3Style1:
            case EagleAttachmentType.JetpackLevel3Style2:
            case EagleAttachmentType.JetpackLevel3Style3:
            case EagleAttachmentType.JetpackLevel3Style4:
            case EagleAttachmentType.JetpackLevel3Style5:
            case EagleAttachmentType.JetpackInsaneStyle1:
            case EagleAttachmentType.JetpackInsaneStyle2:
            case EagleAttachmentType.JetpackInsaneStyle3:
            case EagleAttachmentType.JetpackInsaneStyle4:
            case EagleAttachmentType.JetpackInsaneStyle5:
                JetPackData jetPackData = JetPackDataHelper.GetItemData(attachment);
                _gameState.CurrentGameData.JetPackAvailable = true;
                _gameState.CurrentGameData.JetPackBoostDuration = jetPackData.BoostDuration;
                _gameState.CurrentGameData.JetPackBoostFactor = jetPackData.BoostFactor;
                _gameState.CurrentGameData.JetPackCapacity = jetPackData.Capacity;
                break;
            case EagleAttachmentType.MissileLauncherLevel1:
            case EagleAttachmentType.MissileLauncherLevel2:
            case EagleAttachmentType.MissileLauncherLevel3:
            case EagleAttachmentType.MissileLauncherInsane:
                MissileLauncherData missileLauncherData = MissileLauncherDataHelper.GetItemData(attachment);
                _gameState.CurrentGameData.MissileLauncherAvailable = true;
                _gameState.CurrentGameData.MissileLauncherCapacity = missileLauncherData.Capacity;
                break;
            default:            
                break;
            }
        }
        // Missiles carried into the round are the smaller of stock and launcher capacity: 7 in
        // inventory with capacity 5 gives 5, and 3 with capacity 5 gives 3. Without a launcher the
        // count stays 0.
        if (_gameState.CurrentGameData.MissileLauncherAvailable)
        {
            if (_gameState.CurrentEagleProfile.Inventory.Missiles > _gameState.CurrentGameData.MissileLauncherCapacity)
            {
                _gameState.CurrentGameData.NumberOfMissilesAvailable = _gameState.CurrentGameData.MissileLauncherCapacity;
            }
            else
            {
                _gameState.CurrentGameData.NumberOfMissilesAvailable = _gameState.CurrentEagleProfile.Inventory.Missiles;
            }
        }

        // The jetpack fuel count uses the same rule, capped at jetpack capacity and left at 0
        // without a jetpack.
        if (_gameState.CurrentGameData.JetPackAvailable)
        {
            if (_gameState.CurrentEagleProfile.Inventory.JetpackFuel > _gameState.CurrentGameData.JetPackCapacity)
            {
                _gameState.CurrentGameData.NumberOfJetPackFuelAvailable = _gameState.CurrentGameData.JetPackCapacity;
            }
            else
            {
                _gameState.CurrentGameData.NumberOfJetPackFuelAvailable = _gameState.CurrentEagleProfile.Inventory.JetpackFuel;
            }
        }

        // The time-trial finish distance depends on the eagle's level.
        EagleLevelData eagleLevelData = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel);
        _gameState.CurrentGameData.MaximumDistanceForTimeTrialChallenge = eagleLevelData.MaximumDistanceForTimeTrialChallenge;
    }
    
    /// <summary>
    /// Called every running non-tutorial frame until death. It converts eased speed into miles,
    /// scores whole 0.01-mile units, applies health drain and starts death when health is gone.
    /// </summary>
    private void UpdateGameData()
    {
        // Displayed mph is offset and scaled from the start speed: at start speed it is (1 + 0.5)
        // * 20 = 30 mph, and at 1.5 times the start speed it is 40 mph.
        _gameState.CurrentGameData.SpeedMph = ((_currentSpeed + 0.5f * _startCruisingSpeed) / _startCruisingSpeed) * 20.0f;
        // deltaTime in seconds divided by 3600 gives hours, so at 30 mph a 0.01-mile scoring unit
        // takes 1.2 s.
        float distanceDelta = _gameState.CurrentGameData.SpeedMph * (Time.deltaTime / 3600.0f);
        _gameState.CurrentGameData.Distance += distanceDelta;
        _gameState.CurrentGameData.TimeElapsed = _gameTimeElapsed;

        _distanceCoveredAfterAddingScore += distanceDelta;
        if (_distanceCoveredAfterAddingScore >= kUnitDistanceInMilesRequiredToAddScore)
        {
            // Only whole units are scored and the remainder is carried: an accumulator of 0.023
            // adds 2 points and keeps 0.003 for later frames.
            int scoreToBeAdded = (int)(_distanceCoveredAfterAddingScore / kUnitDistanceInMilesRequiredToAddScore);
            _gameState.CurrentGameData.Score += scoreToBeAdded * kScoreForFlyingUnitDistance;
            _distanceCoveredAfterAddingScore -= scoreToBeAdded * kUnitDistanceInMilesRequiredToAddScore;
            if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
            {
                // Mission distance advances in the same whole units, so it stays in step with the
                // points added.
                _gameMissionController.UpdateDistance(scoreToBeAdded * kUnitDistanceInMilesRequiredToAddScore);
            }
        }
        
        // Gliding drains at factor 0.5 and flapping at 1.5, three times faster. Exo wings subtract
        // their reduction from the flapping factor, so a reduction of 0.5 makes it 1.0. The factor
        // is then scaled by the settings rate and deltaTime.
        float healthDepletionFactor = 0.5f;
        if (EagleController.IsFlappingWings())
        {
            if (_gameState.CurrentGameData.ExoWingsAvailable)
            {
                healthDepletionFactor = 1.5f - _gameState.CurrentGameData.ExoWingsEnergyLossReductionFactor;
            }
            else
            {
                healthDepletionFactor = 1.5f;                
            }
        }

        _gameState.CurrentGameData.Health -= (healthDepletionFactor * _gameSettings.EagleHealthDepletionRate * Time.deltaTime);
        // Death is started once: the flag stops further calls here, and OnGameOver waits for the
        // death animation event.
        if (_gameState.CurrentGameData.Health <= 0)
        {
            _isDeathInitiated = true;
            EagleController.DeathByEnergyLoss();
        }
    }

    /// <summary>
    /// Runs every frame of a running multiplayer round, ending it after 180 s in a high-score
    /// challenge or once the distance passes the level's limit in a time trial.
    /// </summary>
    private void UpdateMultiplayerGameStatus()
    {
        if (_isDeathInitiated)
        {
            return;
        }
        if (_gameState.MultiplayerMode == MultiplayerMode.HighScoreChallenge)
        {
            if (_gameTimeElapsed >= kMaximumTimeForHighScoreChallenge)
            {
                OnGameOver();
            }
        }
        else if (_gameState.MultiplayerMode == MultiplayerMode.TimeTrialChallenge)
        {
            if (_gameState.CurrentGameData.Distance > _gameState.CurrentGameData.MaximumDistanceForTimeTrialChallenge)
            {
                OnGameOver();
            }
        }
    }

    /// <summary>
    /// The CW prey types are reported to missions as their OW counterparts, and every other type
    /// passes through unchanged.
    /// </summary>
    private LevelObjectType GetPreyTypeForMission(LevelObjectType preyType)
    {
        LevelObjectType preyTypeForMission = preyType;
        switch (preyType)
        {
        case LevelObjectType.CrowCW:
            preyTypeForMission = LevelObjectType.CrowOW;
            break;
        case LevelObjectType.HawkCW:
            preyTypeForMission = LevelObjectType.HawkOW;
            break;
        case LevelObjectType.PigeonCW:
            preyTypeForMission = LevelObjectType.PigeonOW;
            break;
        case LevelObjectType.SeagullCW:
            preyTypeForMission = LevelObjectType.SeagullOW;
            break;
        case LevelObjectType.VultureCW:
            preyTypeForMission = LevelObjectType.VultureOW;
            break;
        default:
            break;
        }         
        return preyTypeForMission;
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// Configures the environment stored in the game state and yields until that configuration has
    /// finished.
    /// </summary>
    public IEnumerator ConfigureGameEnvironment()
    {
        yield return StartCoroutine(ConfigureGameEnvironment(_gameState.Environment));
    }

    public void ConfigureGameDifficultyLevel()
    {
        // The profile's difficulty level is converted to its integer value for the loader.
        ConfigureGameDifficultyLevel(_gameState.Environment, (int)_gameState.CurrentEagleProfile.DifficultyLevel);
    }

    /// <summary>
    /// Prey audio and the patch set collection are loaded first, then this yields until the
    /// renderer pool has been configured for the environment.
    /// </summary>
    public IEnumerator ConfigureGameEnvironment(GameEnvironment environment)
    {
        PreyAudioHelper.LoadAudioFilesForEnvironment(environment);
        LevelGridLoader.GetSharedInstance().LoadLevelPatchSetCollection();
        yield return StartCoroutine(LevelRendererPool.GetSharedInstance().ConfigureForEnvironment(environment));
    }

    public void ConfigureGameDifficultyLevel(GameEnvironment environment, int difficultyLevel)
    {
        LevelGridLoader.GetSharedInstance().LoadLevelPatchesForDifficulty(environment, difficultyLevel);
    }

    /// <summary>
    /// The order matters. Waits are reset and data is initialised first. Speeds are set before
    /// StartEnvironmentRendering, which passes _currentSpeed to the grid. _isGameRunning is set
    /// last so that Update never runs on a half-initialised round.
    /// </summary>
    public void StartGame()
    {
        PausableWaitManager.GetSharedPausableWaitManager().Reset();
        InitialiseGameData();

        _cruisingSpeed = _startCruisingSpeed;
        _currentSpeed = _cruisingSpeed;
        _targetSpeed = _cruisingSpeed;

        _gameTimeElapsed = 0.0f;
        _scoreMultiplierForPreyCaptureIsOn = false;
        _timeElapsedSinceLastPreyCapture = 0.0f;
        _distanceCoveredAfterAddingScore = 0.0f;
        // All three blocking flags are cleared, so a slowdown or death from the previous round
        // cannot carry into this one.
        _isDeathInitiated = false;
        _isHandlingCollision = false;
        _isHandlingPreyAttack = false;
        
        StartEnvironmentRendering();
        EagleController.Reset();
        EagleController.Resume();
        CameraController.Reset();
        
        // Input smoothing is turned on only for tilt control.
        bool enableSmoothing = _gameSettings.ControlMode == GameControlMode.Tilt ? true : false;
        InputController.EnableInput(enableSmoothing);
        
        if (_gameState.GamePlayMode == GamePlayMode.SinglePlayer)
        {
            _gameMissionController.UpdateCurrentEnvironment(_gameState.Environment);
        }
        _isGameRunning = true;
    }
    
    /// <summary>
    /// Pausing the shared wait manager freezes any slowdown coroutine in the middle of its
    /// one-second wait, so its time continues after ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        _isGameRunning = false;
        PauseEnvironmentRendering();
        InputController.DisableInput();
        EagleController.Pause();
        PausableWaitManager.GetSharedPausableWaitManager().Pause();
    }
    
    /// <summary>
    /// Resuming reverses PauseGame, and _isGameRunning is set last so Update starts again only
    /// after rendering, eagle, input and waits are running.
    /// </summary>
    public void ResumeGame()
    {
        ResumeEnvironmentRendering();
        EagleController.Resume();
        bool enableSmoothing = _gameSettings.ControlMode == GameControlMode.Tilt ? true : false;
        InputController.EnableInput(enableSmoothing);
        PausableWaitManager.GetSharedPausableWaitManager().Resume();
        _isGameRunning = true;
    }
    
    /// <summary>
    /// Ends the round's environment by stopping rendering and releasing the loaded level resources.
    /// </summary>
    public void QuitGame()
    {
        StopEnvironmentRendering();
    }
    
    /// <summary>
    /// Sets the start speed from settings and difficulty: with EagleCruisingSpeed 0.2 at difficulty
    /// 3 the result is (1 + 0.2 + 0.02) * 75 = 91.5. It then sets scene shadows from VFX quality
    /// (soft for high, hard for medium, none otherwise) and passes the update on to the eagle,
    /// camera, enemy and destructible controllers.
    /// </summary>
    public void UpdateGameConfigurations()
    {
        float levelBoostFactor = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
        _startCruisingSpeed = (1f + _gameSettings.EagleCruisingSpeed + 0.01f * (levelBoostFactor - 1)) * kBaseCruisingSpeed;
        if (_gameSettings.VFXQuality == GameVFXQuality.High)
        {
            SceneLight.shadows = LightShadows.Soft;
        }
        else if (_gameSettings.VFXQuality == GameVFXQuality.Medium)
        {
            SceneLight.shadows = LightShadows.Hard;
        }
        else
        {
            SceneLight.shadows = LightShadows.None;
        }
        
        EagleController.UpdateGameConfigurations();
        CameraController.UpdateGameConfigurations();
        EnemyMasterController.GetSharedInstance().UpdateGameConfigurations();
        DestructibleMasterController.UpdateGameConfigurations();
    }
    #endregion
}
