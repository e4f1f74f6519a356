using UnityEngine;

/// <summary>
/// Component of the missile prefab: once launched at a locked destructible it flies to it and blows it up.
/// </summary>
public class MissileController : MonoBehaviour
{
    #region Constants
    private const float kFlyingSpeed = 300.0f;
    private const float kActivationDuration = 0.3f;
    private const float kReleaseDropSpeed = 10.0f;
    #endregion

    #region Private Member Variables
    private GameObject _explosionPrefab;
    private bool _isActivationRequired;
    private bool _isLaunched = false;
    private float _activationTimeRemaining;
    private Transform _target;
    private DestructibleController _targetDestructible;
    #endregion

    #region Public Properties
    /// <summary>
    /// The explosion shown where the target blows up.
    /// </summary>
    public GameObject ExplosionPrefab
    {
        get { return _explosionPrefab; }
        set { _explosionPrefab = value; }
    }

    /// <summary>
    /// Whether the missile is first released from the launcher (it drops) before its rocket takes it to the target.
    /// </summary>
    public bool IsActivationRequired
    {
        get { return _isActivationRequired; }
        set { _isActivationRequired = value; }
    }
    #endregion

    #region MonoBehaviour Methods
    void Update()
    {
        if (!_isLaunched)
        {
            return;
        }

        // The target was destroyed or taken back into the level object pool
        if (_target == null || !_target.gameObject.activeInHierarchy)
        {
            _isLaunched = false;
            Destroy(gameObject);
            return;
        }

        if (_activationTimeRemaining > 0.0f)
        {
            _activationTimeRemaining -= Time.deltaTime;
            transform.position = transform.position - Vector3.up * (kReleaseDropSpeed * Time.deltaTime);
            return;
        }

        Vector3 targetPosition = _target.position;
        float step = kFlyingSpeed * Time.deltaTime;
        float distance = Vector3.Distance(transform.position, targetPosition);
        if (distance <= step)
        {
            HitTarget();
        }
        else
        {
            transform.LookAt(targetPosition);
            transform.position = Vector3.Lerp(transform.position, targetPosition, step / distance);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Sends the missile to the target (the transform of a DestructibleController).
    /// </summary>
    public void Launch(Transform target)
    {
        _target = target;
        _targetDestructible = target.gameObject.GetComponent<DestructibleController>();
        if (_targetDestructible != null)
        {
            // No other missile and no further lock on this one
            _targetDestructible.IsTargetted = true;
        }
        _activationTimeRemaining = _isActivationRequired ? kActivationDuration : 0.0f;
        _isLaunched = true;
    }
    #endregion

    #region Private Methods
    private void HitTarget()
    {
        _isLaunched = false;
        transform.position = _target.position;
        if (_targetDestructible != null)
        {
            // Shows the explosion and raises DestructibleExploded
            _targetDestructible.BlowUp(_explosionPrefab);
        }
        Destroy(gameObject);
    }
    #endregion
}
