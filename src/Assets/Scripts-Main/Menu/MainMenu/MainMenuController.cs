/*
 * Drives the main menu panel: Show loads its assets, waits a short delay and fades the panel in,
 * while Hide fades it out and unloads them. Each button handler raises MenuItemSelected with its
 * item, and most are gated by _isActive so a choice made while the menu is hidden or leaving is
 * ignored. The play options also require energy above zero; otherwise an alert is shown and the
 * menu stays active.
 */
using UnityEngine;
using System;
using System.Collections;

public class MainMenuController : MonoBehaviour {

    public GameObject MainMenuPanelGameObject;
    /// <summary>
    /// Fade length; Start applies it to the tween, and _hide also waits this long before
    /// deactivating the panel.
    /// </summary>
    float _animDuration = 0.2f;
    /// <summary>
    /// Pause between the asset load finishing and the panel appearing.
    /// </summary>
    float _animDelay = 0.2f;
    
    ScreenAssetManager _assetManager;

    public event EventHandler<MenuItemSelectedEventArgs> MenuItemSelected;
    bool _isActive = false;

    TweenAlpha _tweenAlpha;

    GameState _gameState;


    protected void OnMenuItemSelected(MainMenuItem selectedMenuItem)
    {
        if (MenuItemSelected != null)
        {
            MenuItemSelectedEventArgs args = new MenuItemSelectedEventArgs();
            args.SelectedMenuItem = selectedMenuItem;
            MenuItemSelected(this, args);
        }
    }
    public void Show()
    {
        StartCoroutine(_Show());
    }
    IEnumerator _Show()
    {
        yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MainMenu, 1,false));
        yield return new WaitForSeconds(_animDelay);
        MainMenuPanelGameObject.SetActive(true);
        _tweenAlpha.PlayForward();
        // Buttons respond as soon as the fade starts, without waiting for it to finish.
        _isActive = true;
    }

    public void Hide()
    {
        StartCoroutine(_hide());

    }

    IEnumerator _hide()
    {
        _isActive = false;
        _tweenAlpha.PlayForward();
        _tweenAlpha.PlayReverse();
        yield return new WaitForSeconds(_animDuration);
        MainMenuPanelGameObject.SetActive(false);
        _assetManager.UnLoadAssetsForScreen(UIScreen.MainMenu,false);
    }
    public void SinglePlayerButtonSelected()
    {
        if (_isActive)
        {
            // Zero energy blocks play: the alert is shown and _isActive stays set, so another
            // option can still be chosen.
            if (_gameState.CurrentEagleProfile.EnergyLevel > 0)
            {
                OnMenuItemSelected(MainMenuItem.SinglePlayer);
                _isActive = false;
            }
            else
            {
                MessageDialogController.GetSharedInstance().ShowAlertMessage("Do not have energy to play game, Please wait to refill Energy Bar.",
                    MessageDialogType.Ok, MessageDialogContext.Info);
            }
        }
    }
    public void MultiPlayerButtonSelected()
    {
        if (_isActive)
        {
            if (_gameState.CurrentEagleProfile.EnergyLevel > 0)
            {
                OnMenuItemSelected(MainMenuItem.MultiPlayer);
                _isActive = false;
            }
            else
            {
                MessageDialogController.GetSharedInstance().ShowAlertMessage("Do not have energy to play game, Please wait to refill Energy Bar.",
                  MessageDialogType.Ok, MessageDialogContext.Info);
            }
        }
    }

    public void EagleShopButtonSelected()
    {
        if (_isActive)
        {
            // Selections that lead away from the menu clear _isActive, so only the first tap
            // counts until Show runs again.
            OnMenuItemSelected(MainMenuItem.EagleShop);
            _isActive = false;
        }
    }
    public void MyEaglesButtonSelected()
    {
        if (_isActive)
        {
            OnMenuItemSelected(MainMenuItem.MyEagles);
            _isActive = false;
        }
    }
    public void SettingsButtonSelected()
    {
        if (_isActive)
        {
            OnMenuItemSelected(MainMenuItem.Settings);
            _isActive = false;
        }
    }
    public void HelpButtonSelected()
    {
        if (_isActive)
        {
            OnMenuItemSelected(MainMenuItem.Help);
            _isActive = false;
        }
    }
    public void FacebookButtonSelected()
    {
        if (_isActive)
        {
            // The social buttons leave _isActive set, so the menu keeps responding after them.
            OnMenuItemSelected(MainMenuItem.Facebook);
        }
    }
    public void TwitterButtonSelected()
    {
        if (_isActive)
        {
            OnMenuItemSelected(MainMenuItem.Twitter);
        }
    }

    public void SwitchEagleButtonSelected()
    {
        // Unlike the other handlers, this one is not gated by _isActive and fires even while the
        // menu is hidden.
        OnMenuItemSelected(MainMenuItem.SwitchEagle);        
    }
    public void LeaderBoardButtonSelected()
    {
        if (_isActive)
        {
            OnMenuItemSelected(MainMenuItem.LeaderBoard);
            _isActive = false;
        }
    }
    void Awake()
    {
        // Taken in Awake, before Start reads the tween and game state.
        _assetManager = ScreenAssetManager.GetSharedInstance();
    }
    void Start()
    {
        _tweenAlpha = MainMenuPanelGameObject.GetComponent<TweenAlpha>();
        _tweenAlpha.duration = _animDuration;
        UIPanel panel = MainMenuPanelGameObject.GetComponent<UIPanel>();
        // The panel starts transparent so the first fade-in begins from alpha 0.
        panel.alpha = 0.0f;
        _gameState = AppController.GetSharedInstance().GameState;
    }
    void OnDestroy()
    {
        _assetManager.UnLoadAssetsForScreen(UIScreen.MainMenu,false);
    }


}
