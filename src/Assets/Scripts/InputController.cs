using UnityEngine;

/// <summary>
/// Reads the player's input each frame while it is enabled and hands it to the InputDelegate.
/// Tilt mode: tilting the device (from the position it was held in when the input was enabled,
/// i.e. after the tilt calibration) steers; holding a finger on the screen flaps the wings.
/// Touch mode: dragging a finger from where it touched the screen steers; holding a second finger
/// flaps the wings. In both modes a quick upward swipe deploys the jetpack.
/// </summary>
public class InputController : MonoBehaviour
{
    #region Constants
    private const float kMinimumTiltFactor = 1.0f;
    private const float kMaximumTiltFactor = 5.0f;
    private const float kMinimumTouchFactor = 2.0f;
    private const float kMaximumTouchFactor = 10.0f;
    private const float kLowPassFilterDuration = 0.15f;
    private const float kJetpackSwipeMinimumDistance = 0.2f;
    private const float kJetpackSwipeMaximumDuration = 0.3f;
    #endregion

    #region Instance Variables
    private IEagleInputDelegate _inputDelegate;
    private bool _isInputEnabled = false;
    private bool _isSmoothingEnabled = false;
    private GameControlMode _controlMode;
    private float _tiltFactor;
    private float _touchFactor;
    private Vector3 _calibratedAcceleration;
    private float _side = 0.0f;
    private float _height = 0.0f;
    private bool _isTouchTracked = false;
    private bool _isSwipeHandled = false;
    private Vector2 _touchStartPosition;
    private float _touchStartTime;
    #endregion

    #region Property Interface
    public IEagleInputDelegate InputDelegate
    {
        get { return _inputDelegate; }
        set { _inputDelegate = value; }
    }
    #endregion

    #region Unity Interface
    void Update()
    {
        if (!_isInputEnabled || _inputDelegate == null)
        {
            return;
        }

        Touch[] touches = Input.touches;
        float jetpackSwipe = ReadJetpackSwipe(touches);

        float side;
        float height;
        float speedUp;
        if (_controlMode == GameControlMode.Touch)
        {
            ReadTouchSteering(touches, out side, out height);
            speedUp = (touches.Length > 1) ? 1.0f : 0.0f;
        }
        else
        {
            ReadTiltSteering(out side, out height);
            speedUp = (touches.Length > 0) ? 1.0f : 0.0f;
        }

        if (_isSmoothingEnabled)
        {
            float filterFactor = Mathf.Clamp01(Time.deltaTime / kLowPassFilterDuration);
            _side = Mathf.Lerp(_side, side, filterFactor);
            _height = Mathf.Lerp(_height, height, filterFactor);
        }
        else
        {
            _side = side;
            _height = height;
        }

        // The eagle has no separate turn control
        _inputDelegate.HandleInput(_side, _height, 0.0f, jetpackSwipe, speedUp);
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// Starts handing the input to the delegate, in the control mode and with the sensitivity of the
    /// current game settings. The device's present tilt becomes the neutral position.
    /// </summary>
    /// <param name="enableSmoothing">Low-pass filter the steering values (for the tilt).</param>
    public void EnableInput(bool enableSmoothing)
    {
        GameSettingsData gameSettings = AppController.GetSharedInstance().GameSettings;
        _controlMode = gameSettings.ControlMode;
        _tiltFactor = Mathf.Clamp(kMaximumTiltFactor * gameSettings.TiltSensitivity, kMinimumTiltFactor, kMaximumTiltFactor);
        _touchFactor = Mathf.Clamp(kMaximumTouchFactor * gameSettings.TouchSensitivity, kMinimumTouchFactor, kMaximumTouchFactor);
        _isSmoothingEnabled = enableSmoothing;
        _calibratedAcceleration = Input.acceleration;
        ResetInputState();
        _isInputEnabled = true;
    }

    public void DisableInput()
    {
        _isInputEnabled = false;
        ResetInputState();
    }
    #endregion

    #region Convenience Methods
    private void ResetInputState()
    {
        _side = 0.0f;
        _height = 0.0f;
        _isTouchTracked = false;
        _isSwipeHandled = false;
    }

    private void ReadTiltSteering(out float side, out float height)
    {
        Vector3 acceleration = Input.acceleration;
        side = Mathf.Clamp((acceleration.x - _calibratedAcceleration.x) * _tiltFactor, -1.0f, 1.0f);
        height = Mathf.Clamp((acceleration.y - _calibratedAcceleration.y) * _tiltFactor, -1.0f, 1.0f);
    }

    private void ReadTouchSteering(Touch[] touches, out float side, out float height)
    {
        side = 0.0f;
        height = 0.0f;
        if (_isTouchTracked && touches.Length > 0)
        {
            Vector2 position = touches[0].position;
            side = Mathf.Clamp((position.x - _touchStartPosition.x) / Screen.width * _touchFactor, -1.0f, 1.0f);
            height = Mathf.Clamp((position.y - _touchStartPosition.y) / Screen.height * _touchFactor, -1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Follows the first finger on the screen; returns 1 in the frame its upward swipe is long and quick enough.
    /// </summary>
    private float ReadJetpackSwipe(Touch[] touches)
    {
        if (touches.Length == 0)
        {
            _isTouchTracked = false;
            return 0.0f;
        }

        Touch touch = touches[0];
        if (touch.phase == TouchPhase.Began || !_isTouchTracked)
        {
            _touchStartPosition = touch.position;
            _touchStartTime = Time.time;
            _isTouchTracked = true;
            _isSwipeHandled = false;
        }

        float jetpackSwipe = 0.0f;
        if (!_isSwipeHandled)
        {
            float swipeDistance = (touch.position.y - _touchStartPosition.y) / Screen.height;
            float swipeDuration = Time.time - _touchStartTime;
            if (swipeDistance >= kJetpackSwipeMinimumDistance && swipeDuration <= kJetpackSwipeMaximumDuration)
            {
                _isSwipeHandled = true;
                jetpackSwipe = 1.0f;
            }
        }

        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            _isTouchTracked = false;
        }
        return jetpackSwipe;
    }
    #endregion
}
