using UnityEngine;


/// <summary>
/// Keeps the camera at a fixed depth behind the target. It follows the target's x and y only
/// partly, by the configured limits, and can briefly zoom in on a kill or turn to face a ragdoll.
/// </summary>
public class CameraController : MonoBehaviour
{
    /** Defines base kill distance to zoom in on player when in kill mode */
    private const float kBaseKillDistanceFactor = 0.4f;

    /** Defines baseline amount by which the camera will move horizontally in response to the player */
    private const float kBaseCameraXLimit = 0.5f;

    /** Defines baseline amount by which the camera will move vertically in response to the player */
    private const float kBaseCameraYLimit = 0.85f;

    public GameObject target;

    private Vector3 _offset;
    private Vector3 _initialPosition;
    private Quaternion _initialRotation;
    private Vector3 _initialTargetPosition;

    /** Keeps track of z offset */
    private float _currentZOffset;

    /** Flags that the camera is moving to its kill position */
    private bool _isTransitioningToKillPosition;

    /** Keeps track of time elapsed in moving to the kill position */
    private float _killTransitionDuration;

    /** Set when the camera is in death animation mode, and should look at a specific target */
    private bool _isInDeathAnimationMode;

    /** The target to look at in death animation mode. Usually a ragdoll piece */
    private Transform _deathAnimationLookAtTarget;

    /** Reference to game settings object */
    private GameSettingsData _gameSettings;

    /** Max amount by which the camera will move horizontally in response to the player */
    private float _cameraXLimit;

    /** Max amount by which the camera will move vertically in response to the player */
    private float _cameraYLimit;

    /** Kill factor to use when zooming in on the kill position */
    private float _killDistanceFactor;

    // Use this for initialization
    void Start()
    {
        _gameSettings = AppController.GetSharedInstance().GameSettings;

        // Maps each setting onto a follow ratio. A horizontal setting of 0 gives 0.5 (half the
        // target's sideways move), and 1 gives 1.0 (one-to-one). Vertical runs from 0.85 to 1.0
        // over the same range.
        _cameraXLimit = kBaseCameraXLimit + 0.5f * _gameSettings.CameraHorizontalBounds;
        _cameraYLimit = kBaseCameraYLimit + 0.15f * _gameSettings.CameraVerticalBounds;
        // A setting of 0 gives 0.4, so the kill zoom closes to 40% of the normal depth. A setting
        // of 1 gives 1.0, which means no zoom at all.
        _killDistanceFactor = kBaseKillDistanceFactor + 0.6f * _gameSettings.CameraKillDistance;

        // Only z is read later. It fixes how far behind the target, along z, LateUpdate keeps the
        // camera.
        _offset = new Vector3(
            target.transform.position.x - transform.position.x,
            8f,
            target.transform.position.z - transform.position.z);

        // Aims 3 units above the target. This rotation is stored below and kept until death mode
        // or Reset.
        transform.LookAt(target.transform.position + Vector3.up * 3);

        // Baselines for LateUpdate. The camera moves by the target's displacement from its start,
        // scaled, not toward its current position.
        _initialPosition = transform.position;
        _initialRotation = transform.rotation;
        _initialTargetPosition = target.transform.position;
        _currentZOffset = _offset.z;

    }

    // Update is called once per frame
    void Update()
    {

    }

    /**
     * Called in a delayed manner (once per frame)
     */
    void LateUpdate()
    {
        // Example: with a ratio of 0.75, a target 4 units right of its start puts the camera 3
        // units right of its own start.
        float newX = 0;
        float newY = 0;

        //initialPosition.x is the start position of the camera x
        newX = _initialPosition.x + (target.transform.position.x - _initialTargetPosition.x) * _cameraXLimit;
        newY = _initialPosition.y + (target.transform.position.y - _initialTargetPosition.y) * _cameraYLimit;

        // Below its starting height the target gets extra easing. SmoothStep at 0.19 moves newY
        // about 9.5% of the way toward the target's start height.
        if (target.transform.position.y < _initialTargetPosition.y)
        {
            newY = Mathf.SmoothStep(newY, _initialTargetPosition.y, 0.19f);
        }

        if (_isTransitioningToKillPosition)
        {
            // Lerps only while the camera is still farther than the goal depth. Example: an offset
            // of 10 with a factor of 0.4 gives a goal of 4.
            if (_currentZOffset > _offset.z * _killDistanceFactor)
            {
                _currentZOffset = Mathf.Lerp(_currentZOffset, _offset.z * _killDistanceFactor, Time.deltaTime * 3);
            }
            _killTransitionDuration += Time.deltaTime;

            // The zoom lasts at most 0.4 seconds. Then depth snaps back to the full offset rather
            // than easing out.
            if (_killTransitionDuration >= 0.4f)
            {
                _currentZOffset = _offset.z;
                _isTransitioningToKillPosition = false;
            }
        }

        // z always tracks the target exactly. Only x and y are scaled by the follow limits.
        transform.position = new Vector3(newX, newY, target.transform.position.z - _currentZOffset);

        // Rotation changes only here, so outside death mode the camera keeps its Start
        // orientation.
        if (_isInDeathAnimationMode && _deathAnimationLookAtTarget != null)
        {
            transform.LookAt(_deathAnimationLookAtTarget);
        }

    }

    /**
     * Resets the present state of the camera
     */
    public void Reset()
    {
        _isTransitioningToKillPosition = false;
        _isInDeathAnimationMode = false;
        _deathAnimationLookAtTarget = null;
        // Restores the Start pose and clears every mode, so no kill zoom or look-at survives a
        // reset.
        transform.rotation = _initialRotation;
        transform.position = _initialPosition;
        _currentZOffset = _offset.z;
        _killTransitionDuration = 0;
    }

    /**
     * Starts the camera transition to a slightly zoomed out position for the kill effect
     */
    public void MoveToKillCamera()
    {
        _killTransitionDuration = 0;
        // Starts the zoom from the camera's actual current depth, so it begins with no jump.
        _currentZOffset = target.transform.position.z - transform.position.z;
        _isTransitioningToKillPosition = true;
    }

    /**
     * Switches the camera to death animation mode where the camera will not
     * follow the player but look at the ragdoll piece
     */
    public void EnterDeathAnimationMode(Transform ragdollTransform)
    {
        // The ragdoll must have a Rigidbody on itself or a child. Otherwise the null result has no
        // transform and this throws.
        _deathAnimationLookAtTarget = ragdollTransform.GetComponentInChildren<Rigidbody>().transform;
        _isInDeathAnimationMode = true;
    }

    /**
     * Exits death animation mode on the camera
     */
    public void ExitDeathAnimationMode()
    {
        _isInDeathAnimationMode = false;
        _deathAnimationLookAtTarget = null;
    }

    /**
     * Updates some local parameters based on the game settings
     */
    public void UpdateGameConfigurations()
    {
        // Reads the settings object captured in Start, so this must not run before Start.
        _cameraXLimit = kBaseCameraXLimit + 0.5f * _gameSettings.CameraHorizontalBounds;
        _cameraYLimit = kBaseCameraYLimit + 0.15f * _gameSettings.CameraVerticalBounds;
        _killDistanceFactor = kBaseKillDistanceFactor + 0.6f * _gameSettings.CameraKillDistance;
    }

}
