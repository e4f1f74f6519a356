/*
 * Tracks one enemy's position relative to the player transform each frame and sets the approach
 * and grab flags that EnemyMasterController reads. ConfigureComponent registers the enemy with the
 * master, which fills in the detection distances and player transform, and enables the per-frame
 * checks; ResetComponent unregisters it. Crossing into or out of the forward or backward z range
 * raises EnterDetectRange or ExitDetectRange once per crossing. Being picked stops the checks and
 * then, depending on the call, hides the renderers, plays an attack, or plays a reaction followed
 * by a blinking destroy.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public event EventHandler<EventArgs> EnterDetectRange;
    public event EventHandler<EventArgs> ExitDetectRange;

    #region Private Member Variables

    private bool _isConfigured = false;
    private bool _isPaused = false;
    private Animator _enemyAnimator;

    private float _detectDistance;
    private float _detectHeight;
    private float _grabDistance;
    private float _horizontalTolerence;
    private Transform _playerTransform;

    private bool _isInApprochRange;
    private bool _isInGrabRange;
    private bool _isPicked;

    /// <summary>
    /// These two flags work as a pair so each event fires only once per crossing, and an exit is
    /// raised only after a matching enter.
    /// </summary>
    private bool _enterDetectRangeNotified = false;
    private bool _exitDetectRangeNotified = false;

    #endregion

    #region Public Mmeber properties

    public Animator EnemyAnimator
    {
        get { return _enemyAnimator;}
        set { _enemyAnimator = value; }
    }
    public float DetectDistance
    {
        get { return _detectDistance; }
        set { _detectDistance = value; }
    }
    public float DetectHeight
    {
        get { return _detectHeight; }
        set { _detectHeight = value; }
    }
    public float GrabDistance
    {
        get { return _grabDistance; }
        set { _grabDistance = value; }
    }
    public float HorizontalTolerance
    {
        get { return _horizontalTolerence; }
        set { _horizontalTolerence = value; }
    }
    public Transform PlayerTransform
    {
        get { return _playerTransform; }
        set { _playerTransform = value; }
    }
    public bool IsInApproachRange
    { 
        get { return _isInApprochRange; } 
        set { _isInApprochRange = value; }
    }
    public bool IsInGrabRange
    {
        get { return _isInGrabRange; } 
        set { _isInGrabRange = value; }
    }
    public bool IsPicked
    {
        get { return _isPicked; } 
        set { _isPicked = value; }
    }

    #endregion

    #region MonoBehavour Methods

    // Update is called once per frame
    void Update()
    {
        if (!_isConfigured)
        {
            return;
        }

        if (_playerTransform == null)
        {
            return;
        }
        // Once picked, the approach and grab flags stay frozen at their last values until
        // ConfigureComponent clears them.
        if (_isPicked)
        {
            return;
        }
        if (_isPaused)
        {
            return;
        }

        Vector3 diff = transform.position - _playerTransform.position;
        bool isBackward = false;
        // An enemy at or behind the player's z (diff.z <= 0) is in range only within GrabDistance,
        // while one ahead is in range up to DetectDistance.
        if (diff.z <= 0)
        {
            isBackward = true;
        }

        float diffZ = Mathf.Abs(diff.z);
        float diffX = Mathf.Abs(diff.x);
        float diffY = Mathf.Abs(diff.y);
        bool isInRange = false;
        if (isBackward)
        {
            if (diffZ <= _grabDistance)
            {
                isInRange = true;
            }
        }
        else
        {
            if (diffZ <= _detectDistance)
            {
                isInRange = true;
            }
        }
        if (isInRange)
        {
            // Mathf.Sign returns 1 for zero, so the enemy must be strictly below the player on y,
            // within DetectHeight, and within HorizontalTolerance on x. Example: DetectDistance
            // 150, GrabDistance 10, DetectHeight 20 and tolerance 2.5, with the enemy 6 ahead, 3
            // below and 1 to the side, gives approach and grab both true; at 40 ahead it gives
            // approach only.
            if (diffY <= _detectHeight
                && Mathf.Sign(diff.y) < 0
                && diffX <= _horizontalTolerence)
            {
                _isInApprochRange = true;
                if (diffZ <= _grabDistance)
                {
                    _isInGrabRange = true;
                }
                else
                {
                    _isInGrabRange = false;
                }
            }
            else
            {
                _isInApprochRange = false;
                _isInGrabRange = false;
            }

            // notification...
            if (_enterDetectRangeNotified == false)
            {
                _exitDetectRangeNotified = false;
                _enterDetectRangeNotified = true;

                OnEnterDetectRange();
            }
        }
        else
        {
            _isInApprochRange = false;
            _isInGrabRange = false;
            if (_enterDetectRangeNotified && _exitDetectRangeNotified == false)
            {
                _enterDetectRangeNotified = false;
                _exitDetectRangeNotified = true;

                OnExitDetectRange();
            }
        }

    }

    #endregion

    #region Public Methods
    public void ConfigureComponent()
    {
        // Renderers are re-enabled here because PickEnemy leaves them hidden.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }

        EnemyMasterController sharedEnemyMasterController = EnemyMasterController.GetSharedInstance();
        if (sharedEnemyMasterController != null)
        {
            // The master assigns DetectDistance, DetectHeight, GrabDistance, HorizontalTolerance
            // and PlayerTransform here; with no master found these keep their earlier values, and
            // a null PlayerTransform makes Update skip its checks.
            sharedEnemyMasterController.AddEnemyController(this);
        }

        _isInApprochRange = false;
        _isInGrabRange = false;
        _isPicked = false;
        _enterDetectRangeNotified = false;
        _exitDetectRangeNotified = false;

        _isConfigured = true;
    }

    public void ResetComponent()
    {
        // Clears _isConfigured so Update, PickEnemy and AttackOnPick do nothing until
        // ConfigureComponent runs again; the picked and notification flags are left as they are.
        _isConfigured = false;
        _isPaused = false;

        EnemyMasterController sharedEnemyMasterController = EnemyMasterController.GetSharedInstance();
        if (sharedEnemyMasterController != null)
        {
            sharedEnemyMasterController.RemoveEnemyController(this);
        };
    }

    /// <summary>
    /// Pause only stops the range checks in Update; it does not touch the animator or the flags
    /// already set.
    /// </summary>
    public void Pause()
    {
        _isPaused = true;
    }

    public void Resume()
    {
        _isPaused = false;
    }

    public void PickEnemy()
    {
        if (_isConfigured == false)
        {
            return;
        }
        
        _isPicked = true;

        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }

    public void  AttackOnPick()
    {
        if (_isConfigured == false)
        {
            return;
        }

        // Marking the enemy picked stops Update and excludes it from the master's approach and
        // grab scans.
        _isPicked = true;
        AnimationControllerBase animationController = gameObject.GetComponentInChildren(typeof(AnimationControllerBase)) as AnimationControllerBase;
        if (animationController != null)
        {
            animationController.PlayAnimation("Attack");
        }
    }

    /// <summary>
    /// Unlike PickEnemy and AttackOnPick, this runs even when the component is not configured, and
    /// it always ends by starting the destroy coroutine.
    /// </summary>
    public void ReactOnPick()
    {
        AnimationControllerBase animationController = gameObject.GetComponentInChildren(typeof(AnimationControllerBase)) as AnimationControllerBase;
        if (animationController != null)
        {
            animationController.ConfigureComponent();
            animationController.PlayAnimation("Reaction");
        }

        StartCoroutine(DestroyWithAnimation());
    }

    #endregion

    #region Events for enemies 
    private void OnEnterDetectRange()
    {
        if (EnterDetectRange != null)
        {
            EnterDetectRange(this, EventArgs.Empty);
        }
    }

    private void OnExitDetectRange()
    {
        if (ExitDetectRange != null)
        {
            ExitDetectRange(this, EventArgs.Empty);
        }
    }
    #endregion

    #region Coroutine methods
    IEnumerator DestroyWithAnimation()
    {
		PausableWait wait = PausableWaitManager.GetSharedPausableWaitManager ().NewPausableWait ();
		yield return wait.WaitForSeconds (1.0f);

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        bool enabled = false;
        // Four passes alternate off, on, off, on, each held for 0.15 s, so after the 1 s wait the
        // enemy blinks twice and is destroyed about 1.6 s after the coroutine starts.
        for (int i = 0; i < 4; i++)
        {
            if (i % 2 == 0)
            {
                enabled = false;
            }
            else
            {
                enabled = true;
            }

            for (int j = 0; j < renderers.Length; j++)
            {
                // A renderer destroyed during the waits compares equal to null in Unity, so it is
                // skipped.
                if (renderers[j] != null)
                {
                    renderers[j].enabled = enabled;
                }
            }

			wait = PausableWaitManager.GetSharedPausableWaitManager ().NewPausableWait ();
			yield return wait.WaitForSeconds (0.15f);
        }

        Destroy(gameObject);
    }
    #endregion
}
