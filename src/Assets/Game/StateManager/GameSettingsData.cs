/// <summary>
/// Holds gameplay tuning values and player preferences (graphics, sound, control) as plain
/// read/write properties, each starting from the constructor's default. No setter clamps or
/// validates its input, so any value, including a min/max pair given in either order, is stored as
/// supplied. Nothing in the class derives one value from another.
/// </summary>
public class GameSettingsData
{
    private float _cameraHorizontalBounds;
    private float _cameraVerticalBounds;
    private float _cameraKillDistance;

    private float _destructibleTrackDistance;
    private float _destructibleAlignmentTolerance;
    private float _destructibleLocktime;
    /// <summary>
    /// Defaults to false; only this flag and the three enum preferences are not floats.
    /// </summary>
    private bool _isMissileReleaseRequired;

    private float _eagleClawsInAnimationSpeed;
    private float _eagleClawsInDelay;
    private float _eagleClawsOutAnimationSpeed;
    private float _eagleCruisingSpeed;
    private float _eagleFlappingBoost;
    private float _eagleHealthDepletionRate;

    /// <summary>
    /// The two offset pairs start at 0 and 1; nothing keeps the min at or below the max.
    /// </summary>
    private float _eagleMinHorizontalOffset;
    private float _eagleMaxHorizontalOffset;
    private float _eagleMinVerticalOffset;
    private float _eagleMaxVerticalOffset;

    private float _enemyApproachDistance;
    private float _enemyDetectHeight;
    private float _enemyHorizontalTolerance;

    // Graphics Settings
    private GameVFXQuality _vfxQuality;
    /// <summary>
    /// The control mode starts as Tilt and the camera view as Closeup; these are set only by the
    /// constructor or the setters.
    /// </summary>
    private GameControlMode _controlMode;
    private GameCameraView _cameraView;

    // Sound Settings
    private float _sfxVolume;
    private float _musicVolume;

    // Control Settings
    private float _touchSensitivity;
    private float _tiltSensitivity;

    /// <summary>
    /// The constructor is the only place that holds the defaults; no method restores them, so going
    /// back to defaults means making a new instance.
    /// </summary>
    public GameSettingsData()
    {
        _cameraHorizontalBounds = 0.85f;
        _cameraVerticalBounds = 0.7f;
        _cameraKillDistance = 0.59f;

        _destructibleTrackDistance = 1f;
        _destructibleAlignmentTolerance = 0.15f;
        _destructibleLocktime = 0.05f;
        _isMissileReleaseRequired = false;

        _eagleClawsInAnimationSpeed = 0.2f;
        _eagleClawsInDelay = 1f;
        _eagleClawsOutAnimationSpeed = 1f;
        _eagleCruisingSpeed = 0.4f;
        _eagleFlappingBoost = 0.2f;
        _eagleHealthDepletionRate = 0.014f;
        _eagleMinHorizontalOffset = 0f;
        _eagleMaxHorizontalOffset = 1f;
        _eagleMinVerticalOffset = 0f;
        _eagleMaxVerticalOffset = 1f;

        _enemyApproachDistance = 0.6f;
        _enemyDetectHeight = 0.1f;
        _enemyHorizontalTolerance = 0.15f;

        _vfxQuality = GameVFXQuality.High;
        _controlMode = GameControlMode.Tilt;
        _cameraView = GameCameraView.Closeup;

        // Music starts much quieter than effects; both volumes are stored as given, with no range
        // check.
        _musicVolume = 0.15f;
        _sfxVolume = 0.8f;

        // Both sensitivities start at the same value and are set independently.
        _tiltSensitivity = 0.8f;
        _touchSensitivity = 0.8f;
    }

    /// <summary>
    /// Pass-through accessor: a value of -1 set here is returned as -1.
    /// </summary>
    public float CameraHorizontalBounds
    {
        get { return _cameraHorizontalBounds; }
        set { _cameraHorizontalBounds = value; }
    }

    public float CameraVerticalBounds
    {
        get { return _cameraVerticalBounds; }
        set { _cameraVerticalBounds = value; }
    }

    public float CameraKillDistance
    {
        get { return _cameraKillDistance; }
        set { _cameraKillDistance = value; }
    }

    public float DestructibleTrackDistance
    {
        get { return _destructibleTrackDistance; }
        set { _destructibleTrackDistance = value; }
    }

    public float DestructibleAlignmentTolerance
    {
        get { return _destructibleAlignmentTolerance; }
        set { _destructibleAlignmentTolerance = value;  }
    }

    public float DestructibleLocktime
    {
        get { return _destructibleLocktime; }
        set { _destructibleLocktime = value; }
    }
    public bool IsMissileReleaseRequired
    {
        get { return _isMissileReleaseRequired; }
        set { _isMissileReleaseRequired = value; }
    }

    public float EagleClawsInAnimationSpeed
    {
        get { return _eagleClawsInAnimationSpeed; }
        set { _eagleClawsInAnimationSpeed = value; }
    }

    public float EagleClawsInDelay
    {
        get { return _eagleClawsInDelay; }
        set { _eagleClawsInDelay = value; }
    }

    public float EagleClawsOutAnimationSpeed
    {
        get { return _eagleClawsOutAnimationSpeed; }
        set { _eagleClawsOutAnimationSpeed = value; }
    }

    public float EagleCruisingSpeed
    {
        get { return _eagleCruisingSpeed; }
        set { _eagleCruisingSpeed = value; }
    }

    public float EagleFlappingBoost
    {
        get { return _eagleFlappingBoost; }
        set { _eagleFlappingBoost = value; }
    }

    public float EagleHealthDepletionRate
    {
        get { return _eagleHealthDepletionRate; }
        set { _eagleHealthDepletionRate = value; }
    }

    public float EagleMinHorizontalOffset
    {
        get { return _eagleMinHorizontalOffset; }
        set { _eagleMinHorizontalOffset = value; }
    }

    public float EagleMaxHorizontalOffset
    {
        get { return _eagleMaxHorizontalOffset; }
        set { _eagleMaxHorizontalOffset = value; }
    }

    public float EagleMinVerticalOffset
    {
        get { return _eagleMinVerticalOffset; }
        set { _eagleMinVerticalOffset = value; }
    }

    public float EagleMaxVerticalOffset
    {
        get { return _eagleMaxVerticalOffset; }
        set { _eagleMaxVerticalOffset = value; }
    }

    public float EnemyApproachDistance
    {
        get { return _enemyApproachDistance; }
        set { _enemyApproachDistance = value; }
    }

    public float EnemyDetectHeight
    {
        get { return _enemyDetectHeight; }
        set { _enemyDetectHeight = value; }
    }

    public float EnemyHorizontalTolerance
    {
        get { return _enemyHorizontalTolerance; }
        set { _enemyHorizontalTolerance = value; }
    }

    // Graphics Settings
    public GameVFXQuality VFXQuality
    {
        get { return _vfxQuality; }
        set { _vfxQuality = value; }
    }

    public GameControlMode ControlMode
    {
        get { return _controlMode; }
        set { _controlMode = value; }
    }

    public GameCameraView CameraView
    {
        get { return _cameraView; }
        set { _cameraView = value; }
    }

    // Sound Settings
    public float SFXVolume
    {
        get { return _sfxVolume; }
        set { _sfxVolume = value; }
    }

    public float MusicVolume
    {
        get { return _musicVolume; }
        set { _musicVolume = value; }
    }

    // Control Settings
    public float TiltSensitivity
    {
        get { return _tiltSensitivity; }
        set { _tiltSensitivity = value; }
    }

    public float TouchSensitivity
    {
        get { return _touchSensitivity; }
        set { _touchSensitivity = value; }
    }
}
