/*
 * Drives the shop's category screen. Show resets scrolling, loads screen assets and fonts in a
 * coroutine, fades the panel in, and displays the current profile's coin count, eagle name and
 * difficulty level. Input handlers ignore input until the show animation has finished and
 * _isActive is true, and Close and a category selection clear that flag, so only one such action
 * is reported. A chosen category goes to the assigned IEagleShopDelegate, while Close is raised as
 * ScreenDismissed. Restoring purchases goes through the shared InAppPurchaseHelper, whose
 * completion callback can set the coin multiplier on the current profile and save it.
 */
using UnityEngine;
using System.Collections;
using System;

public class EagleShopCategoryListController : MonoBehaviour
{	
	/// <summary>
	/// Number of visible rows; the last valid scroll index is the grid's maxPerLine minus this
	/// value.
	/// </summary>
	private const int MAX_PER_PAGE = 2;

	/// <summary>
	/// Index of the top visible grid row; it is 0 at Show, changes by one per scroll click and
	/// becomes the spring-panel offset.
	/// </summary>
	private int _selectedIndex;
	private int _numberOfGridItem;
	/// <summary>
	/// True only from the end of the show animation until the next Close, category pick or Hide;
	/// every button handler returns early while it is false.
	/// </summary>
	private bool _isActive;
	private  GameState _gameState;
	private InAppPurchaseHelper _inAppPurchaseHelper;
	private ScreenAssetManager _screenAssetManager;
	
	/// <summary>
	/// A single instance that is reused for every Close notification.
	/// </summary>
	private ScreenDismissedEventArgs _screenDismissedEventArgs;
	
	public UIPanel CurrentPanel;
	public UITweener CurrentScreenAnimation;



    public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
    private IEagleShopDelegate eagleShopDelegate;
	
	public IEagleShopDelegate EagleShopDelegate {
		set {
			this.eagleShopDelegate = value;
		}
		get {
			return eagleShopDelegate;
		}
	}


	public GameObject[] EagleNameList;
	public UILabel[] DifficultyLevelList;
	public UILabel EagleCoinCount;

	#region grid
	public UIGrid Grid;
	public UIButton ScrollUP;
	public UIButton ScrollDown;
	public SpringPanel SpringPanel;
	#endregion
    
	void Awake ()
	{
		// Grid.maxPerLine is read as the item count for the scroll bounds, and it is captured
		// once, before any Show.
		_numberOfGridItem = this.Grid.maxPerLine;	
    }
	
	void Start()
	{
		// The panel stays invisible until _Show activates it and plays the animation.
		this.CurrentPanel.alpha = 0;
		_screenDismissedEventArgs = new ScreenDismissedEventArgs();
		
		_gameState = AppController.GetSharedInstance().GameState;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
		
		_inAppPurchaseHelper = InAppPurchaseHelper.GetSharedInstance();
		// The subscription lasts for the object's lifetime, and OnDestroy removes it.
		_inAppPurchaseHelper.AddAllPurchasesRestoredEventHandler(new AllPurchasesRestoredEventHandler(this.InAppPurchaseHelper_AllPurchasesRestored));
	}
	
	void OnDestroy()
	{
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon, false);
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCategory, false);
        _screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
        _screenAssetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);
		
		_inAppPurchaseHelper.RemoveAllPurchasesRestoredEventHandler(new AllPurchasesRestoredEventHandler(this.InAppPurchaseHelper_AllPurchasesRestored));
    }
	
	/// <summary>
	/// Start must have run first, because this reads _gameState and _inAppPurchaseHelper. The
	/// asset-loading coroutine keeps running after this call returns, while the labels below are
	/// set in the same call.
	/// </summary>
	public void Show()
	{
		_selectedIndex = 0;
		this.RefreshButtonStatus();

		StartCoroutine(this._Show());
		
		// init store for IAP
		_inAppPurchaseHelper.CanMakeInAppPayments();
		
		foreach (GameObject eagleNameList in this.EagleNameList) 
		{
			eagleNameList.SetActive(false);
		}
		
		foreach (UILabel difficultyLevelList in this.DifficultyLevelList) 
		{
			difficultyLevelList.gameObject.SetActive(false);	
		}
		
		this.EagleCoinCount.text = _gameState.CurrentEagleProfile.Coins.ToString();
		
		EagleType eagleType = _gameState.CurrentEagleProfile.EagleType;		
		// Each eagle type maps to the array slot one lower, so each array needs one element per
		// type; a type with value 2 shows EagleNameList[1] and DifficultyLevelList[1].
		this.EagleNameList[(int)eagleType-1].SetActive(true);
		this.DifficultyLevelList[(int)eagleType-1].gameObject.SetActive(true);
		this.DifficultyLevelList[(int)eagleType-1].text = ((int)_gameState.CurrentEagleProfile.DifficultyLevel).ToString();

	}

	public void Hide()
	{
		StartCoroutine(this._Hide());
	}
	
	public void RestorePurchasesButtonSelected()
	{
		_inAppPurchaseHelper.RestoreAllPurchases();
	}
	
	/// <summary>
	/// Clears the flag before notifying, so a second click during dismissal does nothing; the
	/// notification carries the Close context and EagleShopCategory.
	/// </summary>
	public void CloseButtonClicked()
	{
		if (_isActive == false)
		{
			return;
		}

		_isActive = false;

		_screenDismissedEventArgs.Context = EagleShopScreenDismissedContext.Close.ToString();
		_screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopCategory;
		this.OnScreenDismissed(_screenDismissedEventArgs);
	}
	

	
	public void ScrollUPButtonClicked()
	{
		if (_isActive == false)
		{
			return;
		}
		
		// There is no bounds check here; RefreshButtonStatus disables the button at each end,
		// which keeps the index between 0 and maxPerLine minus 2.
		_selectedIndex -=  1;
		this.RefreshButtonStatus();

	}
	
	public void ScrollDownButtonClicked()
	{
		if (_isActive == false)
		{
			return;
		}
		
		_selectedIndex +=  1;
		this.RefreshButtonStatus();
	}
	
	
	/*
	 * PRIVATE
	 * 
	 */
	private IEnumerator _Show()
	{

		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.EagleShopCommon, 1, false));
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.EagleShopCategory, 1, false));
        _screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
        _screenAssetManager.LoadFont(ScreenFont.HelveticaRedFont24);
		
		
		this.CurrentPanel.gameObject.SetActive(true);
        this.CurrentScreenAnimation.PlayForward();
        
        // Input stays blocked for the whole animation duration before _isActive turns on.
        yield return new WaitForSeconds(this.CurrentScreenAnimation.duration);
		
		_isActive = true;
	}
	
	
	/// <summary>
	/// Clears _isActive at once, then waits for the reverse animation before it unloads the assets
	/// and fonts and deactivates the panel.
	/// </summary>
	private IEnumerator _Hide()
	{
		_isActive = false;
		this.CurrentScreenAnimation.PlayReverse();
		
		yield return new WaitForSeconds(this.CurrentScreenAnimation.duration);
		
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon, false);
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCategory, false);
        _screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
        _screenAssetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);

		this.CurrentPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Example: with maxPerLine 5, index 0 disables Up, index 3 disables Down, and indexes 1 and 2
	/// enable both; the spring panel then targets y = index times cellHeight. If maxPerLine is 2,
	/// index 0 matches the first branch, so Down stays enabled.
	/// </summary>
	private void RefreshButtonStatus()
	{
		if (_selectedIndex == 0)
		{
			this.ScrollUP.isEnabled = false;
			this.ScrollDown.isEnabled = true;
		}
		else if (_selectedIndex == _numberOfGridItem - MAX_PER_PAGE)
		{
			this.ScrollUP.isEnabled = true;
			this.ScrollDown.isEnabled = false;
		}
		else
		{
			this.ScrollUP.isEnabled = true;
			this.ScrollDown.isEnabled = true;
		}
		
		SpringPanel.target = new Vector3(0,  _selectedIndex * Grid.cellHeight, 0);
		SpringPanel.enabled = true;
	}

   protected void OnScreenDismissed(ScreenDismissedEventArgs args)
   {
      if (ScreenDismissed != null)
      {
          ScreenDismissed(this, args);
      }
   }


    
    #region shop category selection

	/// <summary>
	/// Clears _isActive before handing the category to the delegate, so repeated taps pass on only
	/// one selection; eagleShopDelegate must be assigned before this runs.
	/// </summary>
	public void EagleShopCategorySelected(EagleShopCategoryData selectedCategoryData)
	{
		if (_isActive == false)
		{
			return;
		}
		
		_isActive = false;
        this.eagleShopDelegate.EagleShopCategorySelected(selectedCategoryData.EagleShopCategory);
	}

    #endregion

	/// <summary>
	/// Sets the coin multiplier and saves the profile only when the restore succeeded and its
	/// product list contains the one identifier checked below. The completion message is shown in
	/// every case, failure included.
	/// </summary>
	private void InAppPurchaseHelper_AllPurchasesRestored(object sender, AllPurchasesRestoredEventArgs args)
	{
		bool isCoinMultiplierRestored = false;
		
		if (args.Success == true)
		{
			foreach (String restoredProduct in args.RestoredProducts) {
				if (restoredProduct ==  "com.zalvavo.insaneeagles.coinmultiplier.coinmultiplier1")
				{
					isCoinMultiplierRestored = true;
				}
			}
		}
		
		if (isCoinMultiplierRestored == true)
		{
			_gameState.CurrentEagleProfile.Inventory.CoinMultiplier = true;
			PersistenceManager.SaveEagleProfile(_gameState.CurrentEagleProfile);
		}
		
		//show alert for restore purchase
		MessageDialogController.GetSharedInstance().ShowInfoMessage("RESTORE PURCHASES COMPLETED.", MessageDialogType.Ok, MessageDialogContext.RestorPurchase);
	}
}
