using System;
using UnityEngine;

/**
 * Handles collisions with the current active coin magnet
 */
public class CoinMagnetCollisionHandler : MonoBehaviour 
{
    /** Reference to the active magnet collider */
    public SphereCollider MagnetCollider;

    /** Holds the CoinMagnetCollidedWithCoin event args as to minimize garbage collection */
    private CollisionHandlerEventArgs _eventArgs;

    /** Event fired when coin magnet collides with a coin */
    public event EventHandler<CollisionHandlerEventArgs> CoinMagnetCollidedWithCoin;

    /**
     * Start handler
     */
    void Start()
    {
        // A single args object is reused for every event. Listeners must read CollidedGameObject
        // during the call and not keep the args.
        _eventArgs = new CollisionHandlerEventArgs();
    }
	
	/**
     * Update handler
     */
	void Update () 
    {
	}

    /// <summary>
    /// Handler for when one trigger collider enters another
    /// </summary>
    /// <param name="other">The other collider we are colliding with</param>
    void OnTriggerEnter(Collider other)
    {
        // See if collidable object is a collectible
        if (other.tag == CollectibleController.kCollectibleTag)
        {
            // Anything tagged as a collectible must carry a CollectibleController, or the type
            // check below throws.
            CollectibleController collectibleController = other.gameObject.GetComponent<CollectibleController>();

            // Notify listeners if the collectible is of type coin
            if ((collectibleController.CollectibleType == CollectibleType.Coin) &&
                (CoinMagnetCollidedWithCoin != null))
            {
                _eventArgs.CollidedGameObject = other.gameObject;
                CoinMagnetCollidedWithCoin(this, _eventArgs);  
            }
        }
    }

    /**
     * Sets the collider radius to the given value
     */
	public void SetRadius(float radius)
	{
		// Changes the live trigger radius, so the magnet's reach changes at once.
		MagnetCollider.radius = radius;
	}

}
