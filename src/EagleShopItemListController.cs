/*
 * Builds and drives a scrollable shop list for one category. Show fills a grid with item tiles
 * taken from that category's data helpers and marks each tile as locked, unlocked, owned or in
 * stock for the current profile. It then loads the screen assets and plays the opening tween.
 * Tiles are grouped three to a row under generated group objects, and Grid.maxPerLine holds the
 * row count that the scroll buttons and spring panel step through. The _isActive flag gates all
 * input: it turns true only after the opening tween finishes, and any action that leaves the
 * screen clears it. Item taps go to the IEagleShopDelegate, Back and Close raise ScreenDismissed,
 * and Hide plays the tween in reverse and unloads what _Show loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EagleShopItemListController : MonoBehaviour {
	
	public UIPanel 		CurrentPanel;
	public UITweener 	CurrentScreenAnimation;
	public EagleShopItem 	EagleShopItem;
	public UILabel		CategorySelected;
	public UILabel		EagleCoinCount;
	public UIGrid		Grid;
	public UIButton		ScrollUP;
	public UIButton		ScrollDown;
	public SpringPanel 	SpringPanel;
	public GameObject 	EarnCoinsButton;
	
	public UIAtlas 		MiscellaneousItemAtlasRefference;
	public UIAtlas 		HelmatAtlasRefference;
	public UIAtlas 		ArmorAtlasRefference;
	public UIAtlas 		JetpackAtlasRefference;
	public UIAtlas 		MissileLauncherAtlasRefference;
	public UIAtlas 		ExoWingsAtlasRefference;
	public UIAtlas 		CoinPacksAtlasRefference;
	
	bool 							_isActive;
	GameState						_gameState;
	UIScreen						_dynamicLoadedScreen;
	ScreenAssetManager				_screenAssetManager;
	ScreenDismissedEventArgs		_screenDismissedEventArgs;
	/// <summary>
	/// Tiles per row. The column switch in CreateNewEagleItem places only remainders 0 to 2, which
	/// matches this value of 3.
	/// </summary>
	int								_gridColCount = 3;
	/// <summary>
	/// Row the list is scrolled to. 0 is the top row and Grid.maxPerLine - 1 is the last row.
	/// </summary>
	int								_selectedGridIndex;
	/// <summary>
	/// Row group transforms created by CreateNewEagleItem. ClearShopItemList destroys them, and
	/// destroying a group also destroys the tiles parented under it.
	/// </summary>
	List<Transform>					_gridChileList;
	IEagleShopDelegate 				eagleShopDelegate;
	/// <summary>
	/// Group that the next tile is parented to. It is replaced each time a tile index starts a new
	/// row.
	/// </summary>
	Transform						_currentGroupItem;
	
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	/// <summary>
	/// Subscribed to every tile's ItemSelected in CreateNewEagleItem. It takes only the first tap
	/// while active, then hands the tile's data to the delegate.
	/// </summary>
	protected void EagleShopItemSelected(object sender, EagleShopItemDataEventArgs eventArgs)
    {
		if (!_isActive)
        return;
		
		_isActive = false;
		
		eagleShopDelegate.EagleShopItemSelected(eventArgs.EagleShopItemData);
	}
	/// <summary>
	/// Must be assigned before a tile or the Earn Coins button is tapped, because both paths call
	/// the delegate without a null check.
	/// </summary>
	public IEagleShopDelegate EagleShopDelegate 
	{
		get { return eagleShopDelegate; }
		set { eagleShopDelegate = value; }
	}
	// Use this for initialization
	void Start () {
		CurrentPanel.alpha = 0;
		
		_screenDismissedEventArgs = new ScreenDismissedEventArgs();
		_gameState = AppController.GetSharedInstance().GameState;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
		_gridChileList = new List<Transform> ();
	}
	
	/// <summary>
	/// Releases the same assets and fonts as _Hide, so they are freed even if the object is
	/// destroyed without Hide. The category screen is whichever one the last Show chose.
	/// </summary>
	void OnDestroy()
	{
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon,false);
		_screenAssetManager.UnLoadAssetsForScreen(_dynamicLoadedScreen,false);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow12);
	}
	#region Public Methods
	/// <summary>
	/// Steps run in this order: pick the label and asset screen, rebuild the tiles, reset the
	/// scroll, set the Earn Coins button, then start the asynchronous open.
	/// </summary>
	public void Show (EagleShopCategory selectedEagleShopCategory)
	{
		// A category not listed here leaves the label and _dynamicLoadedScreen as the previous
		// Show set them.
		switch (selectedEagleShopCategory)
		{
		case EagleShopCategory.Items:
			CategorySelected.text = "ITEMS";
			_dynamicLoadedScreen = UIScreen.EagleShopMiscellaneousItem;
			break;	
		case EagleShopCategory.Armors:
			CategorySelected.text = "ARMORS";
			_dynamicLoadedScreen = UIScreen.EagleShopArmorItem;
			break;	
		case EagleShopCategory.Helmets:
			CategorySelected.text = "HELMETS";
			_dynamicLoadedScreen = UIScreen.EagleShopHelmetItem;
			break;	
		case EagleShopCategory.Jetpacks:
			CategorySelected.text = "JETPACKS";
			_dynamicLoadedScreen = UIScreen.EagleShopJectpackItem;
			break;	
		case EagleShopCategory.MissileLaunchers:
			CategorySelected.text = "MISSILE LAUNCHERS";
			_dynamicLoadedScreen = UIScreen.EagleShopMissileLauncherItem;
			break;	
		case EagleShopCategory.ExoWings:
			CategorySelected.text = "EXO-WINGS";
			_dynamicLoadedScreen = UIScreen.EagleShopExoWingsItem;
			break;	
		case EagleShopCategory.CoinPacks:
			CategorySelected.text = "COIN PACKS";
			_dynamicLoadedScreen = UIScreen.EagleShopCoinPacksItem;
			break;	
		}
		EagleCoinCount.text = _gameState.CurrentEagleProfile.Coins.ToString();
		
		// Old rows are destroyed before the new category's tiles are added, so tiles from two
		// categories never share the grid.
		ClearShopItemList();
		LoadShopItemList (selectedEagleShopCategory);
		// The index resets only after LoadShopItemList has set Grid.maxPerLine, because
		// RefreshGridScroll reads that row count.
		_selectedGridIndex = 0;
		RefreshGridScroll ();
		
		// The Earn Coins option is shown only with the coin pack list.
		if (selectedEagleShopCategory == EagleShopCategory.CoinPacks)
		{
			EarnCoinsButton.SetActive(true);
		}
		else
		{
			EarnCoinsButton.SetActive(false);
		}
		// Input stays disabled until this coroutine has loaded assets and finished the tween.
		StartCoroutine(_Show ());
	}
	
	public void Hide ()
	{
		StartCoroutine (_Hide());
	}
	#endregion
	
	#region Screen Action
	/// <summary>
	/// _isActive is cleared first so a second tap during dismissal is ignored. The same args object
	/// is reused across dismissals, with Context holding the enum name as a string.
	/// </summary>
	public void BackButtonClicked ()
	{
		if (!_isActive)
			return;
		_isActive = false;
		_screenDismissedEventArgs.Context 		= EagleShopScreenDismissedContext.Back.ToString();
		_screenDismissedEventArgs.ScreenItem 	= ScreenItem.EagleShopItem;
		OnScreenDismissed(_screenDismissedEventArgs);
	}
	
	/// <summary>
	/// Same as Back except for the Close context, which lets listeners tell the two exits apart.
	/// </summary>
	public void CloseButtonClicked ()
	{
		if (!_isActive)
			return;
		_isActive = false;
		
		_screenDismissedEventArgs.Context 		= EagleShopScreenDismissedContext.Close.ToString();
		_screenDismissedEventArgs.ScreenItem 	= ScreenItem.EagleShopItem;
		OnScreenDismissed(_screenDismissedEventArgs);
	}
	
	/// <summary>
	/// Keeping the index from going below 0 relies on RefreshGridScroll disabling ScrollUP at row
	/// 0.
	/// </summary>
	public void ScrollUPButtonClicked ()
	{
		if (!_isActive)
			return;
		_selectedGridIndex -- ;
		RefreshGridScroll ();
	}
	
	/// <summary>
	/// Keeping the index from passing the last row relies on RefreshGridScroll disabling ScrollDown
	/// at Grid.maxPerLine - 1.
	/// </summary>
	public void ScrollDownButtonClicked ()
	{
		if (!_isActive)
			return;
		_selectedGridIndex ++;
		RefreshGridScroll ();
	}
	
	/// <summary>
	/// Clears _isActive so the delegate is called once per tap, as with item selection.
	/// </summary>
	public void EarnCoinsButtonSelected()
	{
		if (!_isActive)
			return;
		
		_isActive = false;
		eagleShopDelegate.EarnCoinsOptionSelected();
	}
	#endregion
	
	 /// <summary>
	 /// ScreenDismissed is raised only when something has subscribed to it.
	 /// </summary>
	 private void OnScreenDismissed(ScreenDismissedEventArgs args)
    {
        if(ScreenDismissed != null) {
            ScreenDismissed(this, args);
        }
    }
	
	#region Private Coroutine
	private IEnumerator _Show()
    {
		// Waits for the shared shop assets and then the category's assets before the panel is made
		// visible.
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.EagleShopCommon, 1,false) );
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(_dynamicLoadedScreen, 1,false) );
		
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow12);
		CurrentPanel.gameObject.SetActive(true);
		CurrentScreenAnimation.PlayForward();
		// Input is enabled only after the full tween duration, so taps during the animation are
		// ignored.
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		_isActive = true;
	}
	
	private IEnumerator _Hide()
	{
		// Input is disabled before the reverse tween starts, so nothing can be tapped while the
		// screen closes.
		_isActive = false;
		
		CurrentScreenAnimation.PlayReverse();
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		// Unloading waits until the reverse tween has finished, so assets stay loaded while the
		// panel is still visible.
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon , false);
		_screenAssetManager.UnLoadAssetsForScreen(_dynamicLoadedScreen, false);
		
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow12);
		
		CurrentPanel.gameObject.SetActive(false);
	}
	#endregion
	
	#region Shop Item List Functionality Methods
	/// <summary>
	/// Grid.maxPerLine is the row count here. With 7 helmets it is 3: row 0 disables up, row 2
	/// disables down, and row 1 enables both. When it is 1 or less, both buttons are hidden.
	/// </summary>
	void RefreshGridScroll()
	{
		if (Grid.maxPerLine <= 1) {
			
			ScrollUP.gameObject.SetActive(false);
			ScrollDown.gameObject.SetActive (false);
			
		}
		else{
			
			ScrollUP.gameObject.SetActive (true);
			ScrollDown.gameObject.SetActive (true);
		}
		
		if (_selectedGridIndex == 0) {
			
			ScrollUP.isEnabled = false;
			ScrollDown.isEnabled = true;
		}
		
		else if (_selectedGridIndex == Grid.maxPerLine - 1) {
			
			ScrollUP.isEnabled = true;
			ScrollDown.isEnabled = false;
		}
		else {
			
			ScrollUP.isEnabled = true;
			ScrollDown.isEnabled = true;
		}
		
		// Scrolls by whole rows. At row 2 the target y is 2 × cellHeight, and enabling the
		// SpringPanel starts its move toward that target.
		SpringPanel.target = new Vector3 (0, _selectedGridIndex * Grid.cellHeight, 0);
        SpringPanel.enabled = true;
		
	}
	
	void ClearShopItemList ()
	{
		// The paired i--, i++ leaves i at 0, so each pass takes the current first group. Remove
		// shrinks the list, and the loop ends once the list is empty.
		for (int i = 0; i < _gridChileList.Count; i--, i++) {
			
			Transform child = _gridChileList [i];
			_gridChileList.Remove(child);
			Destroy (child.gameObject);
		}
	}
	
	/// <summary>
	/// Builds a row group the same way CreateNewEagleItem does, but does not set _currentGroupItem.
	/// For index 5 the name is "ItemGroup 2".
	/// </summary>
	GameObject GetCurrentGroupItemInGrid(int index)
	{
		GameObject currentGroupItem = new GameObject ();
		currentGroupItem.transform.parent = Grid.transform;
		currentGroupItem.transform.localScale = Vector3.one;
		Grid.AddChild (currentGroupItem.transform);
		currentGroupItem.name = "ItemGroup " + ((index / _gridColCount) + 1);
		
		_gridChileList.Add (currentGroupItem.transform);
		
		return currentGroupItem;
	}
	
	/// <summary>
	/// Places tile index in row index / 3 and column index % 3. A new group starts at each multiple
	/// of 3. For index 4 the tile joins group 2 (4 / 3 + 1) at column 1, which puts it at x 150.
	/// </summary>
	EagleShopItem CreateNewEagleItem (int index)
	{
		if (index % _gridColCount == 0) {
			
			GameObject currentGroupItem = new GameObject ();
			currentGroupItem.transform.parent = Grid.transform;
			currentGroupItem.transform.localScale = Vector3.one;
			Grid.AddChild (currentGroupItem.transform);
			currentGroupItem.name = "ItemGroup " + ((index / _gridColCount) + 1);
			
			_gridChileList.Add (currentGroupItem.transform);
			_currentGroupItem = currentGroupItem.transform;
		}
		
		// The tile keeps y and z at 0 inside its group, and the grid positions the groups
		// themselves.
		Vector3 localPosition = Vector3.zero;
		
		switch (index % _gridColCount)
		{
		case 0: 
			localPosition.x = -50f;
			break;
			
		case 1: 
			localPosition.x = 150f;
			break;
			
		case 2: 
			localPosition.x = 350f;
			break;
		}
		
		// Clones the EagleShopItem prefab field. The clone is then parented under the current row
		// group.
		EagleShopItem EagleShopItemInstance = Instantiate (EagleShopItem, Vector3.zero, Quaternion.identity) as EagleShopItem;
		EagleShopItemInstance.transform.parent = _currentGroupItem;
		EagleShopItemInstance.transform.localPosition = localPosition ;
		EagleShopItemInstance.transform.localScale = Vector3.one;
		
		// Every type flag is cleared so values copied from the prefab do not carry over. Each
		// caller then sets the one flag for its item type.
		EagleShopItemInstance.ItemData.IsEagleAttachment = false;
		EagleShopItemInstance.ItemData.IsCoinPack = false;
		EagleShopItemInstance.ItemData.IsCoinMultiplier = false;
		EagleShopItemInstance.ItemData.IsMissilePack = false;
		EagleShopItemInstance.ItemData.IsJetFuelPack = false;
		EagleShopItemInstance.ItemData.IsCoinMagnetBooster = false;
		EagleShopItemInstance.ItemData.IsEnergyJuice = false;
		EagleShopItemInstance.ItemData.IsFitnessBooster = false;
		
		// Every tile reports taps through EagleShopItemSelected, which passes them to the
		// delegate.
		EagleShopItemInstance.ItemSelected += EagleShopItemSelected;
		
		return EagleShopItemInstance;
	}
	
	
	/// <summary>
	/// In each category a running index starts at -1 and is incremented before CreateNewEagleItem,
	/// so the first tile is 0. Each tile is locked when its UnlockLevel exceeds the profile's
	/// difficulty level.
	/// </summary>
	void LoadShopItemList(EagleShopCategory itemCategory)
	{
		switch (itemCategory)
		{
		case EagleShopCategory.Items:
			
			int currentIndex = -1;
			// The Items category uses a fixed row count of 2 instead of one computed from its item
			// count.
			Grid.maxPerLine = 2;
			
			//EnergyJuice
			EnergyJuiceData energyJuiceData = EnergyJuiceDataHelper.GetItemData();
			currentIndex++;
			EagleShopItem energyJuice = CreateNewEagleItem (currentIndex);
			energyJuice.ItemSprite.atlas = MiscellaneousItemAtlasRefference;
			energyJuice.name = energyJuiceData.Name;
			energyJuice.ItemSprite.spriteName = "EnergyJuice";
			energyJuice.ItemData.IsEnergyJuice = true;
			energyJuice.ItemData.EagleShopCategory = itemCategory;
			
			bool lockedStatus = false;
			
			int currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
			// An item is locked when its UnlockLevel is greater than the difficulty level. With
			// UnlockLevel 3 and difficulty 2 it is locked and shows "UnLocked At Lev 3". At
			// difficulty 3 it is unlocked.
			if (energyJuiceData.UnlockLevel > currentDifficulty) {
				lockedStatus = true;
			}
			
			if (lockedStatus) {
				
				energyJuice.IsLocked = true;
				energyJuice.LockedDetails.SetActive (true);
				energyJuice.LockedItemName.text = energyJuiceData.Name;
				energyJuice.LockedCoinValue.text = energyJuiceData.Price.ToString ();
				energyJuice.LockedLevel.text = "UnLocked At Lev " + energyJuiceData.UnlockLevel.ToString ();
			}
			else {
				
				energyJuice.IsLocked = false;
				energyJuice.UnLockedBG.SetActive (true);
				energyJuice.UnLockedDetails.SetActive (true);
				energyJuice.UnLockedItemName.text = energyJuiceData.Name;
				energyJuice.UnLockedCoinValue.text = energyJuiceData.Price.ToString ();
			}
			
			// The stock count is shown only when the profile holds at least one energy juice.
			if (_gameState.CurrentEagleProfile.Inventory.EnergyJuice > 0)
			{	
				energyJuice.UsageDetails.SetActive (true);
				energyJuice.UsageCountBalance.text = _gameState.CurrentEagleProfile.Inventory.EnergyJuice.ToString ();
			}
			
			// Asks the grid to lay out its children again after a tile is added.
			Grid.repositionNow = true;
			
			
			//MissilePack
			
			MissilePackData missilePackData = MissilePackDataHelper.GetItemData(MissilePackType.MissilePack1);
			currentIndex++;
			EagleShopItem missilePack = CreateNewEagleItem (currentIndex);
			missilePack.ItemSprite.atlas = MiscellaneousItemAtlasRefference;
			missilePack.name = missilePackData.Name;
			missilePack.ItemSprite.spriteName = "MissilePack";
			missilePack.ItemData.IsMissilePack = true;
			missilePack.ItemData.MissilePackType = missilePackData.Type;
			missilePack.ItemData.EagleShopCategory = itemCategory;
			
			lockedStatus = false;
			
			currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
			if (missilePackData.UnlockLevel > currentDifficulty) {
				lockedStatus = true;
			}
			
			if (lockedStatus) {
				
				missilePack.IsLocked = true;
				missilePack.LockedDetails.SetActive (true);
				missilePack.LockedItemName.text = missilePackData.Name;
				missilePack.LockedCoinValue.text = missilePackData.Price.ToString ();
				missilePack.LockedLevel.text = "UnLocked At Lev " + missilePackData.UnlockLevel.ToString ();
			}
			else {
				
				missilePack.IsLocked = false;
				missilePack.UnLockedBG.SetActive (true);
				missilePack.UnLockedDetails.SetActive (true);
				missilePack.UnLockedItemName.text = missilePackData.Name;
				missilePack.UnLockedCoinValue.text = missilePackData.Price.ToString ();
			}
			
			// Shows the missiles the profile already holds.
			if (_gameState.CurrentEagleProfile.Inventory.Missiles > 0)
			{	
				missilePack.UsageDetails.SetActive (true);
				missilePack.UsageCountBalance.text = _gameState.CurrentEagleProfile.Inventory.Missiles.ToString ();
			}
			
			Grid.repositionNow = true;
			
			//JetFuelPack
			
			JetFuelPackData jetFuelPackData = JetFuelPackDataHelper.GetItemData(JetFuelPackType.JetFuelPack1);
			currentIndex++;
			EagleShopItem jetFuelPack = CreateNewEagleItem (currentIndex);
			jetFuelPack.ItemSprite.atlas = MiscellaneousItemAtlasRefference;
			jetFuelPack.name = jetFuelPackData.Name;
			jetFuelPack.ItemSprite.spriteName = "JetFuelPack";
			jetFuelPack.ItemData.IsJetFuelPack = true;
			jetFuelPack.ItemData.JetFuelPackType = jetFuelPackData.Type;
			jetFuelPack.ItemData.EagleShopCategory = itemCategory;
			
			lockedStatus = false;
			
			currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
			if (jetFuelPackData.UnlockLevel > currentDifficulty) {
				lockedStatus = true;
			}
			
			if (lockedStatus) {
				
				jetFuelPack.IsLocked = true;
				jetFuelPack.LockedDetails.SetActive (true);
				jetFuelPack.LockedItemName.text = jetFuelPackData.Name;
				jetFuelPack.LockedCoinValue.text = jetFuelPackData.Price.ToString ();
				jetFuelPack.LockedLevel.text = "UnLocked At Lev " + jetFuelPackData.UnlockLevel.ToString ();
			}
			else {
				
				jetFuelPack.IsLocked = false;
				jetFuelPack.UnLockedBG.SetActive (true);
				jetFuelPack.UnLockedDetails.SetActive (true);
				jetFuelPack.UnLockedItemName.text = jetFuelPackData.Name;
				jetFuelPack.UnLockedCoinValue.text = jetFuelPackData.Price.ToString ();
			}
			
			// Shows the jetpack fuel the profile already holds.
			if (_gameState.CurrentEagleProfile.Inventory.JetpackFuel > 0)
			{	
				jetFuelPack.UsageDetails.SetActive (true);
				jetFuelPack.UsageCountBalance.text = _gameState.CurrentEagleProfile.Inventory.JetpackFuel.ToString ();
			}
			
			Grid.repositionNow = true;
			
			Dictionary<CoinMagnetBoosterType, CoinMagnetBoosterData> CoinMagnetBoostersList = CoinMagnetBoosterDataHelper.GetItemList();
			
			// Adds one tile per coin magnet booster except level 1, continuing the index after the
			// three fixed items.
			foreach (CoinMagnetBoosterData coinMagnetBoosterData in CoinMagnetBoostersList.Values) {
				
				if (coinMagnetBoosterData.Type == CoinMagnetBoosterType.CoinMagnetBoosterLevel1) {
					continue;
				}
				currentIndex ++;
				EagleShopItem coinMagnetBooster = CreateNewEagleItem (currentIndex);
				coinMagnetBooster.ItemSprite.atlas = MiscellaneousItemAtlasRefference;
				coinMagnetBooster.name = coinMagnetBoosterData.Name;
				coinMagnetBooster.ItemSprite.spriteName = coinMagnetBoosterData.Type.ToString ();
				coinMagnetBooster.ItemData.IsCoinMagnetBooster = true;
				coinMagnetBooster.ItemData.CoinMagnetBoosterType = coinMagnetBoosterData.Type;
				coinMagnetBooster.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				string requiredRank = string.Empty;
				
				// Level 3 stays locked until the profile owns level 2, and level 4 until it owns
				// level 3. Level 2 is never locked by this check.
				switch (coinMagnetBoosterData.Type) {
					
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel3:
					if (!_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2) {
						requiredRank = "2X";
						lockedStatus = true;
					}
					break;
					
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel4:
					if (!_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3) {
						requiredRank = "3X";
						lockedStatus = true;
					}
					break;
				}
				
				if (lockedStatus) {
					
					coinMagnetBooster.IsLocked = true;
					coinMagnetBooster.LockedDetails.SetActive (true);
					coinMagnetBooster.LockedItemName.text = coinMagnetBoosterData.Name;
					coinMagnetBooster.LockedCoinValue.text = coinMagnetBoosterData.Price.ToString ();
					coinMagnetBooster.LockedLevel.text = "Required " + requiredRank;
				}
				else {
					
					coinMagnetBooster.IsLocked = false;
					coinMagnetBooster.UnLockedBG.SetActive (true);
					coinMagnetBooster.UnLockedDetails.SetActive (true);
					coinMagnetBooster.UnLockedItemName.text = coinMagnetBoosterData.Name;
					coinMagnetBooster.UnLockedCoinValue.text = coinMagnetBoosterData.Price.ToString ();
				}
				
				// A booster is marked purchased when the profile owns that level. Levels are
				// checked separately from the lock state.
				switch (coinMagnetBoosterData.Type) {
					
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel2:
					
					if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2) {
						coinMagnetBooster.PurchasedStatus.SetActive (true);
					}
					break;
					
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel3:
					
					if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3) {	
						coinMagnetBooster.PurchasedStatus.SetActive (true);
					}
					break;
					
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel4:
					
					if (_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel4) {	
						coinMagnetBooster.PurchasedStatus.SetActive (true);
					}
					break;
				}
				
				Grid.repositionNow = true;
			}
			break;

		case EagleShopCategory.Helmets:
			
			int index = -1;        
			
			Dictionary<EagleAttachmentType, HelmetData> HelmetList = HelmetDataHelper.GetItemList ();
			// Ceiling division gives the row count. For 7 helmets, (7 + 3 - 1) / 3 = 3 rows, and
			// for 6 helmets it is 8 / 3 = 2.
			Grid.maxPerLine = (HelmetList.Count + _gridColCount - 1) / _gridColCount;
			
			foreach (HelmetData helmetData in HelmetList.Values) {
				
				index ++;
				EagleShopItem helmet = CreateNewEagleItem (index);
				helmet.ItemSprite.atlas = HelmatAtlasRefference;
				helmet.name = helmetData.Name;
				helmet.ItemSprite.spriteName = helmetData.Type.ToString ();
				helmet.ItemData.IsEagleAttachment = true;
				helmet.ItemData.EagleAttachmentType = helmetData.Type;
				helmet.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (helmetData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					
					helmet.IsLocked = true;
					helmet.LockedDetails.SetActive (true);
					helmet.LockedItemName.text = helmetData.Name;
					helmet.LockedCoinValue.text = helmetData.Price.ToString ();
					helmet.LockedLevel.text = "UnLocked At Lev " + helmetData.UnlockLevel.ToString ();
				}
				else {
					
					helmet.IsLocked = false;
					helmet.UnLockedBG.SetActive (true);
					helmet.UnLockedDetails.SetActive (true);					
					helmet.UnLockedItemName.text = helmetData.Name;
					helmet.UnLockedCoinValue.text = helmetData.Price.ToString ();
				}
				
				// The purchased marker shows when the helmet type is in the profile's
				// ActiveAttachments.
				if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains(helmetData.Type)) {
					helmet.PurchasedStatus.SetActive (true);
				}
				
				Grid.repositionNow = true;
			}
			break;
			
		case EagleShopCategory.Armors:
			
			int armorIndex = -1;
			
			
			Dictionary<EagleAttachmentType, ArmorData> ArmorList = ArmorDataHelper.GetItemList();
			// Same ceiling row count as helmets, based on the armor count.
			Grid.maxPerLine = (ArmorList.Count + _gridColCount - 1) / _gridColCount;
			
			foreach (ArmorData armorData in ArmorList.Values) {
				
				armorIndex ++;
				EagleShopItem armor = CreateNewEagleItem (armorIndex);
				armor.ItemSprite.atlas = ArmorAtlasRefference;
				armor.name = armorData.Name;
				armor.ItemSprite.spriteName = armorData.Type.ToString ();
				armor.ItemData.IsEagleAttachment = true;
				armor.ItemData.EagleAttachmentType = armorData.Type;
				armor.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (armorData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					
					armor.IsLocked = true;
					armor.LockedDetails.SetActive (true);
					armor.LockedItemName.text = armorData.Name;
					armor.LockedCoinValue.text = armorData.Price.ToString ();
					armor.LockedLevel.text = "UnLocked At Lev " + armorData.UnlockLevel.ToString ();
				}
				else {
					armor.IsLocked = false;
					armor.UnLockedBG.SetActive (true);
					armor.UnLockedDetails.SetActive (true);					
					armor.UnLockedItemName.text = armorData.Name;
					armor.UnLockedCoinValue.text = armorData.Price.ToString ();
				}
				
				// The purchased marker shows when the armor type is in ActiveAttachments.
				if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains(armorData.Type)) {
					armor.PurchasedStatus.SetActive (true);
				}
				
				Grid.repositionNow = true;
			}
			break;
			
		case EagleShopCategory.Jetpacks:
			
			int jetpackIndex = -1;
			
			
			Dictionary<EagleAttachmentType, JetPackData> JetPackList = JetPackDataHelper.GetItemList();
			// Ceiling row count for jetpacks.
			Grid.maxPerLine = (JetPackList.Count + _gridColCount - 1) / _gridColCount;
			
			foreach (JetPackData jetPackData in JetPackList.Values) {
				
				jetpackIndex ++;
				EagleShopItem jetpack = CreateNewEagleItem (jetpackIndex);
				jetpack.ItemSprite.atlas = JetpackAtlasRefference;
				jetpack.name = jetPackData.Name;
				jetpack.ItemSprite.spriteName = jetPackData.Type.ToString ();
				jetpack.ItemData.IsEagleAttachment = true;
				jetpack.ItemData.EagleAttachmentType = jetPackData.Type;
				jetpack.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (jetPackData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					jetpack.IsLocked = true;
					jetpack.LockedDetails.SetActive (true);
					jetpack.LockedItemName.text = jetPackData.Name;
					jetpack.LockedCoinValue.text = jetPackData.Price.ToString ();
					jetpack.LockedLevel.text = "UnLocked At Lev " + jetPackData.UnlockLevel.ToString ();
				}
				else {
					jetpack.IsLocked = false;
					jetpack.UnLockedBG.SetActive (true);
					jetpack.UnLockedDetails.SetActive (true);
					jetpack.UnLockedItemName.text = jetPackData.Name;
					jetpack.UnLockedCoinValue.text = jetPackData.Price.ToString ();
				}
				
				// The purchased marker shows when the jetpack type is in ActiveAttachments.
				if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains(jetPackData.Type)) {
					jetpack.PurchasedStatus.SetActive (true);
				}
				
				Grid.repositionNow = true;
			}
			break;
			
		case EagleShopCategory.MissileLaunchers:
			
			int missileLauncherIndex = -1;
			
			
			Dictionary<EagleAttachmentType, MissileLauncherData> missileLauncherList = MissileLauncherDataHelper.GetItemList();
			// Ceiling row count for missile launchers.
			Grid.maxPerLine = (missileLauncherList.Count + _gridColCount - 1) / _gridColCount;
			
			foreach (MissileLauncherData missileLauncherData in missileLauncherList.Values) {
				
				missileLauncherIndex ++;
				EagleShopItem missileLauncher = CreateNewEagleItem (missileLauncherIndex);
				missileLauncher.ItemSprite.atlas = MissileLauncherAtlasRefference;
				missileLauncher.name = missileLauncherData.Name;
				missileLauncher.ItemSprite.spriteName = missileLauncherData.Type.ToString() ; 
				missileLauncher.ItemData.IsEagleAttachment = true;
				missileLauncher.ItemData.EagleAttachmentType = missileLauncherData.Type;
				missileLauncher.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (missileLauncherData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					
					missileLauncher.IsLocked = true;
					missileLauncher.LockedDetails.SetActive (true);
					missileLauncher.LockedItemName.text = missileLauncherData.Name;
					missileLauncher.LockedCoinValue.text = missileLauncherData.Price.ToString ();
					missileLauncher.LockedLevel.text = "UnLocked At Lev " + missileLauncherData.UnlockLevel.ToString ();
				}
				else {
					
					missileLauncher.IsLocked = false;
					missileLauncher.UnLockedBG.SetActive (true);
					missileLauncher.UnLockedDetails.SetActive (true);
					missileLauncher.UnLockedItemName.text = missileLauncherData.Name;
					missileLauncher.UnLockedCoinValue.text = missileLauncherData.Price.ToString ();
				}
				
				// The purchased marker shows when the launcher type is in ActiveAttachments.
				if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains (missileLauncherData.Type)) {
					missileLauncher.PurchasedStatus.SetActive (true);
				}
				
				Grid.repositionNow = true;
			}
			break;	
			
		case EagleShopCategory.ExoWings:
			
			int exoWingsIndex = -1;
			
			Dictionary<EagleAttachmentType, ExoWingsData> ExoWingsList = ExoWingsDataHelper.GetItemList();
			// A fixed single row, which makes RefreshGridScroll hide both scroll buttons.
			Grid.maxPerLine =  1;
			
			foreach (ExoWingsData exoWingsData in ExoWingsList.Values) {
				
				exoWingsIndex ++;
				EagleShopItem exoWings = CreateNewEagleItem (exoWingsIndex);
				exoWings.ItemSprite.atlas = ExoWingsAtlasRefference;
				exoWings.name = exoWingsData.Name;
				exoWings.ItemSprite.spriteName = exoWingsData.Type.ToString(); 
				exoWings.ItemData.IsEagleAttachment = true;
				exoWings.ItemData.EagleAttachmentType = exoWingsData.Type;
				exoWings.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (exoWingsData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					
					exoWings.IsLocked = true;
					// Only this category also deactivates UnLockedBG for locked tiles.
					exoWings.UnLockedBG.SetActive (false);
					exoWings.LockedDetails.SetActive (true);
					exoWings.LockedItemName.text = exoWingsData.Name;
					exoWings.LockedCoinValue.text = exoWingsData.Price.ToString ();
					exoWings.LockedLevel.text = "UnLocked At Lev " + exoWingsData.UnlockLevel.ToString ();
				}
				else {
					
					exoWings.IsLocked = false;
					exoWings.UnLockedBG.SetActive (true);
					exoWings.UnLockedDetails.SetActive (true);
					exoWings.UnLockedItemName.text = exoWingsData.Name;
					exoWings.UnLockedCoinValue.text = exoWingsData.Price.ToString ();
				}
				
				if (_gameState.CurrentEagleProfile.ActiveAttachments.Contains (exoWingsData.Type)) {
					exoWings.PurchasedStatus.SetActive (true);
				}
				
				Grid.repositionNow = true;
			}
			break;	
			
		case EagleShopCategory.CoinPacks:
			
			int coinPackIndex = -1;
			
			Dictionary<CoinPackType, CoinPackData> coinPackList = CoinPackDataHelper.GetItemList();
			// The row count is based on the coin packs alone. The coin multiplier tile added after
			// the loop takes the next index.
			Grid.maxPerLine = (coinPackList.Count + _gridColCount - 1) / _gridColCount;
			
			foreach (CoinPackData coinPackData in coinPackList.Values) {
				
				coinPackIndex ++;
				EagleShopItem coinPack = CreateNewEagleItem (coinPackIndex);
				coinPack.ItemSprite.atlas = CoinPacksAtlasRefference;
				coinPack.name = coinPackData.Name;
				coinPack.ItemSprite.spriteName = "CoinsPack";
				coinPack.ItemData.IsCoinPack = true;
				coinPack.ItemData.CoinPackType = coinPackData.Type;
				coinPack.ItemData.EagleShopCategory = itemCategory;
				
				lockedStatus = false;
				
				currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
				if (coinPackData.UnlockLevel > currentDifficulty) {
					lockedStatus = true;
				}
				
				if (lockedStatus) {
					
					coinPack.IsLocked = true;
					coinPack.LockedDetails.SetActive (true);
					coinPack.LockedItemName.text = coinPackData.Name;
					coinPack.LockedCoinValue.text = coinPackData.Price.ToString ();
					coinPack.LockedLevel.text = "UnLocked At Lev " + coinPackData.UnlockLevel.ToString ();
				}
				else {
					
					coinPack.IsLocked = false;
					// Unlocked coin packs use CoinUnLockedBG instead of UnLockedBG, and their
					// price is shown with a "$ " prefix.
					coinPack.UnLockedDetails.SetActive (true);
					
					coinPack.CoinUnLockedBG.SetActive (true);
					coinPack.UnLockedItemName.text = coinPackData.Name;
					coinPack.UnLockedCoinValue.text = "$ " + coinPackData.Price.ToString ();
				}
				Grid.repositionNow = true;
			}
			
			// The coin multiplier is added as one more tile after the coin packs. It follows the
			// same lock rule and price format as the packs.
			CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
			
			coinPackIndex ++;
			EagleShopItem coinMultiplier =  CreateNewEagleItem (coinPackIndex);
			coinMultiplier.ItemSprite.atlas = CoinPacksAtlasRefference;
			coinMultiplier.name = coinMultiplierData.Name;
			coinMultiplier.ItemSprite.spriteName = "CoinMultiplier";
			coinMultiplier.ItemData.IsCoinMultiplier = true;
			coinMultiplier.ItemData.EagleShopCategory = itemCategory;
			
			lockedStatus = false;
			
			currentDifficulty = (int)_gameState.CurrentEagleProfile.DifficultyLevel;
			if (coinMultiplierData.UnlockLevel > currentDifficulty) {
				lockedStatus = true;
			}
			
			if (lockedStatus) {
				
				coinMultiplier.IsLocked = true;
				coinMultiplier.LockedDetails.SetActive (true);
				coinMultiplier.LockedItemName.text = coinMultiplierData.Name;
				coinMultiplier.LockedCoinValue.text = coinMultiplierData.Price.ToString ();
				coinMultiplier.LockedLevel.text = "UnLocked At Lev " + coinMultiplierData.UnlockLevel.ToString ();
			}
			else {
				
				coinMultiplier.IsLocked = false;
				coinMultiplier.UnLockedDetails.SetActive (true);
				
				coinMultiplier.CoinUnLockedBG.SetActive (true);
				coinMultiplier.UnLockedItemName.text = coinMultiplierData.Name;
				coinMultiplier.UnLockedCoinValue.text = "$ " +  coinMultiplierData.Price.ToString ();
			}
			
			Grid.repositionNow = true;
			break;
		}
	}
	#endregion
}
