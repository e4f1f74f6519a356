/*
 * Lets a single-finger horizontal swipe that starts on the eagle spin the target object about its
 * vertical axis. Nothing happens until EnableOrbit is called. After that, Update runs SwipeTouch
 * every frame. SwipeTouch raycasts the first touch against the scene, records where and when it
 * began on the eagle's layer, and then rotates the target each frame while the finger stays down.
 * SwipeAnimationCompleted is raised on every eagle touch while IsSwipeNotificationShown is false;
 * that flag is set from outside this class.
 */
using UnityEngine;
using System;

public class MainMenuEagleOrbitController : MonoBehaviour 
{
    // Public members
    // -------------------------------
    public Camera MainCamera;

    public GameObject TargetObject
    {
        get
        {
            return _targetObject;
        }
        set
        {
            _targetObject = value;
        }
    }

    public bool IsSwipeNotificationShown
    {
        get
        {
            return _isSwipeNotificationShown;
        }
        set
        {
            _isSwipeNotificationShown = value;
        }
    }

    /// <summary>
    /// Raised when a touch lands on the eagle, but only while IsSwipeNotificationShown is false.
    /// </summary>
    public event EventHandler<System.EventArgs> SwipeAnimationCompleted;

    // Private members
    // --------------------------------
    private bool _isEnabled = false;

    private GameObject _targetObject;

    private Vector3 _touchStartPos;

    private float _touchStartTime;

    private bool _isTouchDetected;

    /// <summary>
    /// A hit counts as the eagle only when the collider's GameObject is on this layer index.
    /// </summary>
    private int _kEagleLayerIndex = 8;

    private bool _isSwipeNotificationShown;

    public float EagleOrbitSpeed = 20;

    void Update () 
    {
        if ( _isEnabled )
        {
            SwipeTouch();
        }
    }
    
    /// <summary>
    /// Runs only on the first call. It also clears any stale touch flag, so a touch that began
    /// before enabling cannot rotate the eagle.
    /// </summary>
    public void EnableOrbit ( )
    {
        if ( !_isEnabled )
        {
            _isEnabled = true;
            _isTouchDetected = false;
        }
    }

    private void SwipeTouch()
    {
        // A new touch first clears the flag. The flag is set again only if the ray hits a collider
        // on the eagle layer.
        if ( Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Began )
        {
            _isTouchDetected = false;

            // Creating a ray from touch point
            // ----------------------------------------
            Ray ray = this.MainCamera.ScreenPointToRay(Input.touches[0].position);
            RaycastHit hit;

            if ( Physics.Raycast(ray, out hit) )
            {
                GameObject hitObject = hit.collider.gameObject;

                if ( hitObject.layer == _kEagleLayerIndex )
                {
                    _touchStartPos = Input.touches[0].position;
                    _touchStartTime = Time.time;
                    _isTouchDetected = true;

                    // Notification has to be shown only once, so if this is the first 
                    // time than send the notification
                    // ----------------------------------------
                    if ( this.IsSwipeNotificationShown == false )
                    {
                        OnSwipeAnimationCompleted();
                    }
                }
            }
        }

        if ( Input.touches.Length == 1 )
        {
            if ( Input.touches[0].phase == TouchPhase.Ended           ||
                 Input.touches[0].phase == TouchPhase.Moved           ||
                 Input.touches[0].phase == TouchPhase.Stationary)
            {
                // The rotation uses the total displacement and time since the touch began, and it
                // is applied again every frame the finger stays down, so a held swipe keeps
                // spinning the target. It also runs on the Ended frame, before the flag is cleared
                // below.
                if ( _isTouchDetected )
                {
                    // Horizontal movement as a fraction of screen width. It is positive for
                    // rightward swipes, which gives the sign of the rotation.
                    float swipeDisplacement = (Input.touches[0].position.x - _touchStartPos.x) / Screen.width;
                    float timeElapsed = (Time.time - _touchStartTime);

                    // Worked example: on a 1000-pixel-wide screen, a 100-pixel drag over 0.5
                    // seconds gives a displacement of 0.1 and a speed of 0.2. With EagleOrbitSpeed
                    // at 20, that rotates the target 4 degrees this frame. Drags of 5% of the
                    // width or less do not rotate it.
                    if ( Mathf.Abs(swipeDisplacement) > 0.05f )
                    {
                        float swipeSpeed = swipeDisplacement / timeElapsed;

                        _targetObject.transform.Rotate( Vector3.up * swipeSpeed * EagleOrbitSpeed );
                    }
                }
            }
        }

        // Any touch count other than one, or the touch ending or being cancelled, ends the current
        // swipe. A second finger therefore stops the rotation.
        if ( Input.touches.Length != 1 ||
           ( Input.touches.Length == 1 && ( Input.touches[0].phase == TouchPhase.Ended || 
                                            Input.touches[0].phase == TouchPhase.Canceled ) ) )
        {
            _isTouchDetected = false;
        }
    }

    private void SwipeMouse()
    {
        if ( Input.GetMouseButtonDown(0) )
        {
            _isTouchDetected = false;

            // Creating a ray from touch point
            // ----------------------------------------
            Ray ray = this.MainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if ( Physics.Raycast(ray, out hit) )
            {
                GameObject hitObject = hit.collider.gameObject;

                if ( hitObject.layer == _kEagleLayerIndex )
                {
                    _touchStartPos = Input.mousePosition;
                    _touchStartTime = Time.time;
                    _isTouchDetected = true;

                    // Notification has to be shown only once, so if this is the first 
                    // time than send the notification
                    // ----------------------------------------
                    if ( this.IsSwipeNotificationShown == false )
                    {
                        OnSwipeAnimationCompleted();
                    }
                }
            }
        }

        if ( Input.GetMouseButtonUp(0) )
        {
            if ( _isTouchDetected )
            {
                float swipeDisplacement = (Input.mousePosition.x - _touchStartPos.x) / Screen.width;
                float timeElapsed       = (Time.time - _touchStartTime);

                if ( Mathf.Abs(swipeDisplacement) > 0.05f )
                {
                    float swipeSpeed = swipeDisplacement / timeElapsed;

                    _targetObject.transform.Rotate( Vector3.up * swipeSpeed * EagleOrbitSpeed );
                }
            }

            _isTouchDetected = false;
        }
    }

    /// <summary>
    /// Raises SwipeAnimationCompleted with this controller as the sender, and only when at least
    /// one handler is attached.
    /// </summary>
    protected void OnSwipeAnimationCompleted()
    {
        if ( this.SwipeAnimationCompleted != null )
        {
            this.SwipeAnimationCompleted(this, new EventArgs());
        }
    }
}
