/*
 * Presents the level-up screen. After loading its assets, it fills two two-column grids with the
 * preys and attachments unlocked at the eagle's level, activates the matching environment object
 * and sets the congratulation text. The panel fades in, then each section object is re-enabled and
 * its scale tween started in a staggered sequence. After that, _isActive lets the close button
 * raise ScreenDismissed. Hiding fades out, destroys every grid row recorded in the two tracking
 * lists and unloads the assets, so each Show starts with empty grids.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelUpScreenController : MonoBehaviour {

    /// <summary>
    /// Items per grid row; any index divisible by this starts a new row.
    /// </summary>
    const int kGridColoumnCount = 2;

    public UIGrid PreysListGrid;
    public UIGrid PowerupsListGrid;
    public GameObject[] UnlockedEnvironments;


    public UIAtlas GridItemAtlas;
    public LevelUpGridItem GridItemPrefab;

    public UIPanel LevelUpScreenPanel;

    public UILabel CongratulationMessageLabel;

    public GameObject CongratsGameObject;

    public GameObject TopBarGameObject;
    public GameObject PrayGameObject;
    public GameObject AttachementGameObject;
    public GameObject EnvironmentGameObject;

	public AudioClip LevelUnlockSound;

    ScreenAssetManager _assetManager;
    ScreenDismissedEventArgs _screenDismissedEventArgs;

    public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
    /// <summary>
    /// Row objects created for each grid, tracked so ClearGridItems can destroy them when hiding.
    /// </summary>
    private List<GameObject> _preyGridItemList;
    private List<GameObject> _powerupGridItemList;


    bool _isActive = false;

    TweenAlpha _tweenAlpha;

    TweenScale _topBarTweenScale;
    TweenScale _prayTweenScale;
    TweenScale _attachmentTweenScale;
    TweenScale _environmentTweenScale;
    TweenScale _congratsTweenScale;


    /// <summary>
    /// Activates only the environment object at index level value minus 2 and hides the rest: a
    /// level with value 3 shows element 1, while values below 2 or past the array's end show none.
    /// </summary>
    void ShowUnlockedEnvironment(EagleLevel eagleLevel)
    {
        int eagleLvlInt = (int)eagleLevel;

        for (int i = 0; i < UnlockedEnvironments.Length; i++)
        {
            if (i == eagleLvlInt - 2){
                UnlockedEnvironments[i].SetActive(true);
            }
            else{
                UnlockedEnvironments[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Lays preys out two per row: index 0 creates a row object and places its item at x -65, index
    /// 1 joins that row at x 65, and index 2 starts the next row. The prey string names both the
    /// sprite and the label. An empty list adds no rows.
    /// </summary>
    void LoadPreysUnlocked(EagleLevel eagleLevel)
    {
        int index = 0;
        GameObject gridLineObject = null;
        foreach (string prey in EagleLevelDataHelper.GetItemData(eagleLevel).PreysUnlocked)
        {
            if (index % kGridColoumnCount == 0)
            {
                // The row object is registered with the grid and tracked, while items are parented
                // to it directly, so the grid positions rows rather than items.
                gridLineObject = new GameObject();
                gridLineObject.transform.parent = PreysListGrid.transform;
                gridLineObject.transform.localPosition = Vector3.zero;
                gridLineObject.transform.localScale = Vector3.one;
                PreysListGrid.AddChild(gridLineObject.transform);
                _preyGridItemList.Add(gridLineObject);
            }
            Vector3 gridItemPosition = Vector3.zero;

            switch (index % kGridColoumnCount)
            {
                case 0:
                    gridItemPosition.x = -65f;
                    break;
                case 1:
                    gridItemPosition.x = 65f;
                    break;
            }
            // gridLineObject is already set here, because index 0 always creates it first.
            LevelUpGridItem gridItem = (LevelUpGridItem)Instantiate(GridItemPrefab, Vector3.zero, Quaternion.identity);
            gridItem.transform.parent = gridLineObject.transform;
            gridItem.ItemSprite.atlas = GridItemAtlas;
            gridItem.ItemSprite.spriteName = prey;
            gridItem.ItemName.text = prey;
            gridItem.transform.localPosition = gridItemPosition;
            gridItem.transform.localScale = Vector3.one;
            index++;
        }
        PreysListGrid.repositionNow = true;
    }

    void LoadPowerupsUnlocked(EagleLevel eagleLevel)
    {
        int index = 0;
        GameObject gridLineObject = null;
        foreach (string eagleAttachent in EagleLevelDataHelper.GetItemData(eagleLevel).AttachmentsUnLocked)
        {
            // Underscores become spaces in the label only; the raw name still selects the sprite,
            // so a name A_B is shown as A B.
            string fullName = eagleAttachent.Replace("_", " ");
            if (index % kGridColoumnCount == 0)
            {
                gridLineObject = new GameObject();
                gridLineObject.transform.parent = PowerupsListGrid.transform;
                gridLineObject.transform.localPosition = Vector3.zero;
                gridLineObject.transform.localScale = Vector3.one;
                PowerupsListGrid.AddChild(gridLineObject.transform);
                _powerupGridItemList.Add(gridLineObject);
            }
            Vector3 gridItemPosition = Vector3.zero;

            switch (index % kGridColoumnCount)
            {
                // Attachment columns sit wider apart than prey columns, at plus or minus 75.
                case 0:
                    gridItemPosition.x = -75f;
                    break;
                case 1:
                    gridItemPosition.x = 75f;
                    break;
            }
            LevelUpGridItem gridItem = (LevelUpGridItem)Instantiate(GridItemPrefab, Vector3.zero, Quaternion.identity);
            gridItem.transform.parent = gridLineObject.transform;
            gridItem.ItemSprite.atlas = GridItemAtlas;
            gridItem.ItemSprite.spriteName = eagleAttachent;
            gridItem.ItemName.text = fullName;
            gridItem.transform.localPosition = gridItemPosition;
            gridItem.transform.localScale = Vector3.one;
            index++;
        }
        PowerupsListGrid.repositionNow = true;
    }

    // Use this for initialization
    void Start () {
        _assetManager = ScreenAssetManager.GetSharedInstance();
        _screenDismissedEventArgs = new ScreenDismissedEventArgs();

        // Tweens are taken from the section objects once, so _Show can restart them on every
        // showing.
        _tweenAlpha = LevelUpScreenPanel.gameObject.GetComponent<TweenAlpha>();
        _topBarTweenScale = TopBarGameObject.gameObject.GetComponent<TweenScale>();
        _prayTweenScale = PrayGameObject.gameObject.GetComponent<TweenScale>();
        _attachmentTweenScale = AttachementGameObject.gameObject.GetComponent<TweenScale>();
        _environmentTweenScale = EnvironmentGameObject.gameObject.GetComponent<TweenScale>();
        _congratsTweenScale = CongratsGameObject.gameObject.GetComponent<TweenScale>();

        // Starting transparent lets the first fade-in begin from alpha 0.
        LevelUpScreenPanel.alpha = 0.0f;
        _preyGridItemList = new List<GameObject>();
        _powerupGridItemList = new List<GameObject>();
    }
    void OnDestroy(){
        // Releases the screen's assets and font if the object is destroyed without being hidden.
        _assetManager.UnLoadAssetsForScreen(UIScreen.LevelUpScreen,false);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
    }


    IEnumerator _Show(EagleProfile eagleProfile)
    {
        // Grid contents, environment and text are built after the asset load completes and before
        // the panel becomes visible.
        yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.LevelUpScreen, 2,false));

        LoadPowerupsUnlocked(eagleProfile.EagleLevel);
        LoadPreysUnlocked(eagleProfile.EagleLevel);
        ShowUnlockedEnvironment(eagleProfile.EagleLevel);


        CongratulationMessageLabel.text = "Your Eagle has reached " + eagleProfile.DifficultyLevel.ToString().ToUpper();

        // Make GameObject SetActive(false) so that animation on FrontEnd doesn't start till the user moves to FrontEnd
		CongratsGameObject.SetActive(false);
        TopBarGameObject.SetActive(false);
        PrayGameObject.SetActive(false);
        AttachementGameObject.SetActive(false);
        EnvironmentGameObject.SetActive(false);
        // The panel fades in fully before any section appears.
        LevelUpScreenPanel.gameObject.SetActive(true);
        _tweenAlpha.PlayForward();
        yield return new WaitForSeconds(_tweenAlpha.duration);

		AudioController.GetSharedInstance ().PlaySFX (LevelUnlockSound, loop :false);

        // Each section is re-enabled and its scale tween reset, so it replays from its start value
        // every showing. Congrats, top bar and prey list start together; attachments follow after
        // half the prey tween, and the environment after half the attachment tween. For example,
        // with 0.4 s tweens they start 0.2 s apart.
        CongratsGameObject.SetActive(true);
        _congratsTweenScale.ResetToBeginning();
        _congratsTweenScale.PlayForward();

        TopBarGameObject.SetActive(true);
        _topBarTweenScale.ResetToBeginning();
        _topBarTweenScale.PlayForward();
        
        PrayGameObject.SetActive (true);
        _prayTweenScale.ResetToBeginning();
        _prayTweenScale.PlayForward();

        yield return new WaitForSeconds(_prayTweenScale.duration / 2f);
        AttachementGameObject.SetActive(true);
        _attachmentTweenScale.ResetToBeginning();
        _attachmentTweenScale.PlayForward();

        yield return new WaitForSeconds(_attachmentTweenScale.duration / 2f);
        EnvironmentGameObject.SetActive(true);
        _environmentTweenScale.ResetToBeginning();
        _environmentTweenScale.PlayForward();

        yield return new WaitForSeconds(_environmentTweenScale.duration / 2f);

        // Close becomes active after half the environment tween, not at its end.
        _isActive = true;
    }
    public void Show(EagleProfile eagleProfile)
    {
        StartCoroutine(_Show(eagleProfile));
    }

    protected void OnScreenDismissed(ScreenDismissedEventArgs eventArgs)
    {
        if (ScreenDismissed != null)
        {
            ScreenDismissed(this, eventArgs);
        }
    }

    public void CloseButtonClicked(){

        // Taps before the sequence finishes are ignored; the shared args object is reused, with
        // its ScreenItem set on each call.
        if (_isActive)
        {

            _screenDismissedEventArgs.ScreenItem = ScreenItem.LevelUpScreen;
            OnScreenDismissed(_screenDismissedEventArgs);
        }
    }

    /// <summary>
    /// Clears the grid items.
    /// </summary>
    void ClearGridItems()
    {
        // Destroying a row also destroys the items parented to it. The grids' child lists are
        // cleared as well, so they keep no entries for destroyed rows.
        foreach (GameObject gridLineObject in _preyGridItemList)
        {
            Destroy(gridLineObject);
        }

        foreach (GameObject gridLineObject in _powerupGridItemList)
        {
            Destroy(gridLineObject);
        }
        _preyGridItemList.Clear();
        _powerupGridItemList.Clear();
        PreysListGrid.GetChildList().Clear();
        PowerupsListGrid.GetChildList().Clear();
    }
    IEnumerator _Hide()
    {
        // Grid rows are cleared only after the fade-out, so the content stays visible while
        // fading.
        _isActive = false;
        _tweenAlpha.PlayReverse();
        yield return new WaitForSeconds(_tweenAlpha.duration);
        ClearGridItems();
        LevelUpScreenPanel.gameObject.SetActive(false);
        _assetManager.UnLoadAssetsForScreen(UIScreen.LevelUpScreen,false);
        _assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
    }
    public void Hide(){

        StartCoroutine(_Hide());

    }

    
	
}
