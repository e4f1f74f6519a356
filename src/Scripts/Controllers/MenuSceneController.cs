/*
 * Runs the main menu scene. It wires the events of every menu sub-controller in Awake. Start then
 * plays music, shows the eagle and energy meter, opens the screen the app controller asks for, and
 * connects to the shared online game manager. _currentVisibleScreen records which screen is up,
 * and each navigation handler updates it. It is then used to hide the right screen when a hosted
 * match is found, and to keep the match search from starting while the player is hosting. Leaving
 * for the game or tutorial goes through OnSceneDismissed, which marks the online manager as
 * transitioning before notifying listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event data for the main menu: carries which menu item the player picked.
/// </summary>
public class MenuItemSelectedEventArgs : System.EventArgs
{
    private MainMenuItem _selectedMenuItem;

    public MainMenuItem SelectedMenuItem
    {
        get
        {
            return _selectedMenuItem;
        }
        set
        {
            _selectedMenuItem = value;
        }
    }
}

public class MenuSceneController : MonoBehaviour 
{   
    /// <summary>
    /// The screen currently in front. Every navigation handler updates it, and
    /// JoinGameController_HostedMatchFound and the authentication handler read it.
    /// </summary>
    private ScreenItem _currentVisibleScreen = ScreenItem.MainMenu; 

    private AppController _appController;
    
    private OnlineGameManager _onlineGameManager;
    
    private GameState _gameState;
    
    private GameSettingsData _gameSettings;
    
    public Light      SceneLight;
    
    public MainMenuController   MainMenuController;

    public MultiPlayerModeSelectionController MultiPlayerModeSelectionController;

    public SettingsController   SettingsController;

    public MainMenuEagleController MainMenuEagleController;

    public HelpController HelpController;

    public MainMenuEagleEnergyMeterController MainMenuEagleEnergyMeterController;

    public MyEaglesController MyEaglesController;

    public EnvironmentSelectionController EnvironmentSelectionController;
    
    public HistoryController HistoryController;

    public LeaderBoardController LeaderBoardController;

    public MainMenuEagleOrbitController MainMenuEagleOrbitController;

    public EagleShopController EagleShopController;

    public MessageDialogController MessageDialogController;

    public HostGameController HostGameController;

    public JoinGameController JoinGameController;

    public EarnCoinsController EarnCoinsController;

    public AudioClip BackgroundMusic;

    public SocialNetworkController SocialNetworkController;

    public LevelUpScreenController LevelUpScreenController;

    public IAdController IAdController;

    public event EventHandler<SceneNavigationEventArgs> SceneDismissed;

    /// <summary>
    /// Does nothing when no one listens to SceneDismissed. Otherwise it sets the online manager's
    /// transition flag first, so that state is already set when the listeners run.
    /// </summary>
    private void OnSceneDismissed ( SceneNavigationEventArgs eventArgs )
    {
        if ( this.SceneDismissed != null )
        {
            _onlineGameManager.IsInSceneTransition = true;
            
            HideIAd();
            
            this.SceneDismissed ( this, eventArgs );
        }
    }

    /// <summary>
    /// All sub-controller events are bound here, before Start runs, so a screen shown during Start
    /// can already report selections and dismissals.
    /// </summary>
    void Awake ()
    {
        // Binding main menu events
        // -------------------------------------------
        this.MainMenuController.MenuItemSelected += MainMenuController_MenuItemSelected;

        // Linking eagle orbit controller
        // -------------------------------------------
        this.MainMenuEagleOrbitController.SwipeAnimationCompleted += HandleSwipeAnimationCompletion;

        // Multiplayer selection events
        // -------------------------------------------
        this.MultiPlayerModeSelectionController.MultiPlayerModeSelected += MultiPlayerModeSelectionController_MultiPlayerModeSelected;
        // Mode selection leads to environment selection, and the history option leads to the
        // history screen. Both dismissals come back through HandleScreenDismissed.
        this.MultiPlayerModeSelectionController.HistoryOptionSelected += MultiPlayerModeSelectionController_HistoryOptionSelected;
        this.MultiPlayerModeSelectionController.ScreenDismissed += HandleScreenDismissed;

        // Binding common associated screens events
        // -------------------------------------------
        this.HistoryController.ScreenDismissed          += HandleScreenDismissed;

        this.EagleShopController.ScreenDismissed        += HandleScreenDismissed;
        // Shop purchases that change an eagle profile are saved and may refresh the displayed
        // eagle. Choosing to earn coins opens the earn-coins screen.
        this.EagleShopController.EagleProfileUpdated    += HandleEagleProfileUpdate;
        this.EagleShopController.EarnCoinsSelected      += EagleShopController_EarnCoinsSelected;

        this.SettingsController.ScreenDismissed         += HandleScreenDismissed;

        this.LevelUpScreenController.ScreenDismissed    += HandleScreenDismissed;

        this.HelpController.ScreenDismissed             += HandleScreenDismissed;
        this.HelpController.TutorialModeSelected        += HelpController_TutorialModeSelected;

        this.MyEaglesController.ScreenDismissed         += HandleScreenDismissed;
        // My Eagles can switch the active profile, send the player to coin packs, or open the
        // level-up screen.
        this.MyEaglesController.EagleProfileSwitched    += MyEaglesController_EagleProfileSwitched;
        this.MyEaglesController.PurchaseCoinSelected    += MyEaglesController_PurchaseCoinSelected;
        this.MyEaglesController.EagleLevelChanged       += MyEaglesController_EagleLevelChanged;

        this.EnvironmentSelectionController.ScreenDismissed += HandleScreenDismissed;
        this.EnvironmentSelectionController.EnvironmentSelected += EnvironmentSelectionController_EnvironmentSelected;

        this.LeaderBoardController.ScreenDismissed += HandleScreenDismissed;

        // Both the orbit controller and the eagle controller report swipe completion to the same
        // handler.
        this.MainMenuEagleController.SwipeAnimationCompleted += HandleSwipeAnimationCompletion;

        this.MessageDialogController.DialogDismissed += MessageDialogController_DialogDismissed;

        // Host and join screens either start the game scene or report a match found. When they are
        // dismissed, the match search restarts.
        this.HostGameController.LoadGameSelected += HostGameController_LoadGameSelected;
        this.HostGameController.ScreenDismissed += HandleScreenDismissed;

        this.JoinGameController.HostedMatchFound   += JoinGameController_HostedMatchFound;
        this.JoinGameController.LoadGameSelected   += JoinGameController_LoadGameSelected;
        this.JoinGameController.ScreenDismissed    += HandleScreenDismissed;

        // Social network controller events
        // ----------------------------------------
        this.SocialNetworkController.TwitterPostingSuccess  += SocialNetworkController_TwitterPostingSuccess;
        this.SocialNetworkController.TwitterPostingFailed   += SocialNetworkController_TwitterPostingFailed;;

        // Earning coin screen
        // -----------------------------------------
        this.EarnCoinsController.ScreenDismissed            += HandleScreenDismissed;;
    }

    // Use this for initialization
	IEnumerator Start () 
    {
        // Waits briefly before reading the shared app state. Until this wait ends, _appController,
        // _gameState, _gameSettings and _onlineGameManager are still null.
        yield return new WaitForSeconds(0.01f);

        _appController      = AppController.GetSharedInstance();

        _gameState          = _appController.GameState;

        _gameSettings       = _appController.GameSettings;

        // Enable background music
        // -----------------------------------------------------
        AudioController audioController = AudioController.GetSharedInstance();
        audioController.PlayMusic(this.BackgroundMusic, true);

        // initializing eagle and energy tracker
        // -------------------------------------------------
        this.MainMenuEagleController.ShowEagle();
        // Energy tracking starts on the current profile before the meter is shown, so the meter
        // reads that profile's energy values.
        EagleEnergyTracker.GetSharedInstance().StartEnergyTracking(_gameState.CurrentEagleProfile);
        this.MainMenuEagleEnergyMeterController.Show();
        
        // The swipe hint appears only until the swipe completion handler saves
        // IsMainMenuSwipeShowed as true.
        if ( _gameState.IsMainMenuSwipeShowed == false )
        {
            this.MainMenuEagleController.ShowSwipeIndicator();
        }

        // Checking if we have to load a new screen based on received values
        // --------------------------------------------------------------------
        ScreenItem itemToLoad = _appController.ScreenToLoad;

        if ( itemToLoad == ScreenItem.EagleShopCategory )
        {
            _currentVisibleScreen = ScreenItem.EagleShopCategory;
            
            this.EagleShopController.Show();
        }
        else if ( itemToLoad == ScreenItem.Help )
        {
            _currentVisibleScreen = ScreenItem.Help;

            this.HelpController.Show();
        }
        else
        {
            _currentVisibleScreen = ScreenItem.MainMenu;

            this.MainMenuController.Show();
        }

        UpdateVFXQuality();

        // Public <Online game play> initialization
        // -------------------------------------------
        _onlineGameManager = OnlineGameManager.GetSharedInstance();
        _onlineGameManager.AuthenticationChanged   += OnlineGameManager_AuthenticationChanged;
        _onlineGameManager.AuthenticationCancelled += OnlineGameManager_AuthenticationCancelled;
        // Cleared on entry because OnSceneDismissed sets it to true when leaving the scene.
        _onlineGameManager.IsInSceneTransition      = false;

        // If device/player is already authenticated
        // ---------------------------------------------------
        if ( _appController.UserAuthenticatedForOnlineGamePlay )
        {
            // If player has attained a higher score then at last authenticated 
            // basically game device authenticated score
            // ---------------------------------------
            if ( _gameState.LeaderBoardScore > _gameState.LastSyncedScore )
            {
                LeaderboardData leaderBoardData = new LeaderboardData();

                leaderBoardData.Score = _gameState.LeaderBoardScore;

                OnlineGameManager.GetSharedInstance().UpdateLeaderBoard(leaderBoardData);
            }

            // Start search for online game
            // -------------------------------------
            this.JoinGameController.StartSearchForOnlineGame();
        }
        else
        {
            // Authenticate device/player for online multi-play, so that multiplayer game connection is seemless
            // -----------------------------------------------------------------------------------------------
            _onlineGameManager.Authenticate();
        }
	}

    /// <summary>
    /// Removes the handlers added in Start. Otherwise the shared manager's events would still hold
    /// delegates pointing at this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        _onlineGameManager.AuthenticationChanged   -= OnlineGameManager_AuthenticationChanged;
        _onlineGameManager.AuthenticationCancelled -= OnlineGameManager_AuthenticationCancelled;
    }

    /// <summary>
    /// Maps the quality setting to scene light shadows: High gives soft shadows, Medium gives hard
    /// shadows, and any other value turns shadows off. It runs at start and again whenever the
    /// settings screen is dismissed.
    /// </summary>
    private void UpdateVFXQuality()
    {
        if ( this._gameSettings.VFXQuality == GameVFXQuality.High )
        {
            SceneLight.shadows = LightShadows.Soft; 
        }
        else if ( this._gameSettings.VFXQuality == GameVFXQuality.Medium )
        {
            SceneLight.shadows = LightShadows.Hard; 
        }
        else
        {
            SceneLight.shadows = LightShadows.None; 
        }
    }

    // Menu Item Selection
    // -------------------------------------------------
    private void MainMenuController_MenuItemSelected (object sender, MenuItemSelectedEventArgs eventArgs)
    {
        // Each screen-changing case records the new screen before hiding the menu and showing the
        // target, so a match found mid-transition hides the right screen. The Facebook and Twitter
        // cases post without changing screens. Twitter results come back through the posting
        // success and failure events.
        switch ( eventArgs.SelectedMenuItem )
        {
            case MainMenuItem.SinglePlayer:
                // The play mode chosen here is read later by
                // EnvironmentSelectionController_EnvironmentSelected. It decides between starting
                // the game scene and opening the host screen.
                _gameState.GamePlayMode = GamePlayMode.SinglePlayer;
                _currentVisibleScreen = ScreenItem.EnvironmentSelection;

                this.MainMenuController.Hide();
                this.EnvironmentSelectionController.Show();

                ShowIAd();
                break;

            case MainMenuItem.MultiPlayer:
                _gameState.GamePlayMode = GamePlayMode.MultiPlayer;
                _currentVisibleScreen = ScreenItem.MultiPlayerModeSelection;
                
                this.MainMenuController.Hide();
                this.MultiPlayerModeSelectionController.Show();
                
                ShowIAd();
                break;

            case MainMenuItem.EagleShop:
                _currentVisibleScreen = ScreenItem.EagleShopCategory;

                // The energy meter is hidden only for the shop. The three shop dismissal cases in
                // HandleScreenDismissed show it again.
                this.MainMenuEagleEnergyMeterController.Hide();
                this.MainMenuController.Hide();
                this.EagleShopController.Show();
                
                ShowIAd();
                break;

            case MainMenuItem.Settings:
                _currentVisibleScreen = ScreenItem.Settings;

                this.MainMenuController.Hide();
                this.SettingsController.Show();
                
                ShowIAd();
                break;

            case MainMenuItem.Help:
                _currentVisibleScreen = ScreenItem.Help;

                this.MainMenuController.Hide();
                this.HelpController.Show();
                break;

            case MainMenuItem.Facebook:
                Debug.Log("Facebook Post");
                this.SocialNetworkController.PostToFacebook();
                break;

            case MainMenuItem.Twitter:
                Debug.Log("Twitter Post");
                this.SocialNetworkController.PostToTwitter();
                break;

            case MainMenuItem.MyEagles:
                _currentVisibleScreen = ScreenItem.MyEagles;

                this.MainMenuController.Hide();
                this.MyEaglesController.Show();
                break;

            case MainMenuItem.LeaderBoard:
                _currentVisibleScreen = ScreenItem.LeaderBoard;

                this.MainMenuController.Hide();
                this.LeaderBoardController.Show();
                
                ShowIAd();
                break;
        }
    }

    private void HandleScreenDismissed ( object sender, ScreenDismissedEventArgs eventArgs )
    {
        // Most dismissals return to the main menu and hide the ad. Two cases go back to an earlier
        // screen instead: the level-up screen returns to My Eagles, and earn coins returns to the
        // shop's coin packs. ScreenItem values without a case are ignored.
        switch ( eventArgs.ScreenItem )
        {
            case ScreenItem.MultiPlayerModeSelection:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.MultiPlayerModeSelectionController.Hide();
                HideIAd();
                this.MainMenuController.Show();
                break;

            case ScreenItem.MultiPlayerHistory:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.HistoryController.Hide();
                HideIAd();
                this.MainMenuController.Show();
                break;

            case ScreenItem.Settings:
                _currentVisibleScreen = ScreenItem.MainMenu;

                // Closing settings saves them to storage and applies the VFX choice to the scene
                // light straight away.
                HideIAd();
                this.MainMenuController.Show();

                // Save current game GameSettingsData
                // -----------------------------------------
                PersistenceManager.SaveGameSettings( _gameSettings );
                
                // Update visual effects
                // ------------------------------------------
                this.UpdateVFXQuality();
                break;

            case ScreenItem.Help:
                _currentVisibleScreen = ScreenItem.MainMenu;

                HideIAd();
                this.MainMenuController.Show();
                break;

            case ScreenItem.MyEagles:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.MyEaglesController.Hide();
                this.MainMenuController.Show();
                break;

            case ScreenItem.EnvironmentSelection:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.EnvironmentSelectionController.Hide();
                HideIAd();
                this.MainMenuController.Show();
                break;

            case ScreenItem.LeaderBoard:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.LeaderBoardController.Hide();
                HideIAd();
                this.MainMenuController.Show();
                break;

            case ScreenItem.EagleShopCategory:
                _currentVisibleScreen = ScreenItem.MainMenu;

                // Each shop level is hidden by passing its own ScreenItem, and then the energy
                // meter hidden on entry to the shop comes back.
                this.EagleShopController.Hide(ScreenItem.EagleShopCategory);
                HideIAd();
                this.MainMenuController.Show();
                this.MainMenuEagleEnergyMeterController.Show();
                break;

            case ScreenItem.EagleShopItem:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.EagleShopController.Hide(ScreenItem.EagleShopItem);
                HideIAd();
                this.MainMenuController.Show();
                this.MainMenuEagleEnergyMeterController.Show();
                break;

            case ScreenItem.EagleShopItemDetail:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.EagleShopController.Hide(ScreenItem.EagleShopItemDetail);
                HideIAd();
                this.MainMenuController.Show();
                this.MainMenuEagleEnergyMeterController.Show();
                break;

            case ScreenItem.HostGame:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.HostGameController.Hide();
                
                HideIAd();

                this.MainMenuController.Show();

                // Starting search for available matches
                // -----------------------------------
                this.JoinGameController.StartSearchForOnlineGame();
                break;

            case ScreenItem.JoinGame:
                _currentVisibleScreen = ScreenItem.MainMenu;

                this.JoinGameController.Hide();
                
                HideIAd();
                
                this.MainMenuController.Show();

                // Starting search for available matches
                // -----------------------------------
                this.JoinGameController.StartSearchForOnlineGame();
                break;

            case ScreenItem.LevelUpScreen:
                // The level-up screen is opened from My Eagles, so closing it returns there rather
                // than to the main menu.
                _currentVisibleScreen = ScreenItem.MyEagles;
                this.LevelUpScreenController.Hide();
                this.MyEaglesController.Show();
                break;

            case ScreenItem.EarnCoins:
                // Earn coins is opened from the shop item level, so closing it returns to the shop
                // on the coin packs category.
                _currentVisibleScreen = ScreenItem.EagleShopItem;
                this.EarnCoinsController.Hide();
                this.EagleShopController.Show(EagleShopCategory.CoinPacks);
                break;
        }
    }

    // Environment Selection
    // -------------------------------------------------
    private void EnvironmentSelectionController_EnvironmentSelected (object sender, EnvironmentSelectedEventArgs eventArgs)
    {
        // The chosen environment is saved before either branch runs, so it is already stored when
        // the game or host screen loads.
        _gameState.Environment = eventArgs.SelectedEnvironment;

        // Saving game state
        // ----------------------------------------
        PersistenceManager.SaveGameState(_gameState);

        // In case of multi player load host view else move to game
        // -------------------------------------------------
        if ( _gameState.GamePlayMode == GamePlayMode.MultiPlayer )
        {
            _currentVisibleScreen = ScreenItem.HostGame;

            this.EnvironmentSelectionController.Hide();
            
            // The search for other players' matches stops while this player hosts.
            // HandleScreenDismissed restarts it when the host screen is closed.
            this.JoinGameController.StopSearchForOnlineGame();

            this.HostGameController.Show();
        }
        else
        {
            // Load game scene
            // -------------------------------------------
            SceneNavigationEventArgs eArgs = new SceneNavigationEventArgs();
            eArgs.FromScene = Scene.MenuScene;
            eArgs.ToScene = Scene.GameScene;
            OnSceneDismissed(eArgs);
        }
    }

    // My Eagles
    // -------------------------------------------------
    private void MyEaglesController_EagleProfileSwitched (object sender, EagleProfileSwitchedEventArgs eventArgs)
    {
        // Tracking stops on the old profile before the current profile is replaced. It restarts
        // below on the new one, so energy is never tracked against the wrong eagle.
        EagleEnergyTracker.GetSharedInstance().StopEnergyTracking();
        
        _gameState.CurrentEagleProfile = eventArgs.SelectedEagleProfile;

        this.MessageDialogController.ShowInfoMessage ( "EAGLE PROFILE SWITCHED.", MessageDialogType.Ok, MessageDialogContext.Info );

        PersistenceManager.SaveGameState(_gameState);

        // Missions are re-initialised for the new eagle's type and difficulty, and then the eagle
        // model and energy meter are refreshed.
        GameMissionController.GetSharedInstance().Init(_gameState.CurrentEagleProfile.EagleType, _gameState.CurrentEagleProfile.DifficultyLevel);

        this.MainMenuEagleController.ShowEagle();
        EagleEnergyTracker.GetSharedInstance().StartEnergyTracking(_gameState.CurrentEagleProfile);
        this.MainMenuEagleEnergyMeterController.Show();

        // Search for eagle opponent
        // ---------------------------------------
        this.JoinGameController.StartSearchForOnlineGame();
    }

    private void MyEaglesController_PurchaseCoinSelected ( object sender, EventArgs eventArgs)
    {
        _currentVisibleScreen = ScreenItem.EagleShopItem;

        this.MyEaglesController.Hide();

        this.EagleShopController.Show(EagleShopCategory.CoinPacks);
    }

    private void MyEaglesController_EagleLevelChanged(object sender, EagleLevelChangedEventArgs eventArgs)
    {
        _currentVisibleScreen = ScreenItem.LevelUpScreen;
        
        this.MyEaglesController.Hide();
        
        this.LevelUpScreenController.Show(eventArgs.EagleProfile);
    }

    // MultiPlayer selection
    // -------------------------------------------------
    private void MultiPlayerModeSelectionController_MultiPlayerModeSelected (object sender, MultiPlayerModeSelectedEventArgs eventArgs)
    {
        // The mode is stored, and then the flow continues to environment selection. There, the
        // MultiPlayer play mode set from the main menu routes the player to the host screen.
        _gameState.MultiplayerMode = eventArgs.SelectedMultiPlayerMode;

        _currentVisibleScreen = ScreenItem.EnvironmentSelection;

        this.MultiPlayerModeSelectionController.Hide();
        this.EnvironmentSelectionController.Show();
    }

    private void MultiPlayerModeSelectionController_HistoryOptionSelected (object sender, EventArgs eventArgs)
    {
        _currentVisibleScreen = ScreenItem.MultiPlayerHistory;

        this.MultiPlayerModeSelectionController.Hide();
        this.HistoryController.Show();
    }

    // Help screen
    // -------------------------------------------------
    private void HelpController_TutorialModeSelected (object sender, EventArgs eventArgs)
    {
        LoadTutorial();
    }

    private void LoadTutorial()
    {
        // Both tutorial fields are set in the shared game state before the scene dismissal is
        // raised, so they are in place when the listeners run.
        _gameState.GamePlayMode = GamePlayMode.Tutorial;
        _gameState.TutorialState = GameTutorialState.NavigateTutorial;
        
        SceneNavigationEventArgs eArgs = new SceneNavigationEventArgs();
        eArgs.FromScene = Scene.MenuScene;
        eArgs.ToScene = Scene.GameTutorialScene;
        OnSceneDismissed(eArgs);
    }

    /// <summary>
    /// Hides the swipe hint and sets the orbit controller's flag, so it stops raising the event. It
    /// also saves IsMainMenuSwipeShowed, so Start skips the hint in later sessions.
    /// </summary>
    private void HandleSwipeAnimationCompletion(object sender, EventArgs eventArgs)
    {
        this.MainMenuEagleController.HideSwipeNotification();

        this.MainMenuEagleOrbitController.IsSwipeNotificationShown = true;

        _gameState.IsMainMenuSwipeShowed = true;
        PersistenceManager.SaveGameState(_gameState);
    }

    private void MessageDialogController_DialogDismissed ( object sender, MessageDialogEventArgs eventArgs)
    {
        // Only a Yes answer in one of these two buy-coins contexts changes screens. Other contexts
        // and other answers are ignored.
        switch ( eventArgs.Context )
        {
            case MessageDialogContext.MyEaglesBuyCoins:
                if ( eventArgs.DialogResult == MessageDialogResult.Yes )
                {
                    _currentVisibleScreen = ScreenItem.EagleShopItem;

                    this.MyEaglesController.Hide();

                    this.EagleShopController.Show(EagleShopCategory.CoinPacks);
                }
                break;

            case MessageDialogContext.ShopItemBuyCoins:
                if ( eventArgs.DialogResult == MessageDialogResult.Yes )
                {
                    _currentVisibleScreen = ScreenItem.EagleShopItem;

                    // Coming from an item's detail view, that detail level is hidden before the
                    // coin packs open.
                    this.EagleShopController.Hide(ScreenItem.EagleShopItemDetail);
                    
                    this.EagleShopController.Show(EagleShopCategory.CoinPacks);
                }
                break;
        }
    }

    // Eagle shop
    // ------------------------------------------------
    private void EagleShopController_EarnCoinsSelected (object sender, EventArgs eventArgs)
    {
        _currentVisibleScreen = ScreenItem.EarnCoins;
        
        // The shop is hidden at the item level. When earn coins is dismissed,
        // HandleScreenDismissed reopens the coin packs.
        this.EagleShopController.Hide(ScreenItem.EagleShopItem);

        this.EarnCoinsController.Show();
    }

    private void HandleEagleProfileUpdate ( object sender, EagleProfileUpdatedEventArgs eventArgs )
    {
        // Persisting game state
        // ----------------------------------------
        PersistenceManager.SaveEagleProfile(eventArgs.EagleProfile);

        if ( _gameState.CurrentEagleProfile.EagleType == eventArgs.EagleProfile.EagleType )
        {
            this.MainMenuEagleController.ShowEagle();
        }
    }

    private void SocialNetworkController_TwitterPostingSuccess(object sender, SocialNetworkingPostEventArgs eventArgs)
    {
        this.MessageDialogController.ShowInfoMessage ( "Thankyou for sharing Insane Eagles.", MessageDialogType.Ok, MessageDialogContext.TwitterShare );
    }

    private void SocialNetworkController_TwitterPostingFailed(object sender, SocialNetworkingPostEventArgs eventArgs)
    {
        this.MessageDialogController.ShowInfoMessage ( "Unable to share now, try later.", MessageDialogType.Ok, MessageDialogContext.TwitterShare );
    }

    // Authentication changed
    // ------------------------------------------------
    private void OnlineGameManager_AuthenticationChanged(object sender, AuthenticationChangedEventArgs args)
    {
        // Only a successful authentication acts. It syncs a higher local score, the same way Start
        // does.
        if ( args.IsAuthenticated )
        {
            // If player has attained a higher score then at last authenticated 
            // basically game device authenticated score
            // ---------------------------------------
            if ( _gameState.LeaderBoardScore > _gameState.LastSyncedScore )
            {
                LeaderboardData leaderBoardData = new LeaderboardData();

                leaderBoardData.Score = _gameState.LeaderBoardScore;

                OnlineGameManager.GetSharedInstance().UpdateLeaderBoard(leaderBoardData);
            }
            
            // Incase of device which doesn't show authentication message/ auto authenticate
            // -------------------------------------------------
            if ( _currentVisibleScreen != ScreenItem.HostGame )
            {
                // Starting search for available matches
                // -----------------------------------
                this.JoinGameController.StartSearchForOnlineGame();
            }
        }
    }

    private void OnlineGameManager_AuthenticationCancelled(object sender, EventArgs args)
    {
    }

    // Host Game 
    // ---------------------------------------------
    private void HostGameController_LoadGameSelected(object sender, EventArgs eventArgs)
    {
        // Load game scene
        // -------------------------------------------
        SceneNavigationEventArgs eArgs = new SceneNavigationEventArgs();

        eArgs.FromScene = Scene.MenuScene;
        eArgs.ToScene = Scene.GameScene;

        OnSceneDismissed(eArgs);
    }

    // Join Game/ Decide
    // ----------------------------------------------
    void JoinGameController_HostedMatchFound(object sender, EventArgs args)
    {
        // If message dialog is visible then dismiss it
        // ----------------------------------------------
        if ( this.MessageDialogController.IsVisible )
        {
            this.MessageDialogController.Hide();
        }

        // Hide current visible screen
        // -----------------------------------------
        switch (_currentVisibleScreen)
        {
            case ScreenItem.MainMenu:
                this.MainMenuController.Hide();
                break;

            case ScreenItem.EnvironmentSelection:
                this.EnvironmentSelectionController.Hide();
                break;

            case ScreenItem.MultiPlayerModeSelection:
                this.MultiPlayerModeSelectionController.Hide();
                break;

            case ScreenItem.MultiPlayerHistory:
                this.HistoryController.Hide();
                break;

            case ScreenItem.HostGame:
                this.HostGameController.Hide();
                break;

            case ScreenItem.JoinGame:
                this.JoinGameController.Hide();
                break;

            case ScreenItem.EagleShopCategory:
                this.EagleShopController.Hide(ScreenItem.EagleShopCategory);
                break;

            case ScreenItem.EagleShopItem:
                this.EagleShopController.Hide(ScreenItem.EagleShopItem);
                break;

            case ScreenItem.EagleShopItemDetail:
                this.EagleShopController.Hide(ScreenItem.EagleShopItemDetail);
                break;

            case ScreenItem.Settings:
                this.SettingsController.Hide();
                break;

            case ScreenItem.Help:
                this.HelpController.Hide();
                break;

            case ScreenItem.MyEagles:
                this.MyEaglesController.Hide();
                break;

            case ScreenItem.LeaderBoard:
                this.LeaderBoardController.Hide();
                break;

            case ScreenItem.LevelUpScreen:
                this.LevelUpScreenController.Hide();
                break;

            case ScreenItem.EarnCoins:
                this.EarnCoinsController.Hide();
                break;
        }

        // Show join game view
        // -----------------------------------------
        _currentVisibleScreen = ScreenItem.JoinGame;
        this.JoinGameController.Show();
    }

    void JoinGameController_LoadGameSelected(object sender, EventArgs eventArgs)
    {
        // Load game scene
        // -------------------------------------------
        SceneNavigationEventArgs eArgs = new SceneNavigationEventArgs();
        // Same scene change as the host path: once a match is joined, the menu scene hands over to
        // the game scene.
        eArgs.FromScene = Scene.MenuScene;
        eArgs.ToScene = Scene.GameScene;
        OnSceneDismissed(eArgs);
    }

    private void ShowIAd()
    {
        // iAd is not used anymore.
        // -----------------------------
    }

    private void HideIAd()
    {
        // iAd is not used anymore.
        // -----------------------------
    }
}
