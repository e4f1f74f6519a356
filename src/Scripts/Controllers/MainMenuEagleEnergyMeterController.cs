/*
 * Shows a fading panel with the current eagle's energy level and the time left until the next
 * refill. Show loads the screen's assets and font, fills in the bars, activates the panel and
 * plays its alpha tween. Only after the tween has run its full duration does Update start
 * refreshing the meter every frame. Hide undoes these steps in reverse order: it stops the
 * per-frame refresh, fades out, deactivates the panel and unloads the same assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuEagleEnergyMeterController : MonoBehaviour
{
    public UIPanel EnergyMeterPanel;

    public UILabel MessageLabel;

    public UISlider TimeProgressBar;

    public UIProgressBar EnergyProgressBar;

    // --------------------------------------------------------------------
    // privates
    // --------------------------------------------------------------------

    private bool _isActive;

    private TweenAlpha _tweenAlpha;

    private ScreenAssetManager _assetManager;


    private GameState _gameState;

    void Start ()
    {
        // The panel starts inactive and fully transparent, so the first Show fades it in from
        // nothing.
        this.EnergyMeterPanel.gameObject.SetActive(false);
        this.EnergyMeterPanel.alpha = 0.0f;
        
        _tweenAlpha = this.EnergyMeterPanel.gameObject.GetComponent<TweenAlpha>();
        
        _assetManager = ScreenAssetManager.GetSharedInstance();

        _gameState = AppController.GetSharedInstance().GameState;
    }

    void Update()
    {
        if ( _isActive )
        {
            UpdateEnergyMeter();
        }
    }

    void OnDestroy()
    {
        _assetManager.UnLoadAssetsForScreen(UIScreen.MainMenuHud);
        _assetManager.UnLoadFont(ScreenFont.HelveticaFont14);
    }

    // Show / Hide
    // --------------------------------------------------------------------

    public void Show()
    {
        StartCoroutine(_Show());
    }

    public void Hide()
    {
        StartCoroutine(_Hide());
    }

    IEnumerator _Show()
    {
        // The screen's assets must finish loading before the meter is filled in and shown, so this
        // waits for the loading coroutine to complete.
        yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MainMenuHud, 1));
        
        _assetManager.LoadFont(ScreenFont.HelveticaFont14);

        // Refreshed before activation so the first visible frame already shows current values.
        UpdateEnergyMeter();

        this.EnergyMeterPanel.gameObject.SetActive(true);

        _tweenAlpha.PlayForward();
        yield return new WaitForSeconds(_tweenAlpha.duration);

        // Set only after the fade-in duration has passed, so Update begins refreshing once the
        // panel is fully visible.
        _isActive = true;
    }

    IEnumerator _Hide()
    {
        // Cleared first so Update stops writing to the bars and label while the panel fades out.
        _isActive = false;

        _tweenAlpha.PlayReverse();
        yield return new WaitForSeconds(_tweenAlpha.duration);
        this.EnergyMeterPanel.gameObject.SetActive(false);
        
        _assetManager.UnLoadAssetsForScreen(UIScreen.MainMenuHud);
        _assetManager.UnLoadFont(ScreenFont.HelveticaFont14);
    }

    /// <summary>
    /// At or above the maximum, both bars are full and the label is empty. Below it, the energy bar
    /// is level divided by maximum, and the time bar is the share of the refill period still
    /// remaining.
    /// </summary>
    private void UpdateEnergyMeter()
    {
        // If total energy is present
        if ( _gameState.CurrentEagleProfile.EnergyLevel >= EagleEnergyTracker.kMaximumEagleEngeryLevel)
        {
            EnergyProgressBar.value = 1;
            TimeProgressBar.value = 1;
            MessageLabel.text = string.Empty;
        }
        else
        {
            EnergyProgressBar.value = (float)_gameState.CurrentEagleProfile.EnergyLevel / EagleEnergyTracker.kMaximumEagleEngeryLevel;

            TimeSpan timeDifference = DateTime.Now.Subtract(_gameState.CurrentEagleProfile.EnergyLevelLastUpdateTimestamp);

            // Minutes remaining in the current refill period, measured from the profile's last
            // energy update timestamp.
            double TimeLeftToUpdate = (EagleEnergyTracker.kTimeForEnergyRefillInMinutes - timeDifference.TotalMinutes);

            TimeProgressBar.value = (float)(TimeLeftToUpdate / EagleEnergyTracker.kTimeForEnergyRefillInMinutes);

            // Worked example: with a 10-minute refill period and 7.5 minutes elapsed, 2.5 minutes
            // remain, so the time bar reads 0.25 and the label reads "2 minutes". At 0.5 minutes
            // left the label reads "30 seconds". Exactly 1 minute left goes to the seconds branch
            // and reads "60 seconds".
            if ( TimeLeftToUpdate > 1 )
            {
                MessageLabel.text = ((int)TimeLeftToUpdate) + " minutes";
            }
            else
            {
                MessageLabel.text = ((int)(TimeLeftToUpdate * 60)) + " seconds";
            }
        }
    }
}
