using System;
using System.Collections;
using UnityEngine;


/**
 * Component for a destructible game object
 */
public class DestructibleController : MonoBehaviour
{
    /** Explosion fx duration */
    private const float kExplosionDuration = 2.2f;

    /** String representing the Destructible tag */
    public const string kDestructibleTag = "Destructible";

    /** Indicates whether the component is set up properly */
    private bool _isConfigured;

    /** Indicates whether the component was paused */
    private bool _isPaused;

    /** Holds the points a player should be awarded when he destructs such a destructible */
    private int _destructionPoints;

    /** Distance (on the z axis) from the bird the destructible has to be before it lights up */
    private float _trackDistance;

    /** the max distance apart the destructible and bird should be on the x axis for the destructible to be targeted */
    private float _alignmentTolerance;

    /** Tracks whether the destructible is targeted and ready for destruction */
    private bool _isTargetted;

    /** Holds a reference to the player/bird's transform */
    private Transform _playerTransform;

    // Events raised when the eagle is in range
    public EventHandler<DestructibleInRangeEventArgs> DestructibleInRange;

    // Event raised when the destructible has been destroyed
    public event EventHandler<EventArgs> DestructibleExploded;


    /** Accessors */
    public int DestructionPoints
    {
        get { return _destructionPoints; }
        set { _destructionPoints = value; }
    }

    public float TrackDistance
    {
        get { return _trackDistance; }
        set { _trackDistance = value; }
    }

    public float AlignmentTolerance
    {
        get { return _alignmentTolerance; }
        set { _alignmentTolerance = value; }
    }

    public bool IsTargetted
    {
        get { return _isTargetted; }
        set { _isTargetted = value; }
    }

    /**
     * Update handler
     */
    void Update()
    {
        if (!_isConfigured)
        {
            return;
        }

        // Once targeted, by BlowUp or through the setter, no more in-range events are raised.
        if (_isTargetted)
        {
            return;
        }

        if (_playerTransform == null)
        {
            return;
        }

        if (_isPaused)
        {
            return;
        }

        Vector3 currentDistance = transform.position - _playerTransform.position;
        float distance = currentDistance.z;
        float xDistance = Mathf.Abs(currentDistance.x);

        // A destructible less than 10 units ahead on z never raises the in-range event. This
        // includes anything behind the player, where the z difference is negative.
        if (distance < 10)
        {
            return;
        }

        // Example: with track distance 40 and tolerance 3, a destructible 25 ahead and 2 to the
        // side is in range. The event is raised every frame while in range, until IsTargetted
        // becomes true.
        if ((distance <= _trackDistance) && (xDistance <= _alignmentTolerance))
        {
            DestructibleInRangeEventArgs eventData = new DestructibleInRangeEventArgs();
            eventData.Destructible = this;
            OnDestructibleInRange(eventData);
        }


    }

    /**
     * Sets up the component with proper values.
     * 
     * Note: This function must be called before the component is used/updated
     */
    public void ConfigureComponent()
    {
        // Turns back on the renderers and colliders that BlowUp switched off, so a reset object
        // can be reused.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        foreach (Renderer rendererComponent in rendererComponents)
        {
            rendererComponent.enabled = true;
        }

        Collider[] colliderComponents = GetComponentsInChildren<Collider>();
        foreach (Collider colliderComponent in colliderComponents)
        {
            colliderComponent.enabled = true;
        }

        DestructibleMasterController destructibleMaster = DestructibleMasterController.GetSharedInstance();
        if (destructibleMaster != null)
        {
            destructibleMaster.AddDestructibleController(this);
        }

        EagleController player = EagleController.GetSharedInstance();
        if (player != null)
        {
            _playerTransform = player.transform;
        }

        _isTargetted = false;
        // Set last, so Update ignores the object until the player reference and the registration
        // are in place.
        _isConfigured = true;
    }

    /**
     * Resets the component
     */
    public void ResetComponent()
    {
        _isTargetted = false;
        _isConfigured = false;
        _isPaused = false;

        // Also cancels a ShowExplosionFx coroutine still waiting from an earlier BlowUp.
        StopAllCoroutines();

        DestructibleMasterController destructibleMaster = DestructibleMasterController.GetSharedInstance();
        if (destructibleMaster != null)
        {
            destructibleMaster.RemoveDestructibleController(this);
        }
    }

    /**
     * Pauses the component
     * */
    public void Pause()
    {
        _isPaused = true;
    }

    /**
     * Resumes the component
     * */
    public void Resume()
    {
        _isPaused = false;
    }

    /**
     * Handles what to do when the destructible is successfully destroyed
     */
    public void BlowUp(UnityEngine.Object explosionPrefab)
    {
        if (!_isConfigured)
        {
            return;
        }

        // Set before notifying, so listeners and Update already see the destructible as targeted.
        // Repeat calls are blocked only by _isConfigured, not by this flag.
        _isTargetted = true;

        // Notify interested parties of destructible destruction
        OnDestructibleExploded();

        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        foreach (Renderer rendererComponent in rendererComponents)
        {
            rendererComponent.enabled = false;
        }

        Collider[] colliderComponents = GetComponentsInChildren<Collider>();
        foreach (Collider colliderComponent in colliderComponents)
        {
            colliderComponent.enabled = false;
        }

        StartCoroutine(ShowExplosionFx(explosionPrefab));
    }

    /**
     * Event dispatcher for when the destructible is in range to get attacked by the eagle
     * */
    private void OnDestructibleInRange(DestructibleInRangeEventArgs eventArgs)
    {
        if (DestructibleInRange != null)
        {
            DestructibleInRange(this, eventArgs);
        }
    }

    /**
     * Event dispatcher for when the destructible has been blown up
     * */
    private void OnDestructibleExploded()
    {
        if (DestructibleExploded != null)
        {
            DestructibleExploded(this, EventArgs.Empty);
        }
    }

    /**
     * Show explosion effect
     * */
    private IEnumerator ShowExplosionFx(UnityEngine.Object explosionPrefab)
    {
        // The "as" cast yields null if the prefab is not a GameObject.
        GameObject explosionFX = UnityEngine.Object.Instantiate(explosionPrefab, transform.position, transform.rotation) as GameObject;
        // Keeps the effect alive for kExplosionDuration (2.2 s) through the shared pausable wait
        // before removing it.
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(kExplosionDuration);
        UnityEngine.Object.DestroyImmediate(explosionFX);
    }

}
