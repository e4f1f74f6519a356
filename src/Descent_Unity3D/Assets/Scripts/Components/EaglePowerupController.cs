/*
 * Manages two timed powerups for the object it sits on: a jetpack shown through an effects
 * GameObject, and a coin magnet backed by a CoinMagnetCollisionHandler child. Each Deploy call
 * starts a coroutine that switches the effect on, sets its active flag and raises a Deployed
 * event. It then waits the given seconds through the shared PausableWaitManager, reverses those
 * steps and raises an Exhausted event. Start must run before a magnet is deployed, because it
 * hides the handler and subscribes to its coin collisions, which are re-raised to listeners only
 * while the magnet flag is set.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EaglePowerupController : MonoBehaviour
{
    public event EventHandler<EventArgs> JetpackDeployed;
    public event EventHandler<EventArgs> JetpackExhausted;
    public event EventHandler<EventArgs> CoinMagnetDeployed;
    public event EventHandler<EventArgs> CoinMagnetExhausted;
    public event EventHandler<CollisionHandlerEventArgs> CoinMagnetCollidedWithCoin;

    #region Private Member Variables

    private bool _isJetpackActive;
    private GameObject _jetpackFXGameObject;

    private bool _isCoinMagnetActive;
    /// <summary>
    /// Must be assigned before Start runs, since Start deactivates its GameObject and subscribes to
    /// its collision event.
    /// </summary>
    public CoinMagnetCollisionHandler CoinMagnetCollisionHandler;

    #endregion

    #region Public Properties

    public GameObject JetpackFXGameObject
    {
        get { return _jetpackFXGameObject; }
        set { _jetpackFXGameObject = value; }
    }

    public bool IsJetpackActive
    {
        get { return _isJetpackActive; }
    }

    public bool IsCoinMagnetActive
    {
        get { return _isCoinMagnetActive; }
    }

    #endregion

    #region MonoBehavourMethods

    // Use this for initialization
    void Start()
    {
        this.CoinMagnetCollisionHandler.gameObject.SetActive(false);
        this.CoinMagnetCollisionHandler.CoinMagnetCollidedWithCoin += CoinMagnetCollisionHandler_CoinMagnetCollidedWithCoin;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Deploys the jetpack for the specified boostDuration.
    /// </summary>
    /// <param name="boostDuration">Boost duration.</param>
    public void DeployJetpack(float boostDuration)
    {
        // Each call starts its own coroutine, so overlapping calls are not merged: whichever wait
        // ends first clears IsJetpackActive and hides the effect.
        StartCoroutine(DeployJetpackForDuration(boostDuration));
    }

    /// <summary>
    /// Deploys the coin magnet.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="range">Range.</param>
    public void DeployCoinMagnet(float duration, float range)
    {
        StartCoroutine(DeployCoinMagnetForDuration(duration, range));
    }

    #endregion

    #region CoroutineMethods

    /// <summary>
    /// Starts the boost for duration.
    /// </summary>
    /// <returns>The boost for duration.</returns>
    /// <param name="boostDuration">Boost duration.</param>
    private IEnumerator DeployJetpackForDuration(float boostDuration)
    {
        _isJetpackActive = true;

        // JetpackFXGameObject must be set before deploying; it is switched on here and off again
        // when the wait ends.
        _jetpackFXGameObject.SetActive(true);

        // Listeners are notified after the flag and effect are set, so IsJetpackActive already
        // reads true inside their handlers.
        if (JetpackDeployed != null)
        {
            JetpackDeployed(this, EventArgs.Empty);
        }

		yield return PausableWaitManager.GetSharedPausableWaitManager ().NewPausableWait ().WaitForSeconds (boostDuration);

        _isJetpackActive = false;

        _jetpackFXGameObject.SetActive(false);

        if (JetpackExhausted != null)
        {
            JetpackExhausted(this, EventArgs.Empty);
        }

    }

    /// <summary>
    /// Deploys the coin magnet for duration.
    /// </summary>
    /// <returns>The coin magnet for duration.</returns>
    /// <param name="duration">Duration.</param>
    /// <param name="range">Range.</param>
    private IEnumerator DeployCoinMagnetForDuration(float duration, float range)
    {
        _isCoinMagnetActive = true;

        if (this.CoinMagnetCollisionHandler != null)
        {
            // The radius is applied before the handler object is activated, so the range passed in
            // is in effect from its first collision.
            this.CoinMagnetCollisionHandler.SetRadius(range);
            this.CoinMagnetCollisionHandler.gameObject.SetActive(true);
        }

        if (CoinMagnetDeployed != null)
        {
            CoinMagnetDeployed(this, EventArgs.Empty);
        }

		yield return PausableWaitManager.GetSharedPausableWaitManager ().NewPausableWait ().WaitForSeconds (duration);

        _isCoinMagnetActive = false;

        if (this.CoinMagnetCollisionHandler != null)
        {
            this.CoinMagnetCollisionHandler.gameObject.SetActive(false);
        }

        if (CoinMagnetExhausted != null)
        {
            CoinMagnetExhausted(this, EventArgs.Empty);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// When collision handler collides.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="eventArgs">Collision handler arguments.</param>
    void CoinMagnetCollisionHandler_CoinMagnetCollidedWithCoin(object sender, CollisionHandlerEventArgs eventArgs)
    {
        // Collisions reported while the flag is false are dropped; matching ones are re-raised
        // with this controller as sender and the handler's arguments unchanged.
        if (_isCoinMagnetActive)
        {
            if (CoinMagnetCollidedWithCoin != null)
            {
                CoinMagnetCollidedWithCoin(this, eventArgs);
            }
        }
    }

    #endregion

}
