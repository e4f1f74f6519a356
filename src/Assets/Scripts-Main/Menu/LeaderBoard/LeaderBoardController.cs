/*
 * Shows an online leaderboard as a scrolling grid of rows, along with the player's own score and
 * rank. Show requests both data sets at once if the player is signed in; otherwise it starts
 * authentication, and the success handler requests them. Each retrieval event stores its result
 * and rebuilds the grid or the player labels when it arrives, which can be before or after the
 * fade-in ends. _show and _hide load and unload the screen's assets and fonts around an alpha
 * fade. ScrollUP and ScrollDown move an index and a spring target, and UpdateButtonStatus keeps
 * the arrows within range.
 */
using UnityEngine;
using System.Collections;
using System;

public class LeaderBoardController : MonoBehaviour
{
    /// <summary>
    /// Number of rows that fit in the view; scrolling down is allowed only while more rows than
    /// this remain below the current index.
    /// </summary>
    const int kMaximumNumberOfItemsVisible = 7;

    public int ShowPlayerListLength;

    public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;

    ScreenAssetManager _assetManager;

    ScreenDismissedEventArgs _screenDismissedEventArgs;

    public GameObject LeaderBoardPanelGameObject;

    public UIGrid GlobalListGrid;
    public GameObject GridRow;

    public GameObject GlobalListGameObject;
    public GameObject CountryListGameObject;
    public GameObject FriendsListGameObject;
    public UIButton ScrollUPButton;
    public UIButton ScrollDownButton;

    public SpringPanel SpringPanel;
    private SpringPanel ActiveSpringPanel;
    public UIPanel GlobalListUIPanel;


    /// <summary>
    /// Each scroll step shifts the spring target by 32 units along y, so three steps down move it
    /// from 0 to 96.
    /// </summary>
    float _moveUpValue = 32;
    float _moveDownValue = 32;

    TweenAlpha _tweenAlpha;

    public UILabel MyScore, MyRank;

    /// <summary>
    /// Set only once the fade-in has run its full duration, and cleared on close or hide, so taps
    /// during transitions are ignored.
    /// </summary>
    bool _isActive;
    /// <summary>
    /// Index of the top visible row; it is reset to 0 whenever the grid is rebuilt.
    /// </summary>
    int _currentindex = 0;

    OnlineGameManager _onlineGameManager;

    /// <summary>
    /// The latest results are kept between showings, so reopening the screen rebuilds rows from
    /// them before fresh data arrives.
    /// </summary>
    LeaderboardData[] _leaderboardDataList;
    LeaderboardData _playerLeaderboard;

    public GameObject LoadingLabel;

    void Start()
    {
        _assetManager = ScreenAssetManager.GetSharedInstance();
        _tweenAlpha = LeaderBoardPanelGameObject.GetComponent<TweenAlpha>();

        UIPanel panel = LeaderBoardPanelGameObject.GetComponent<UIPanel>();
        panel.alpha = 0.0f;

        _onlineGameManager = OnlineGameManager.GetSharedInstance();

        _onlineGameManager.AuthenticationChanged += OnlineGameManager_AuthenticationChanged;
        _onlineGameManager.LeaderboardDataRetreived += OnlineGameManager_LeaderboardDataRetreived;
        _onlineGameManager.LeaderboardDataRetreivedForPlayer += OnlineGameManager_LeaderboardDataRetreivedForPlayer;

    }

    void OnDestroy()
    {
        // Unsubscribing stops the shared manager from calling into this destroyed component;
        // assets and fonts are also released in case the screen was never hidden.
        _onlineGameManager.AuthenticationChanged -= OnlineGameManager_AuthenticationChanged;
        _onlineGameManager.LeaderboardDataRetreived -= OnlineGameManager_LeaderboardDataRetreived;
        _onlineGameManager.LeaderboardDataRetreivedForPlayer -= OnlineGameManager_LeaderboardDataRetreivedForPlayer;
        _assetManager.UnLoadAssetsForScreen(UIScreen.LeaderBoard,false);
        _assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);
        _assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont12);
    }

    void OnlineGameManager_AuthenticationChanged(object sender, AuthenticationChangedEventArgs args)
    {
        // Only a successful sign-in requests data; a failed one leaves the loading label showing.
        if (args.IsAuthenticated)
        {
            _onlineGameManager.GetLeaderboardDataList();
            _onlineGameManager.GetLeaderboardDataForPlayerFromGameCentre();
        }
    }
    void OnlineGameManager_LeaderboardDataRetreived(object sender, LeaderboardDataRetreivedEventArgs eventArgs)
    {
        // Replaces the cached list and rebuilds the whole grid, whether or not the screen is
        // currently shown.
        _leaderboardDataList = eventArgs.leaderboardData;
        LoadLeaderboardData();
    }

    void OnlineGameManager_LeaderboardDataRetreivedForPlayer(object sender, LeaderboardDataRetreivedForPlayerEventArgs eventArgs)
    {
        _playerLeaderboard = eventArgs.leaderboardData;
        if (_playerLeaderboard != null)
        {
            MyScore.text = _playerLeaderboard.Score.ToString();
            MyRank.text = _playerLeaderboard.Rank.ToString();
        }
    }

    void OnScreenDismissed()
    {
        if (ScreenDismissed != null)
        {
            ScreenDismissedEventArgs eventArgs = new ScreenDismissedEventArgs();
            eventArgs.ScreenItem = ScreenItem.LeaderBoard;
            ScreenDismissed(this, eventArgs);
        }
    }


    void LoadLeaderboardData()
    {
        // Existing rows are destroyed before new ones are added, so repeated results never pile up
        // duplicate rows.
        if (GlobalListGrid.GetChildList().Count > 0)
        {
            foreach (Transform t in GlobalListGrid.transform)
            {
                Destroy(t.gameObject);
            }
            GlobalListGrid.repositionNow = true;
        }

        // Moving the grid back to its local origin, and later the spring target to 0, returns the
        // list to its top to match the index reset at the end.
        GlobalListGrid.transform.localPosition = Vector3.zero;

        if (_playerLeaderboard != null)
        {
            MyScore.text = _playerLeaderboard.Score.ToString();
            MyRank.text = _playerLeaderboard.Rank.ToString();
        }
        // With no data the loading label stays visible and the grid stays empty.
        if (_leaderboardDataList != null && _leaderboardDataList.Length > 0)
        {
            LoadingLabel.SetActive(false);

            ActiveSpringPanel = GlobalListGrid.GetComponent<SpringPanel>();

            ActiveSpringPanel.target.y = 0;

            for (int i = 0; i < _leaderboardDataList.Length; i++)
            {
                // Each row is created from the template, placed on the grid's layer and named from
                // its index; for example, the fourth row is named 001 followed by 3.
                GameObject row = (GameObject)Instantiate(GridRow, GlobalListGrid.transform.position, Quaternion.identity);
                row.layer = GlobalListGrid.gameObject.layer;
                row.name = "001" + i.ToString();

                GlobalListGrid.AddChild(row.transform, true);
                GlobalListGrid.Reposition();

                row.transform.localScale = Vector3.one;

                // Labels and sprites are found in hierarchy order, so the template's first three
                // labels must be id, score and rank in that order, and its first two sprites the
                // two backgrounds.
                UILabel[] gridLabels = row.GetComponentsInChildren<UILabel>(true);
                UISprite[] gridBackGround = row.GetComponentsInChildren<UISprite>(true);

                gridLabels[1].text = _leaderboardDataList[i].Score.ToString();
                gridLabels[2].text = _leaderboardDataList[i].Rank.ToString();
                gridLabels[0].text = _leaderboardDataList[i].Id.ToString();

                // Rows alternate backgrounds: rows 0, 2 and 4 show the first sprite, and rows 1, 3
                // and 5 show the second.
                if (i % 2 == 0)
                {
                    gridBackGround[0].alpha = 1;
                    gridBackGround[1].alpha = 0;
                }
                else
                {
                    gridBackGround[0].alpha = 0;
                    gridBackGround[1].alpha = 1;
                }
            }
            GlobalListGrid.repositionNow = true;
        }
        _currentindex = 0;
        UpdateButtonStatus();
    }

    void UpdateButtonStatus()
    {
        ScrollUPButton.isEnabled = false;
        ScrollDownButton.isEnabled = false;
        if (_currentindex >= 1)
        {
            ScrollUPButton.isEnabled = true;
        }
        // Example: with 10 rows and 7 visible, down stays enabled for indices 0 to 2 and turns off
        // at 3; with 7 rows or fewer it is never enabled.
        if (_currentindex < GlobalListGrid.GetChildList().Count - kMaximumNumberOfItemsVisible)
        {
            ScrollDownButton.isEnabled = true;
        }
    }

    IEnumerator _show()
    {
        yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.LeaderBoard, 1, false));
        _assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
        _assetManager.LoadFont(ScreenFont.HelveticaLightYellow16);
        _assetManager.LoadFont(ScreenFont.HelveticaRedFont20);
        _assetManager.LoadFont(ScreenFont.HelveticaRedFont12);
        GlobalListGameObject.SetActive(true);
        // The loading label is switched on here and switched off only by LoadLeaderboardData once
        // it finds data.
        LoadingLabel.SetActive(true);
        LoadLeaderboardData();
        LeaderBoardPanelGameObject.SetActive(true);
        _tweenAlpha.PlayForward();
        yield return new WaitForSeconds(_tweenAlpha.duration);
        // The close button responds only after the fade has run its full duration.
        _isActive = true;
    }


    IEnumerator _hide()
    {
        // Clearing _isActive first blocks the close button during the fade-out; assets are
        // unloaded only after the panel is hidden.
        _isActive = false;
        _tweenAlpha.PlayReverse();
        yield return new WaitForSeconds(_tweenAlpha.duration);
        LeaderBoardPanelGameObject.SetActive(false);
        _assetManager.UnLoadAssetsForScreen(UIScreen.LeaderBoard,false);
        _assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
        _assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont12);
    }

    public void Show()
    {
        // When already signed in, both lists are requested now; otherwise authentication runs and
        // the AuthenticationChanged handler requests them on success. The screen appears in either
        // case.
        if (AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay)
        {

            _onlineGameManager.GetLeaderboardDataList();
            _onlineGameManager.GetLeaderboardDataForPlayerFromGameCentre();
        }
        else
        {
            _onlineGameManager.Authenticate();
        }
        StartCoroutine(_show());
    }
    public void Hide()
    {
        StartCoroutine(_hide());
    }

    public void CloseButtonSelected()
    {
        // Clearing _isActive before raising the event means repeated taps raise it only once; this
        // method does not hide the screen itself.
        if (_isActive)
        {
            _isActive = false;
            OnScreenDismissed();
        }
    }

    public void ScrollUP()
    {
        // Moving up lowers the index by one and the spring target y by 32; UpdateButtonStatus then
        // disables up at index 0.
        _currentindex--;
        ActiveSpringPanel.target.y += -_moveDownValue;
        ActiveSpringPanel.enabled = true;
        UpdateButtonStatus();
    }

    public void ScrollDown()
    {
        // Moving down raises the index by one and the target y by 32; enabling the spring animates
        // the grid toward the new target.
        _currentindex++;
        ActiveSpringPanel.target.y += _moveUpValue;
        ActiveSpringPanel.enabled = true;
        UpdateButtonStatus();
    }
}

/// <summary>
/// Plain holder for one leaderboard entry, as delivered by the retrieval events and shown in a grid
/// row.
/// </summary>
public class LeaderboardData
{
    private string _playerId;
    private long _score;
    private int _rank;

    public string Id { get { return _playerId; } set { _playerId = value; } }
    public long Score { get { return _score; } set { _score = value; } }
    public int Rank { get { return _rank; } set { _rank = value; } }
}
