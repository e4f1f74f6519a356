using UnityEngine;
using UnityEngine.Advertisements;

using System;
using System.Collections.Generic;

public class AppController : MonoBehaviour
{
    #region Inspector Variables
	

    #endregion

    #region Member Variables

    const string kUnityAdsGameIdForAndroid = "UNITY_ADS_ANDROID_GAME_ID";
    const string kUnityAdsGameIdForiOS     = "UNITY_ADS_IOS_GAME_ID";
	
    SplashSceneController _splahSceneController;
    MenuSceneController _menuSceneController;
    GameLoadingSceneController _gameLoadingSceneController;
    GameSceneController _gameSceneController;
    GameTutorialSceneController _gameTutorialSceneController;
    static AppController _sharedInstance;

    Scene _nextSceneToLoad;
    ScreenItem _screenToLoad;
    bool _isTutorialLaunchedFromHelp;

    GameState _gameState;
    GameSettingsData _gameSettings;

    InAppPurchaseHelper _inAppPurchaseHelper;

    OnlineGameManager _onlineGameManager;
    GameMissionController _gameMissionController;
    bool _userAuthenticatedForOnlineGamePlay;
	
	
    #endregion

    #region Properties

    public GameState GameState
    {
        set { _gameState = value; }
        get { return _gameState; }
    }

    public GameSettingsData GameSettings
    {
        set { _gameSettings = value; }
        get { return _gameSettings; }
    }
	
    public ScreenItem ScreenToLoad
    {
        get { return _screenToLoad; }
    }

    public bool UserAuthenticatedForOnlineGamePlay
    {
        get { return _userAuthenticatedForOnlineGamePlay; }
    }

    #endregion
    #region Init Methods
	
	
    protected void Awake( )   {   DontDestroyOnLoad ( this )   ;   _sharedInstance = this   ;   _gameState = PersistenceManager.GetGameState (  )    ;    _gameSettings = PersistenceManager.GetGameSettings (  )    ;    _inAppPurchaseHelper = ( InAppPurchaseHelper )FindObjectOfType ( typeof(InAppPurchaseHelper)) ;    if (  _inAppPurchaseHelper )    {   _inAppPurchaseHelper.AddInAppProductTransactionCompletedEventHandler (  OnInAppProductTransactionCompleted )   ;   _inAppPurchaseHelper.AddAllPurchasesRestoredEventHandler (  OnAllPurchasesRestored )   ;    }    if (  Advertisement.isSupported ) {   Advertisement.allowPrecache = true   ;   Advertisement.Initialize ( kUnityAdsGameIdForAndroid, false )    ;    } else {   Debug.Log ( "Advertisement is not supported" )   ;    } } 

    protected void Start( )
    {
        #if UNITY_EDITOR
        
        #else
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        #endif
        _splahSceneController = FindObjectOfType(typeof(SplashSceneController)) as SplashSceneController;
        _splahSceneController.SceneDismissed += new EventHandler<SceneNavigationEventArgs>(SceneDismissed);


        _onlineGameManager = OnlineGameManager.GetSharedInstance();
        _onlineGameManager.AuthenticationChanged += OnlineGameManager_AuthenticationChanged;
        _onlineGameManager.AuthenticationCancelled += OnlineGameManager_AuthenticationCancelled;
        _onlineGameManager.LeaderBoardUpdated += OnlineGameManager_LeaderBoardUpdated;

        _gameMissionController = GameMissionController.GetSharedInstance();
        _gameMissionController.Init(_gameState.CurrentEagleProfile.EagleType, _gameState.CurrentEagleProfile.DifficultyLevel);
    }
	
    protected void OnLevelWasLoaded(int level)
    {
        switch(level)
        {
            case 1:
                _menuSceneController = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
                _menuSceneController.SceneDismissed += SceneDismissed;
                break;
            case 2:
                _gameLoadingSceneController = FindObjectOfType(typeof(GameLoadingSceneController)) as GameLoadingSceneController;
                _gameLoadingSceneController.SceneDismissed += SceneDismissed;
                break;
            case 3:
                _gameSceneController = FindObjectOfType(typeof(GameSceneController)) as GameSceneController;
                _gameSceneController.SceneDismissed += SceneDismissed;
                break;
            case 4:
                _gameTutorialSceneController = FindObjectOfType(typeof(GameTutorialSceneController)) as GameTutorialSceneController;
                _gameTutorialSceneController.SceneDismissed += SceneDismissed;
                break;
        }
    }
    #endregion

    #region Scene Management Delegate

    private void SceneDismissed(object sender, SceneNavigationEventArgs eventArgs)
    {
        switch(eventArgs.FromScene)
        {
            case Scene.SplashScene:
                _screenToLoad = ScreenItem.MainMenu;
                Application.LoadLevel("MenuScene");
                break;

            case Scene.MenuScene:
                switch(eventArgs.ToScene)
                {
                    case Scene.GameScene:
                        if(_gameState.IsTutorialCompleted || _gameState.GamePlayMode == GamePlayMode.MultiPlayer)
                        {
                            _nextSceneToLoad = Scene.GameScene;
                        }
                        else
                        {
                            _gameState.GamePlayMode = GamePlayMode.Tutorial;
                            _isTutorialLaunchedFromHelp = false;
                            _nextSceneToLoad = Scene.GameTutorialScene;
                        }
                        break;
                    case Scene.GameTutorialScene:
                        _isTutorialLaunchedFromHelp = true;
                        _nextSceneToLoad = Scene.GameTutorialScene;
                        break;
                    default:
                        break;
                }
                Application.LoadLevel("GameLoadingScene");
                break;

            case Scene.GameLoadingScene:
                switch(_nextSceneToLoad)
                {
                    case Scene.MenuScene:
                        Application.LoadLevel("MenuScene");
                        break;
                    case Scene.GameScene:
                        Application.LoadLevel("GameScene");
                        break;
                    case Scene.GameTutorialScene:
                        Application.LoadLevel("GameTutorialScene");
                        break;

                }
                break;

            case Scene.GameTutorialScene:
                if(_isTutorialLaunchedFromHelp)
                {
                    _screenToLoad = ScreenItem.Help;
                    _nextSceneToLoad = Scene.MenuScene;
                }
                else
                {
                    _gameState.GamePlayMode = GamePlayMode.SinglePlayer;
                    _nextSceneToLoad = Scene.GameScene;
                }

                Application.LoadLevel("GameLoadingScene");
                break;


            case Scene.GameScene:
                switch(eventArgs.ToScene)
                {
                    case Scene.MenuScene:
                        _screenToLoad = eventArgs.ScreenToLoad;
                        _nextSceneToLoad = Scene.MenuScene;
                        break;
                    case Scene.GameScene:
                        _nextSceneToLoad = Scene.GameScene;
                        break;
                    default:
                        break;
                }
                Application.LoadLevel("GameLoadingScene");
                break;

            default:
                break;
        }
    }

    #endregion

    #region In App Purchase Event Handler

    protected void OnInAppProductTransactionCompleted(object sender, InAppTransactionEventArgs args)
    {
        if(args.Success == true)
        {
            if(!string.IsNullOrEmpty(args.InAppTransaction.ProductIdentifier))
            {
                Dictionary<CoinPackType, CoinPackData> coinPackDataList = CoinPackDataHelper.GetItemList();
                foreach(CoinPackData coinPackData in coinPackDataList.Values)
                {
                    if(string.Compare(coinPackData.ProductIdentifier, args.InAppTransaction.ProductIdentifier) == 0)
                    {
                        _gameState.CurrentEagleProfile.Coins += coinPackData.Coins;
                    }
                }

                CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
                if(string.Compare(coinMultiplierData.ProductIdentifier, args.InAppTransaction.ProductIdentifier) == 0)
                {
                    _gameState.CurrentEagleProfile.Inventory.CoinMultiplier = true;

                }

                PersistenceManager.SaveEagleProfile(_gameState.CurrentEagleProfile);
            }
        }
    }
    protected void OnAllPurchasesRestored(object sender, AllPurchasesRestoredEventArgs args)
    {
        if(args.Success == true)
        {
            Debug.Log("OnAllPurchasesRestored");

            foreach(string productIdentifier in args.RestoredProducts)
            {
                if(productIdentifier == CoinMultiplierDataHelper.GetItemData().ProductIdentifier)
                {
                    _gameState.CurrentEagleProfile.Inventory.CoinMultiplier = true;
                }
            }

            PersistenceManager.SaveEagleProfile(_gameState.CurrentEagleProfile);
        }
    }
    #endregion

    #region Online Gameplay
    private void OnlineGameManager_AuthenticationChanged(object sender, AuthenticationChangedEventArgs args)
    {
        _userAuthenticatedForOnlineGamePlay = args.IsAuthenticated;
    }

    private void OnlineGameManager_AuthenticationCancelled(object sender, EventArgs args)
    {
        _userAuthenticatedForOnlineGamePlay = false;
    }

    private void OnlineGameManager_LeaderBoardUpdated(object sender, EventArgs args)
    {
        _gameState.LastSyncedScore = _gameState.LeaderBoardScore;
        PersistenceManager.SaveGameState(_gameState);
    }

    #endregion
    #region Shared Instance

    public static AppController GetSharedInstance()
    {
        return _sharedInstance;
    }

    #endregion
}
