using System;
using System.Collections;
using UnityEngine;


/**
 * Component for a generic game collectible in the game (coin/box of supplies/etc)
 */
public class CollectibleController : MonoBehaviour
{

    /** Collectible collect animation duration */
    private const float kCollectAnimationDuration = 0.5f;

    /** String representing the Collectible tag */
    public const string kCollectibleTag = "Collectible";

    /** Indicates whether the component is set up properly */
    private bool _isConfigured;

    /** Stores the collectible type */
    private CollectibleType _collectibleType;

    /** Indicates whether the collectible has been collected */
    private bool _isCollected;

    /** Indicates whether the collectible has been paused */
    private bool _isPaused;

    /** Tracks the starting point in the animation where the collectible is being teleported to */
    private Vector3 _collectAnimationStartPos;

    /** Tracks the end point in the animation where the collectible is being teleported to */
    private Vector3 _collectAnimationEndPos;

    /** Tracks the elapsed time in the collect animation so far */
    private float _collectAnimationTimeElapsed;


    // Accessors for the collectible type
    public CollectibleType CollectibleType
    {
        get { return _collectibleType; }
        set { _collectibleType = value; }
    }

    // Accessors for setting whether it has been collected
    public bool IsCollected
    {
        get { return _isCollected; }
    }


    /**
     * Update handler
     */
    void Update()
    {
        // Stays inert until ConfigureComponent has run, and again after ResetComponent.
        if (!_isConfigured)
        {
            return;
        }

        if (_isPaused)
        {
            return;
        }

        // Collected items fly toward the target. Other items only spin if they are coins.
        if (_isCollected)
        {
            //If the collectible has been collected, move it up into eagle head
            _collectAnimationTimeElapsed += Time.deltaTime;
            // Clamped so the item stops at the end point after 0.5 seconds, even if it stays
            // enabled longer.
            float jumpValue = Mathf.Clamp01(_collectAnimationTimeElapsed / kCollectAnimationDuration);
            transform.position = Vector3.Lerp(_collectAnimationStartPos, _collectAnimationEndPos, jumpValue);
        }
        else
        {
            switch (_collectibleType)
            {
                case CollectibleType.Coin:
                    //Rotate the coin around at 50 degrees a second
                    transform.Rotate(Vector3.up, 50f * Time.deltaTime);
                    break;
                default:
                    break;
            }
        }
    }

    /**
     * Sets up the component with proper values.
     * 
     * Note: This function must be called before the component is used/updated
     */
    public void ConfigureComponent()
    {

        // Make visible all collectibles
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        // Undoes the hiding done after a collection, so the same object can be configured and
        // shown again.
        foreach (Renderer rendererComponent in rendererComponents)
        {
            rendererComponent.enabled = true;
        }

        // Enable colliders for all collectibles
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();
        foreach (Collider colliderComponent in colliderComponents)
        {
            colliderComponent.enabled = true;
        }

        // Slightly rotate coin to add visual variance
        if (_collectibleType == CollectibleType.Coin)
        {
            // Adds 1 to 90 degrees on top of whatever rotation is already there. Repeated
            // configuring accumulates.
            transform.Rotate(Vector3.up, UnityEngine.Random.Range(1f, 90f));
        }

        _isCollected = false;
        _isConfigured = true;
    }

    /**
     * Resets the component
     */
    public void ResetComponent()
    {
        // Leaves renderers and colliders as they are. Only flags are cleared, and Update stops
        // until the next configure.
        _isCollected = false;
        _isConfigured = false;
        _isPaused = false;
    }

    /**
     * Pauses the component
     */
    public void Pause()
    {
        _isPaused = true;
    }

    /**
     * Resumes the component
     */
    public void Resume()
    {
        _isPaused = false;
    }

    /**
     * Handles the collection of the coin, including visual effects, sounds, etc.
     */
    public void Collect(UnityEngine.Object fxPrefab, Transform target)
    {
        _collectAnimationStartPos = transform.position;
        _collectAnimationEndPos = target.position;
        // Collecting an item toward itself sends it 50 units straight up. Any other target gets a
        // point 3.5 units above it.
        if (target == transform)
        {
            _collectAnimationEndPos.y += 50;
        }
        else
        {
            _collectAnimationEndPos.y += 3.5f;
        }
        _collectAnimationTimeElapsed = 0;

        // Update starts the flight animation on the next frame. The coroutine below hides the item
        // once the same duration has passed.
        _isCollected = true;
        StartCoroutine(PlayCollectEffectAndDestroy(fxPrefab));
    }

    /**
     * Instantiates the Collectible pickup FX at the collectible location and then destroys the
     * collectible after some time duration
     */
    private IEnumerator PlayCollectEffectAndDestroy(UnityEngine.Object fxPrefab)
    {
        // Instantiate Collectible pickup FX and parent it to the collectible
        GameObject fxGameObject = UnityEngine.Object.Instantiate(fxPrefab) as GameObject;
        // Parented so the effect moves with the item during its flight.
        fxGameObject.transform.parent = transform;
        fxGameObject.transform.localPosition = Vector3.zero;
        // Waits out the 0.5 second flight before hiding the item.
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(kCollectAnimationDuration);

        // Remove the collectible from the scene
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();
        // The item is hidden and its colliders are turned off, but it is not destroyed. Only the
        // effect object is removed.
        foreach (Collider colliderComponent in colliderComponents)
        {
            colliderComponent.enabled = false;
        }
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        foreach (Renderer rendererComponent in rendererComponents)
        {
            rendererComponent.enabled = false;
        }
        UnityEngine.Object.Destroy(fxGameObject);
    }

}
