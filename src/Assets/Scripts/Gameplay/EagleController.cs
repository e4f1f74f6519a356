/*
 * Drives the player eagle and relays its gameplay outcomes to listeners as C# events. Start caches
 * game state, subscribes to the powerup and collision subcomponents and loads the eagle prefab,
 * but the visible eagle instance is only built by Reset, which must run before anything that
 * touches _eagleCustomizationController. Input arrives through Move, DeployJetpack, FireMissile
 * and GrabEnemy, while collisions come back through EagleCollisionHandler and
 * EaglePowerupController handlers. Obstacle hits, health-loss death and prey picking run as
 * coroutines that share the _isHandling… and _isInDeathAnimation flags, and those flags gate
 * movement, grabbing and collecting.
 */
using UnityEngine;
using System.Collections;
using System;

public class EagleController : MonoBehaviour
{
    /// <summary>
    /// Applied as the X Euler angle in Start, giving the eagle a slight forward tilt.
    /// </summary>
    private const float kInitialXRotationForTiltLook = -6.0f;
    /// <summary>
    /// Seconds the ragdoll stays on camera, as a pausable wait, before the camera exits death mode
    /// and DeathAnimationCompleted fires.
    /// </summary>
    private const float kDeathAnimationDuration = 2.0f;

    #region Public Events

    /// <summary>
    /// The four jetpack and coin magnet events are re-raised from the EaglePowerupController
    /// handlers with the incoming args, but with this controller as sender.
    /// </summary>
    public event EventHandler<EventArgs> JetpackDeployed;
    public event EventHandler<EventArgs> JetpackExhausted;
    public event EventHandler<EventArgs> CoinMagnetDeployed;
    public event EventHandler<EventArgs> CoinMagnetExhausted;
    public event EventHandler<EventArgs> MissileLaunched;
    public event EventHandler<EventArgs> DeathAnimationCompleted;
    public event EventHandler<EventArgs> CollidedWithObstacle;
    /// <summary>
    /// Raised both for direct collectible collisions and for coins pulled in by the coin magnet.
    /// </summary>
    public event EventHandler<ObjectCollectedEventArgs> ObjectCollected;
    /// <summary>
    /// PickedPrey and EnemyAttacked are mutually exclusive for one grab; PreyDataHelper's
    /// WillAttack flag picks which one fires.
    /// </summary>
    public event EventHandler<PreyEventArgs> PickedPrey;
    public event EventHandler<PreyEventArgs> EnemyAttacked;

    #endregion

    #region Public Member Variables
    //Subcomponents  
    public EagleAnimationController AnimationController;
    public EagleLocomotionController EagleLocomotionController;
    public EaglePowerupController EaglePowerupController;
    public EagleCollisionHandler EagleCollissionHandler;

    /// <summary>
    /// Used to follow the ragdoll during the death animation and to switch to the kill camera on a
    /// successful pick.
    /// </summary>
    public CameraController EagleCamera;

    //Public Members
    public GameObject MissilePrefab;
    public GameObject ExplosionPrefab;
    public GameObject CoinPickupFX;
    public GameObject FeatherPrefab;

    //SFX
    public AudioClip SoundForDeath;
    public AudioClip SoundForJetPack;
    public AudioClip SoundForMissile;
    public AudioClip SoundForFlapWings;
    public AudioClip SoundForCollectCoin;
    public AudioClip SoundForCollectPowerup;
    public AudioClip SoundForObstacleCollision;
    public AudioClip SoundForScreamOnCollision;

    //Status Variables
    public bool IsJetpackActive
    {
        get
        {
            // Resume reads this to decide whether to restart the looping jetpack sound.
            return EaglePowerupController.IsJetpackActive;
        }
    }

    #endregion

    #region Private Member Variables

    private bool _isActivationRequiredForMissile;
    private Vector3 _initialEaglePosition;
    private float _baseHorizontalOffset;
    private float _baseVerticaloffset;
    /// <summary>
    /// True for the whole of PlayDeathAnimation; blocks Move and all collecting.
    /// </summary>
    private bool _isInDeathAnimation;
    /// <summary>
    /// True from the start of PlayDeathByHealthLoss until its nested death animation ends; blocks
    /// Move, grabbing, obstacle handling and collecting.
    /// </summary>
    private bool _isHandlingHealthLoss;
    /// <summary>
    /// True while HandleCollisionWithObstacle runs, so a second obstacle hit during that time is
    /// ignored and grabbing is refused.
    /// </summary>
    private bool _isHandlingCollisionWithObstacle;
    /// <summary>
    /// Set in Awake; GetSharedInstance falls back to a scene search when it is still null.
    /// </summary>
    private static EagleController _sharedInstance;

    /// <summary>
    /// The ragdoll stays in the scene after the death animation and is only destroyed by Reset.
    /// </summary>
    private GameObject _ragdollGameObject;
    private GameObject _featherEffectObject;
    private GameSettingsData _gameSettings;
    private GameState _gameState;
    private AudioController _audioController;
    private EagleCustomizationController _eagleCustomizationController;
    private EagleHealthGainAnimationHelper _eagleHealthGainAnimationHelper;

    //Running coroutines
    private IEnumerator _healthLossRoutine;
    private IEnumerator _collisionWithObstacleRoutine;
    private IEnumerator _deathAnimationRoutine;
    private IEnumerator _stopApproachAnimationRoutine;

    //Game Prefabs
    private GameObject _eaglePrefabObject;

    #endregion

    void Awake()
    {
        _sharedInstance = this;
    }

    /// <summary>
    /// Shared AppController state is read here rather than in Awake, so the eagle settings and
    /// profile are only used from this point on.
    /// </summary>
    void Start()
    {
        _gameSettings = AppController.GetSharedInstance().GameSettings;
        _gameState = AppController.GetSharedInstance().GameState;

        // Captured once; every Reset moves the eagle back to this point.
        _initialEaglePosition = transform.position;

        EaglePowerupController.JetpackDeployed += EaglePowerupController_JetpackDeployed;
        EaglePowerupController.JetpackExhausted += EaglePowerupController_JetpackExhausted;
        EaglePowerupController.CoinMagnetDeployed += EaglePowerupController_CoinMagnetDeployed;
        EaglePowerupController.CoinMagnetExhausted += EaglePowerupController_CoinMagnetExhausted;
        EaglePowerupController.CoinMagnetCollidedWithCoin += EaglePowerupController_CoinMagnetCollidedWithCoin;
        EagleCollissionHandler.EagleCollidedWithObject += EagleCollisionHandler_EagleCollidedWithObject;

        transform.rotation = Quaternion.Euler(kInitialXRotationForTiltLook, 0.0f, 0.0f);

        _audioController = AudioController.GetSharedInstance();
        // The Resources path is built from the eagle type's enum name, so a prefab must exist
        // under GameEaglePrefabs with exactly that name.
        _eaglePrefabObject = Resources.Load("GameEaglePrefabs/" + _gameState.CurrentEagleProfile.EagleType.ToString(), typeof(GameObject)) as GameObject;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        //Unload all game attachments when Game scene is destroyed
        if (_eagleCustomizationController != null)
        {
            _eagleCustomizationController.UnloadAllAttachments();
        }
    }

    public static EagleController GetSharedInstance()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = GameObject.FindObjectOfType<EagleController>();
        }

        return _sharedInstance;
    }

    /// <summary>
    /// Order matters: running coroutines are stopped and their flags cleared first, then leftovers
    /// they would have cleaned up are removed, and RemovePreysFromClaw runs before the old eagle
    /// instance is destroyed because it reads that instance's claw transform. A fresh eagle is then
    /// loaded at the start position.
    /// </summary>
    public void Reset()
    {
        //Stop any coroutines
        if (_isHandlingHealthLoss)
        {
            if (_healthLossRoutine != null)
            {
                StopCoroutine(_healthLossRoutine);
            }
            _isHandlingHealthLoss = false;
        }

        // The obstacle routine would have stopped the hit animation and destroyed the feathers
        // after its wait, so both are done here when it is cut short.
        if (_isHandlingCollisionWithObstacle)
        {
            if (_collisionWithObstacleRoutine != null)
            {
                StopCoroutine(_collisionWithObstacleRoutine);
            }
            AnimationController.StopObstacleHitAnimation();
            Destroy(_featherEffectObject);
            _isHandlingCollisionWithObstacle = false;
        }

        // The death animation is started as its own coroutine, so stopping the health-loss or
        // obstacle routine does not stop it; it is stopped separately here.
        if (_isInDeathAnimation)
        {
            if (_deathAnimationRoutine != null)
            {
                StopCoroutine(_deathAnimationRoutine);
            }
            _isInDeathAnimation = false;
        }

        // Destroy ragdoll and bring back eagle from death animation
        if (_ragdollGameObject != null)
        {
            GameObject.Destroy(_ragdollGameObject);
            _ragdollGameObject = null;
        }

        if (_eagleHealthGainAnimationHelper != null)
        {
            _eagleHealthGainAnimationHelper.Reset();
        }

        // Null before the first Reset, which is when no eagle instance exists yet.
        if (_eagleCustomizationController != null)
        {
            RemovePreysFromClaw();
            GameObject.Destroy(_eagleCustomizationController.gameObject);
        }

        transform.position = _initialEaglePosition;

        LoadEagleForCurrentGame();
    }

    public Vector3 GetEaglePosition()
    {
        return transform.position;
    }

    /// <summary>
    /// Vertical input pushing past a bound is zeroed before it reaches locomotion and the gliding
    /// animation; for example, with verticalBounds (0, 50), y = 0 and height -1, height becomes 0
    /// while side input still passes through.
    /// </summary>
    public void Move(float side, float height, Vector2 horizontalBounds, Vector2 verticalBounds)
    {
        //Skip movement in death animation
        if (_isInDeathAnimation || _isHandlingHealthLoss)
        {
            return;
        }

        //Nullify the height operation if it's beyond the vertical movement bounds
        var currentPos = transform.position;
        if ((height < 0.0f && currentPos.y <= verticalBounds.x) || (height > 0.0f && currentPos.y >= verticalBounds.y))
        {
            height = 0.0f;
        }

        EagleLocomotionController.Move(side, height, horizontalBounds, verticalBounds);

        AnimationController.SetGliding(side, height);
    }

    /// <summary>
    /// Only starts a jetpack when none is active. Tutorial mode skips the availability and fuel
    /// checks, otherwise the jetpack must be available with fuel above zero, and the duration comes
    /// from the current game data.
    /// </summary>
    public void DeployJetpack()
    {
        if (!EaglePowerupController.IsJetpackActive)
        {
            if ((_gameState.GamePlayMode == GamePlayMode.Tutorial) || (_gameState.CurrentGameData.JetPackAvailable && _gameState.CurrentGameData.NumberOfJetPackFuelAvailable > 0))
            {
                EaglePowerupController.DeployJetpack(_gameState.CurrentGameData.JetPackBoostDuration);
            }
        }
    }

    /// <summary>
    /// Does nothing without a current lock target. Tutorial mode skips the launcher and
    /// missile-count checks, and the missile spawns at the eagle instance's launcher transform.
    /// </summary>
    public void FireMissile()
    {
        var missileLockTarget = DestructibleMasterController.GetSharedInstance().GetCurrentLockTarget();
        if (missileLockTarget != null)
        {

            if ((_gameState.GamePlayMode == GamePlayMode.Tutorial) || (_gameState.CurrentGameData.MissileLauncherAvailable && _gameState.CurrentGameData.NumberOfMissilesAvailable > 0))
            {
                _audioController.PlaySFX(SoundForMissile, false);

                var missile = Instantiate(MissilePrefab, _eagleCustomizationController.MissileLauncherTransform.position, Quaternion.identity) as GameObject;

                var missileController = missile.GetComponent<MissileController>();
                // Whether the missile needs a separate activation step comes from game settings.
                missileController.IsActivationRequired = _gameSettings.IsMissileReleaseRequired;
                missileController.ExplosionPrefab = ExplosionPrefab;
                missileController.Launch(missileLockTarget);

                if (MissileLaunched != null)
                {
                    MissileLaunched(this, EventArgs.Empty);
                }
            }
        }
    }

    public bool IsInApproachAnimation()
    {
        return AnimationController.IsInApproachAnimation();		   
    }

    /// <summary>
    /// A delayed stop started by StopApproachAnimation may still be pending; it is cancelled so it
    /// cannot end the approach that is starting now.
    /// </summary>
    public void StartApproachAnimation()
    {	
        if (_stopApproachAnimationRoutine != null)
        {
            StopCoroutine(_stopApproachAnimationRoutine);
        }
        AnimationController.StartApproachAnimation();			
    }

    public void StopApproachAnimation()
    {
        // The handle is stored so a later StartApproachAnimation can cancel this delayed stop.
        _stopApproachAnimationRoutine = AnimationController.StopApproachAnimationWithDelay();
        StartCoroutine(_stopApproachAnimationRoutine);    
    }

    public bool IsFlappingWings()
    {
        return AnimationController.IsFlappingWings();
    }

    public void StartFlappingWings()
    {
        AnimationController.StartFlappingWings();
        // Wing flapping and the jetpack share the flying SFX loop, so StopFlappingWings and
        // JetpackExhausted both stop the same sound.
        _audioController.PlayEagleFlyingSFX(SoundForFlapWings, true);
    }

    public void StopFlappingWings()
    {
        AnimationController.StopFlappingWings();
        _audioController.StopEagleFlyingSFX();
    }

    // Called when eagle is going after an enemy
    public bool CanGrabEnemy()
    {
        // Grabbing is refused while a health-loss or obstacle-collision routine is running.
        var canGrabEnemy = true;

        if (_isHandlingHealthLoss || _isHandlingCollisionWithObstacle)
        {
            canGrabEnemy = false;
        }

        return canGrabEnemy;
    }

    //Called when enemy needs to be grabbed
    public void GrabEnemy(EnemyController enemy)
    {
        // Unity's overloaded equality also treats a destroyed enemy or game object as null here.
        if (enemy == null || enemy.gameObject == null)
        {
            return;
        }
        StartCoroutine(PickEnemy(enemy));
    }

    public void DeathByEnergyLoss()
    {
        // The flying sound stops on every call, but only the first call while not already handling
        // health loss starts the death routine.
        _audioController.StopEagleFlyingSFX();
        if (!_isHandlingHealthLoss)
        {
            _healthLossRoutine = PlayDeathByHealthLoss();
            StartCoroutine(_healthLossRoutine);
        }
    }

    public void Pause()
    {
        _audioController.StopEagleFlyingSFX();
        AnimationController.Pause();
    }

    /// <summary>
    /// Only the jetpack loop is restarted; the flapping sound stopped by Pause is not resumed here.
    /// </summary>
    public void Resume()
    {
        AnimationController.Resume();

        if (IsJetpackActive)
        {
            _audioController.PlayEagleFlyingSFX(SoundForJetPack, true);
        }
    }

    public void UpdateGameConfigurations()
    {
        AnimationController.UpdateGameConfigurations();
    }

    #region Private Methods

    /// <summary>
    /// Builds the visible eagle as a child of this transform at the local origin, then loads
    /// attachments. Tutorial mode uses a fixed leather and level 1 loadout; otherwise the profile's
    /// ActiveAttachments are used, and when that list is null no attachments, missile or default
    /// belt are loaded. The new instance's jetpack FX, animator and scale layer weight are then
    /// wired in.
    /// </summary>
    private void LoadEagleForCurrentGame()
    {
        //Load eagle for current game scene
        var eagle = Instantiate(_eaglePrefabObject) as GameObject;
        eagle.transform.parent = transform;
        eagle.transform.localPosition = Vector3.zero;
        eagle.transform.localRotation = Quaternion.identity;

        //Get eagle customization script
        _eagleCustomizationController = eagle.GetComponent<EagleCustomizationController>();
        _eagleHealthGainAnimationHelper = eagle.GetComponent<EagleHealthGainAnimationHelper>();

        // The new instance is cleared first so only the attachments chosen below remain.
        _eagleCustomizationController.UnloadAllAttachments();
        if (_gameState.GamePlayMode == GamePlayMode.Tutorial)
        {
            _eagleCustomizationController.LoadAttachment(EagleAttachmentType.HelmetLeather1);
            _eagleCustomizationController.LoadAttachment(EagleAttachmentType.BodyArmorLeather1);
            _eagleCustomizationController.LoadAttachment(EagleAttachmentType.JetpackLevel1Style1);
            _eagleCustomizationController.LoadAttachment(EagleAttachmentType.MissileLauncherLevel1);
            _eagleCustomizationController.LoadMissile();
        }
        else
        {
            if (_gameState.CurrentEagleProfile.ActiveAttachments != null)
            {
                foreach (var attachmentType in _gameState.CurrentEagleProfile.ActiveAttachments)
                {
                    _eagleCustomizationController.LoadAttachment(attachmentType);
                }

                // A missile is loaded when any one of the four launcher levels is among the active
                // attachments.
                if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel1) ||
                    _gameState.CurrentEagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel2) ||
                    _gameState.CurrentEagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel3) ||
                    _gameState.CurrentEagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherInsane))
                {
                    _eagleCustomizationController.LoadMissile();
                }

                // The default belt is loaded only when no key of ArmorDataHelper's item list is
                // among the active attachments.
                var beltExists = false;

                foreach (var armorAttachment in ArmorDataHelper.GetItemList().Keys)
                {
                    if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains(armorAttachment))
                    {
                        beltExists = true;
                        break;
                    }
                }

                if (!beltExists)
                {
                    _eagleCustomizationController.LoadDefaultBelt();
                }
            }
        }

        // Rewired on every load because each Reset creates a new instance with its own FX object
        // and animator.
        EaglePowerupController.JetpackFXGameObject = _eagleCustomizationController.JetpackFXGameObject;

        // Assign Animator to the animation controller
        AnimationController.EagleAnimator = _eagleCustomizationController.EagleAnimator;

        var currentEagleData = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel);
        // The eagle level's ScaleFactor is used as the weight of the animator's scale layer.
        AnimationController.EagleAnimator.SetLayerWeight(EagleCustomizationController.kGameEagleAnimatorScaleLayerIndex, currentEagleData.ScaleFactor);
    }

    private void OnPickedPrey(PreyEventArgs eventArgs)
    {
        if (PickedPrey != null)
        {
            PickedPrey(this, eventArgs);
        }
    }

    private void OnEnemyAttacked(PreyEventArgs eventArgs)
    {
        if (EnemyAttacked != null)
        {
            EnemyAttacked(this, eventArgs);
        }
    }

    private void OnObjectCollected(ObjectCollectedEventArgs eventArgs)
    {
        if (ObjectCollected != null)
        {
            ObjectCollected(this, eventArgs);
        }
    }

    /// <summary>
    /// Plays sounds, raises CollidedWithObstacle, drops any held prey and vibrates the device. It
    /// then blinks the renderers and shows feathers for the hit animation's length as a pausable
    /// wait before clearing the flag.
    /// </summary>
    private IEnumerator HandleCollisionWithObstacle()
    {
        _isHandlingCollisionWithObstacle = true;

        var deathOnCollission = false;

        _audioController.PlaySFX(SoundForObstacleCollision, false);
        _audioController.PlayEagleSFX(SoundForScreamOnCollision, false);




        if (CollidedWithObstacle != null)
        {
            CollidedWithObstacle(this, EventArgs.Empty);
        }

        RemovePreysFromClaw();

        //*** request vibration from device
        Handheld.Vibrate();

        var animationDuration = EagleAnimationController.kObstacleHitAnimationDuration;

        if (deathOnCollission)
        {
            animationDuration *= 0.5f;
        }

        // Blinking lasts 0.1 s less than the hit animation, so its six steps end before the wait
        // below does.
        StartCoroutine(ShowBlinkAnimation(animationDuration - 0.1f));

        // show feather effect
        _featherEffectObject = Instantiate(FeatherPrefab) as GameObject;
        _featherEffectObject.transform.parent = transform;
        _featherEffectObject.transform.localPosition = Vector3.zero;
        
        AnimationController.StartObstacleHitAnimation();

        // A pausable wait is used so that the hit duration stops counting while the game is
        // paused.
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(animationDuration);

        AnimationController.StopObstacleHitAnimation();

        Destroy(_featherEffectObject);

        if (deathOnCollission)
        {
            _deathAnimationRoutine = PlayDeathAnimation();
            yield return StartCoroutine(_deathAnimationRoutine);
        }

        _isHandlingCollisionWithObstacle = false;
    }

    /// <summary>
    /// The flag stays set through the nested death animation because that routine is awaited before
    /// it is cleared.
    /// </summary>
    private IEnumerator PlayDeathByHealthLoss()
    {
        _isHandlingHealthLoss = true;
        AnimationController.StartHealthLossAnimation();

        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(EagleAnimationController.kHealthLossAnimationDuration);

        AnimationController.StopHealthLossAnimation();
        _deathAnimationRoutine = PlayDeathAnimation();
        yield return StartCoroutine(_deathAnimationRoutine);

        _isHandlingHealthLoss = false;
    }

    /// <summary>
    /// Spawns the ragdoll at the eagle's position, points the camera at it and hides the eagle
    /// instance without destroying it, since Reset destroys that instance later.
    /// DeathAnimationCompleted fires before _isInDeathAnimation is cleared, so listeners still see
    /// the flag set.
    /// </summary>
    private IEnumerator PlayDeathAnimation()
    {
        _isInDeathAnimation = true;
        _audioController.PlayEagleSFX(SoundForDeath, false);

        // Show ragdoll animation
        _ragdollGameObject = Instantiate(_eagleCustomizationController.EagleRagdollPrefab) as GameObject;
        _ragdollGameObject.transform.parent = transform;
        _ragdollGameObject.transform.localPosition = Vector3.zero;

        EagleCamera.EnterDeathAnimationMode(_ragdollGameObject.transform);

        // Hide eagle
        _eagleCustomizationController.gameObject.SetActive(false);

        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(kDeathAnimationDuration);

        EagleCamera.ExitDeathAnimationMode();

        OnDeathAnimationCompleted();

        _isInDeathAnimation = false;
    }

    private void OnDeathAnimationCompleted()
    {
        if (DeathAnimationCompleted != null)
        {
            DeathAnimationCompleted(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Renderers are collected once when the coroutine starts, before the caller instantiates the
    /// feathers, so the feathers do not blink. Even steps hide the renderers and odd steps show
    /// them, so after six steps of duration/6 each the renderers end up visible; null entries are
    /// skipped.
    /// </summary>
    private IEnumerator ShowBlinkAnimation(float animationDuration)
    {
        var renderers = GetComponentsInChildren<Renderer>();

        var enabled = false;

        for (var blinkCount = 0; blinkCount < 6; ++blinkCount)
        {
            if (blinkCount % 2 == 0)
            {
                enabled = false;
            }
            else
            {
                enabled = true;
            }

            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    renderer.enabled = enabled;
                }
            }

            yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(animationDuration/6.0f);
        }
    }

    /// <summary>
    /// Any prey already in the claw is removed first. If the enemy has no LevelObjectBehaviour,
    /// nothing else happens after the short wait.
    /// </summary>
    private IEnumerator PickEnemy(EnemyController enemy)
    {
        RemovePreysFromClaw();

        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(0.001f);

        var preyLevelObject = enemy.gameObject.GetComponentInChildren<LevelObjectBehaviour>();

        if (preyLevelObject != null)
        {
            // Prey behaviour depends on both the eagle level and the prey's object type.
            var preyData = PreyDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel, preyLevelObject.LevelObjectData.ObjectType);

            // An attacking prey is not carried: the eagle plays a reaction for a fixed pausable
            // duration instead.
            if (preyData.WillAttack)
            {
                enemy.AttackOnPick();

                var preyEventArgs = new PreyEventArgs();
                preyEventArgs.PreyType = preyLevelObject.LevelObjectData.ObjectType;
                OnEnemyAttacked(preyEventArgs);
                AnimationController.StartReactionOnPreyAttack();
                yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(EagleAnimationController.kReactOnPreyAttackAnimationDuration);
                AnimationController.StopReactionOnPreyAttack();
            }
            else
            {
                AnimationController.StartPickPreyAnimation();

                // start the killcam
                EagleCamera.MoveToKillCamera();

                enemy.PickEnemy();

                _eagleHealthGainAnimationHelper.ShowHealthGainAnimation();

                // Instantiate the enemy in the claw
                var pickedEnemy = (GameObject)Instantiate(enemy.gameObject, _eagleCustomizationController.EagleClawTransform.position, Quaternion.identity);

                // Make sure all the renderers are on
                var renderers = pickedEnemy.GetComponentsInChildren<Renderer>(true);
                foreach (var renderer in renderers)
                {
                    renderer.enabled = true;
                }

                // Carried prey is scaled relative to the claw: 0.75 by default, 0.5 for HawkCW and
                // 0.35 for HawkOW, so a HawkOW copy gets localScale (0.35, 0.35, 0.35).
                var scaleDownFactor = 0.75f;

                if (preyLevelObject.LevelObjectData.ObjectType == LevelObjectType.HawkCW)
                {
                    scaleDownFactor = 0.5f;
                }
                else if (preyLevelObject.LevelObjectData.ObjectType == LevelObjectType.HawkOW)
                {
                    scaleDownFactor = 0.35f;
                }

                // Orientate and attach to claw
                pickedEnemy.transform.parent = _eagleCustomizationController.EagleClawTransform;
                pickedEnemy.transform.localPosition = Vector3.zero;
                pickedEnemy.transform.localRotation = Quaternion.Euler(-21.21f, -98.21f, -94.07f);
                pickedEnemy.transform.localScale = Vector3.one*scaleDownFactor;

                // The reaction is played by the carried copy, not by the original enemy.
                var pickedEnemyController = pickedEnemy.GetComponentInChildren<EnemyController>();
                if (pickedEnemyController != null)
                {
                    pickedEnemyController.ReactOnPick();
                }

                var preyEventArgs = new PreyEventArgs();
                preyEventArgs.PreyType = preyLevelObject.LevelObjectData.ObjectType;
                OnPickedPrey(preyEventArgs);

                yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(EagleAnimationController.kGrabPreyAnimationDuration);

                AnimationController.StopPickPreyAnimation();
            }
        }
    }

    /// <summary>
    /// Finds every EnemyController under the claw, inactive ones included. Their coroutines are
    /// stopped in a first pass before any of them is destroyed. This needs a loaded eagle instance.
    /// </summary>
    private void RemovePreysFromClaw()
    {
        var preys = _eagleCustomizationController.EagleClawTransform.gameObject.GetComponentsInChildren<EnemyController>(true);

        if (preys == null || (preys.Length == 0))
        {
            return;
        }

        foreach (var prey in preys)
        {
            prey.StopAllCoroutines();
        }

        foreach (var prey in preys)
        {
            Destroy(prey.gameObject);
        }
    }

    #region Event Handlers

    /// <summary>
    /// Obstacle and Destructible tags take the same path. Collectibles are gated only by the death
    /// and health-loss flags, not by an obstacle hit. Any other tag is ignored.
    /// </summary>
    private void EagleCollisionHandler_EagleCollidedWithObject(object sender, CollisionHandlerEventArgs eventArgs)
    {
        switch (eventArgs.CollidedGameObject.tag)
        {
            case "Obstacle":
                {
                    if (!_isHandlingCollisionWithObstacle && !_isHandlingHealthLoss)
                    {
                        _collisionWithObstacleRoutine = HandleCollisionWithObstacle();
                        StartCoroutine(_collisionWithObstacleRoutine);
                    }
                    break;
                }
            case "Destructible":
                {
                    if (!_isHandlingCollisionWithObstacle && !_isHandlingHealthLoss)
                    {
                        _collisionWithObstacleRoutine = HandleCollisionWithObstacle();
                        StartCoroutine(_collisionWithObstacleRoutine);
                    }
                    break;
                }
            case "Collectible":
                {
                    //Only collect if eagle is not in death animation
                    if (!_isInDeathAnimation && !_isHandlingHealthLoss)
                    {
                        var collectible = eventArgs.CollidedGameObject.GetComponent<CollectibleController>();
                        // IsCollected stops one collectible from being counted twice, for example
                        // by a direct hit and the magnet.
                        if (!collectible.IsCollected)
                        {
                            // The collectible's own transform is passed here, while the magnet
                            // path passes the eagle's transform.
                            collectible.Collect(CoinPickupFX, collectible.transform);

                            var collectedObjectEventArgs = new ObjectCollectedEventArgs();
                            collectedObjectEventArgs.CollectibleType = collectible.CollectibleType;
                            OnObjectCollected(collectedObjectEventArgs);

                            if (collectible.CollectibleType == CollectibleType.Coin)
                            {
                                _audioController.PlayEagleCollectSFX(SoundForCollectCoin, false, true);
                            }
                            else
                            {
                                _audioController.PlayEagleCollectSFX(SoundForCollectPowerup, false, false);
                            }

                            if (collectible.CollectibleType == CollectibleType.CoinMagnet)
                            {
                                // A collected coin magnet deploys with the duration and effect
                                // range from the current game data.
                                EaglePowerupController.DeployCoinMagnet(_gameState.CurrentGameData.CoinMagnetDuration, _gameState.CurrentGameData.CoinMagnetEffectRange);
                            }
                        }
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void EaglePowerupController_JetpackDeployed(object sender, EventArgs eventArgs)
    {
        // The jetpack uses the same looping flying SFX as wing flapping.
        _audioController.PlayEagleFlyingSFX(SoundForJetPack, true);

        if (JetpackDeployed != null)
        {
            JetpackDeployed(this, eventArgs);
        }
    }

    void EaglePowerupController_JetpackExhausted(object sender, EventArgs eventArgs)
    {
        _audioController.StopEagleFlyingSFX();

        if (JetpackExhausted != null)
        {
            JetpackExhausted(this, eventArgs);
        }
    }

    private void EaglePowerupController_CoinMagnetDeployed(object sender, EventArgs eventArgs)
    {
        if (CoinMagnetDeployed != null)
        {
            CoinMagnetDeployed(this, eventArgs);
        }
    }

    void EaglePowerupController_CoinMagnetExhausted(object sender, EventArgs eventArgs)
    {
        if (CoinMagnetExhausted != null)
        {
            CoinMagnetExhausted(this, eventArgs);
        }
    }

    /// <summary>
    /// Coins reached by the magnet follow the same flag and IsCollected checks as direct pickups,
    /// and always play the coin sound.
    /// </summary>
    private void EaglePowerupController_CoinMagnetCollidedWithCoin(object sender, CollisionHandlerEventArgs eventArgs)
    {
        //Only collect if eagle is not in death animation
        if (!_isInDeathAnimation && !_isHandlingHealthLoss)
        {
            var collectible = eventArgs.CollidedGameObject.GetComponent<CollectibleController>();

            if (!collectible.IsCollected)
            {
                collectible.Collect(CoinPickupFX, transform);

                var collectedObjectEventArgs = new ObjectCollectedEventArgs();
                collectedObjectEventArgs.CollectibleType = collectible.CollectibleType;
                OnObjectCollected(collectedObjectEventArgs);

                _audioController.PlayEagleCollectSFX(SoundForCollectCoin, false, true);
            }
        }
    }

    #endregion

    #endregion
}
