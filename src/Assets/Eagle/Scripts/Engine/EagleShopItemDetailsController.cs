/*
 * Drives the detail view for one shop item, letting the player buy it with coins or real money,
 * equip or shelve it, or use a consumable. Show stores the item and picks the asset screen for its
 * category. It then runs a coroutine that loads assets and fonts, fills the sprite and labels from
 * the item's data helper, and plays the panel tween before accepting input. The button handlers
 * change the profile's coins, inventory or active attachments, notify the shop delegate, then call
 * UpdateShopItemButtons to work out which of Buy, Use, Shelve or coin-buy to show. Coin packs and
 * the coin multiplier go through the in-app purchase helper, whose transaction-completed event
 * refreshes the buttons and coin label and confirms a matching success. Show must run before any
 * handler, because they read the item data and the price and count that LoadShopItemDetail sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Public fields are serialized by Unity, so they are set on the component rather than in code.
/// </summary>
public class EagleShopItemDetailsController : MonoBehaviour
{
	/// <summary>
	/// Its alpha is zeroed in Start, and its GameObject is switched on at the end of _Show and off
	/// at the end of _Hide.
	/// </summary>
	public UIPanel CurrentPanel;
	
	/// <summary>
	/// Played forward on show and in reverse on hide; its duration is how long input stays blocked
	/// in both directions.
	/// </summary>
	public UITweener CurrentScreenAnimation;
	
	public UILabel EagleCoinCount;
	
	/// <summary>
	/// The sprite's atlas is swapped per category in LoadShopItemDetail before its sprite name is
	/// set.
	/// </summary>
	public UISprite ItemSprite;
	public UILabel ItemName;
	public UILabel ItemPrice;
	
	/// <summary>
	/// The four action buttons and the price label are all hidden first by UpdateShopItemButtons,
	/// which then re-enables only those that fit the current item.
	/// </summary>
	public GameObject BuyBtn;
	public GameObject UseBtn;
	public GameObject ShelveBtn;
	public GameObject CoinBuyBtn;
	/// <summary>
	/// Shown while the coin-buy button is disabled and hidden when it is enabled, so it tracks a
	/// pending in-app payment.
	/// </summary>
	public GameObject CoinBuyButtonOverlay;
	/// <summary>
	/// Shown when LoadShopItemDetail decides the item is locked; the same decision disables
	/// BuyBtn's UIButton.
	/// </summary>
	public GameObject Locked;
	
	public UILabel UnLockLevel;
	public UILabel ItemDetail;	
	
	/// <summary>
	/// One atlas per shop category; LoadShopItemDetail assigns exactly one of these to ItemSprite
	/// according to the item's category.
	/// </summary>
	public UIAtlas MiscellaneousItemAtlasRefference;
	public UIAtlas HelmatAtlasRefference;
	public UIAtlas ArmorAtlasRefference;
	public UIAtlas JetpackAtlasRefference;
	public UIAtlas MissileLauncherAtlasRefference;
	public UIAtlas ExoWingsAtlasRefference;
	public UIAtlas CoinPacksAtlasRefference;

	public AudioClip SoundForPurchase;
	
	/// <summary>
	/// Becomes true only after the show tween's duration has passed. It is cleared by dismissal and
	/// by _Hide, and every button handler returns early while it is false, so taps during
	/// transitions or after a dismiss are ignored.
	/// </summary>
	private bool _isActive;
	
	private GameState _gameState;
	private ScreenAssetManager _screenAssetManager;
	
	private InAppPurchaseHelper _inAppPurchaseHelper;
	
	private EagleShopItemData _eagleShopItemData;
	
	/// <summary>
	/// Set in Show from the item's category, and loaded and unloaded alongside EagleShopCommon. A
	/// category outside Show's switch leaves the previous value in place.
	/// </summary>
	private UIScreen _dynamicLoadedScreen;
	
	/// <summary>
	/// Created once in Start and reused for every dismissal; only Context and ScreenItem are
	/// overwritten each time.
	/// </summary>
	private ScreenDismissedEventArgs _screenDismissedEventArgs;
	// shop item
	private int _shopItemCount;
	/// <summary>
	/// For coin items this is truncated to int when charged or displayed, so a price of 150 shows
	/// "150". For in-app items it is shown with two decimals, so 4.99 shows "$ 4.99".
	/// </summary>
	private float _shopItemPrice;
	/// <summary>
	/// ProfileEagleUpdated is called on it after every profile change. It has to be assigned before
	/// the buy, use or shelve handlers run, because they call it directly.
	/// </summary>
	private IEagleShopDelegate eagleShopDelegate;
	
	#region IEagleShopDelegate implementation
	/// <summary>
	/// The only way the delegate is supplied; nothing in this class assigns it itself.
	/// </summary>
	public IEagleShopDelegate EagleShopDelegate 
	{
		get { return eagleShopDelegate;}
		set{ eagleShopDelegate = value;}
	}
	#endregion
	
	/// <summary>
	/// Raised through OnScreenDismissed by the back and close handlers; the listener decides what
	/// to do with the Context string.
	/// </summary>
	public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
	
	/// <summary>
	/// Keeps the panel invisible until the show tween runs. It also requests the product list and
	/// subscribes to transaction results, which OnDestroy unsubscribes.
	/// </summary>
	void Start()
	{
		CurrentPanel.alpha = 0;
		
		_screenDismissedEventArgs = new ScreenDismissedEventArgs();
		
		_gameState = AppController.GetSharedInstance().GameState;
		_screenAssetManager = ScreenAssetManager.GetSharedInstance();
		
		_inAppPurchaseHelper = InAppPurchaseHelper.GetSharedInstance();
		// make sure all the in-app informations are made available
		_inAppPurchaseHelper.GetAvailableInAppProducts();
		
		// add screen events
		_inAppPurchaseHelper.AddInAppProductTransactionCompletedEventHandler(InAppPurchaseHelper_InAppProductTransactionCompleted);
	}
	
	/// <summary>
	/// Releases the same screens and fonts that _Show loads and removes the handler that Start
	/// added.
	/// </summary>
	void OnDestroy()
	{
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon, false);
		
		_screenAssetManager.UnLoadAssetsForScreen(_dynamicLoadedScreen, false);
		
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow12);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaGold24);
		
		// remove handlers
		_inAppPurchaseHelper.RemoveInAppProductTransactionCompletedEventHandler(InAppPurchaseHelper_InAppProductTransactionCompleted);
	}
	
	#region ShopDialog_InAppPurchaseHelper_InAppProductTransactionCompleted
	/// <summary>
	/// Runs for every completed transaction, including ones for other products. Buttons and the
	/// coin label are refreshed regardless, but the sound and message play only when the
	/// transaction succeeded and its product identifier matches the item on screen.
	/// </summary>
	private void InAppPurchaseHelper_InAppProductTransactionCompleted(object sender, InAppTransactionEventArgs args)
	{
		UpdateShopItemButtons();
		
		// update in-app purchase button status
		UpdateInappButtonStatus();
		
		EagleCoinCount.text = _gameState.CurrentEagleProfile.Coins.ToString();
		
		if(args.Success)
		{
			// Any item that is not the coin multiplier is looked up here as a coin pack by its
			// CoinPackType.
			if(_eagleShopItemData.IsCoinMultiplier)
			{
				CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
				if(args.InAppTransaction.ProductIdentifier == coinMultiplierData.ProductIdentifier)
				{
					AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
					MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED COIN MULTIPLIER SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
				}
			}
			else
			{
				CoinPackData coinPackData = CoinPackDataHelper.GetItemData(_eagleShopItemData.CoinPackType);
				if(args.InAppTransaction.ProductIdentifier == coinPackData.ProductIdentifier)
				{
					AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);					
					MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED COINS SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Maps the category to its dynamically loaded screen, for example Helmets to
	/// EagleShopHelmetItem. It updates the coin label at once and leaves loading and display to the
	/// _Show coroutine.
	/// </summary>
	public void Show(EagleShopItemData eagleShopItemData)
	{
		_eagleShopItemData = eagleShopItemData;
		
		switch (_eagleShopItemData.EagleShopCategory) 
		{
		case EagleShopCategory.Armors:
			_dynamicLoadedScreen = UIScreen.EagleShopArmorItem;
			break;
		case EagleShopCategory.CoinPacks:
			_dynamicLoadedScreen = UIScreen.EagleShopCoinPacksItem;
			break;
		case EagleShopCategory.ExoWings:
			_dynamicLoadedScreen = UIScreen.EagleShopExoWingsItem;
			break;
		case EagleShopCategory.Helmets:
			_dynamicLoadedScreen = UIScreen.EagleShopHelmetItem;
			break;
		case EagleShopCategory.Items:
			_dynamicLoadedScreen = UIScreen.EagleShopMiscellaneousItem;
			break;
		case EagleShopCategory.Jetpacks:
			_dynamicLoadedScreen = UIScreen.EagleShopJectpackItem;
			break;
		case EagleShopCategory.MissileLaunchers:
			_dynamicLoadedScreen = UIScreen.EagleShopMissileLauncherItem;
			break;			
		}
		
		EagleCoinCount.text = _gameState.CurrentEagleProfile.Coins.ToString();
		StartCoroutine(_Show());
	}
	
	/// <summary>
	/// Delegates to _Hide, which clears _isActive before the reverse tween.
	/// </summary>
	public void Hide()
	{
		StartCoroutine(_Hide());
	}
	
	/// <summary>
	/// Clears _isActive before raising the event, so a second tap cannot raise it twice; it differs
	/// from CloseButtonClicked only in the Context string.
	/// </summary>
	public void BackButtonClicked()
	{
		if(!_isActive)
		{
			return;
		}
		
		_isActive = false;
		_screenDismissedEventArgs.Context = EagleShopScreenDismissedContext.Back.ToString();
		_screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopItemDetail;
		OnScreenDismissed(_screenDismissedEventArgs);
	}
	
	/// <summary>
	/// Same guard and flow as BackButtonClicked, with the Close context.
	/// </summary>
	public void CloseButtonClicked()
	{
		if(!_isActive)
		{
			return;
		}
		
		_isActive = false;
		_screenDismissedEventArgs.Context = EagleShopScreenDismissedContext.Close.ToString();
		_screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopItemDetail;
		OnScreenDismissed(_screenDismissedEventArgs);
	}
	
	/// <summary>
	/// Coin items are charged the truncated price. Each item kind is handled in its own if rather
	/// than an else-if chain, so every flag that is set runs its block. The label and buttons are
	/// refreshed at the end on every path that passes the coin check.
	/// </summary>
	public void BuyButtonClicked()
	{
		if(!_isActive)
		{
			return;
		}
		
		int currentShopItemPrice = (int)_shopItemPrice;
		
		// Coin packs and the multiplier cost real money, so they skip the coin balance check. For
		// example, with 120 coins and a price of 150, the alert is shown and nothing changes.
		if(!_eagleShopItemData.IsCoinPack && !_eagleShopItemData.IsCoinMultiplier)
		{
			if(_gameState.CurrentEagleProfile.Coins < currentShopItemPrice)
			{
				MessageDialogController.GetSharedInstance().ShowAlertMessage("YOU DON'T HAVE ENOUGH COINS. DO YOU WANT TO PURCHASE COINS ?", MessageDialogType.YesNo, MessageDialogContext.ShopItemBuyCoins);
				return;
			}
		}
		
		// An attachment is charged and added to the owned list without a confirmation message,
		// unlike the consumables below.
		if(_eagleShopItemData.IsEagleAttachment)
		{
			_gameState.CurrentEagleProfile.Coins -= currentShopItemPrice;
			_gameState.CurrentEagleProfile.Inventory.Attachments.Add(_eagleShopItemData.EagleAttachmentType);
			
			eagleShopDelegate.ProfileEagleUpdated();	
			
			AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
		}
		
		if(_eagleShopItemData.IsEnergyJuice)
		{
			_gameState.CurrentEagleProfile.Coins -= currentShopItemPrice;
			// _shopItemCount is 1 for energy juice, as set in LoadShopItemDetail.
			_gameState.CurrentEagleProfile.Inventory.EnergyJuice += _shopItemCount;
			
			eagleShopDelegate.ProfileEagleUpdated();	
			
			AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
			
			string itemName = EnergyJuiceDataHelper.GetItemData().Name;
			MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED " + itemName.ToUpper() + " SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		
		if(_eagleShopItemData.IsJetFuelPack)
		{
			_gameState.CurrentEagleProfile.Coins -= currentShopItemPrice;
			// Adds the pack's fuel count from JetFuelPackData; a pack of 5 adds 5.
			_gameState.CurrentEagleProfile.Inventory.JetpackFuel += _shopItemCount;
			
			eagleShopDelegate.ProfileEagleUpdated();	
			
			AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
			
			string itemName = JetFuelPackDataHelper.GetItemData(_eagleShopItemData.JetFuelPackType).Name;
			MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED " + itemName.ToUpper() + " SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		
		if(_eagleShopItemData.IsMissilePack)
		{
			_gameState.CurrentEagleProfile.Coins -= currentShopItemPrice;
			// Adds the pack's missile count, so a pack holding 10 missiles adds 10 to the
			// inventory.
			_gameState.CurrentEagleProfile.Inventory.Missiles += _shopItemCount;
			
			eagleShopDelegate.ProfileEagleUpdated();	
			
			AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
			
			string itemName = MissilePackDataHelper.GetItemData(_eagleShopItemData.MissilePackType).Name;
			MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED " + itemName.ToUpper() + " SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		
		if(_eagleShopItemData.IsCoinMagnetBooster)
		{
			_gameState.CurrentEagleProfile.Coins -= currentShopItemPrice;
			
			// Only levels 2 to 4 map to an inventory flag; the flag set here is what
			// UpdateShopItemButtons and the lock check in LoadShopItemDetail read.
			switch (_eagleShopItemData.CoinMagnetBoosterType)
			{
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel2:
				_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2 = true;
				break;
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel3:
				_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3 = true;
				break;
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel4:
				_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel4 = true;
				break;
			}
			
			eagleShopDelegate.ProfileEagleUpdated();	
			
			AudioController.GetSharedInstance().PlaySFX(SoundForPurchase, false);
			
			string itemName = CoinMagnetBoosterDataHelper.GetItemData(_eagleShopItemData.CoinMagnetBoosterType).Name;
			MessageDialogController.GetSharedInstance().ShowInfoMessage("PURCHASED " + itemName.ToUpper() + " SUCCESSFULLY.", MessageDialogType.Ok, MessageDialogContext.Info);
		}
		
		// handle coin packs
		if(_eagleShopItemData.IsCoinPack)
		{
			PurchaseCoinPack();
		}
		
		// handle coin multiplier
		if(_eagleShopItemData.IsCoinMultiplier)
		{
			PurchaseCoinMultiplier();
		}
		
		EagleCoinCount.text = _gameState.CurrentEagleProfile.Coins.ToString();
		UpdateShopItemButtons();
	}
	
	/// <summary>
	/// Use works only on items the player already holds, and UpdateShopItemButtons shows it only
	/// then; this method does not check ownership itself.
	/// </summary>
	public void UseButtonClicked()
	{
		if(!_isActive)
		{
			return;
		}
		
		if(_eagleShopItemData.IsEagleAttachment)
		{
			// Removes every active attachment that appears in the same category's full item list
			// before adding the chosen one, so at most one attachment per category is active.
			// Equipping helmet B while wearing helmet A removes A and adds B.
			switch (_eagleShopItemData.EagleShopCategory) 
			{
			case EagleShopCategory.Helmets:
		                Dictionary<EagleAttachmentType, HelmetData> allHelmats = HelmetDataHelper.GetItemList();
		                foreach(HelmetData item in allHelmats.Values)
				{
					if(_gameState.CurrentEagleProfile.ActiveAttachments.Contains(item.Type))
					{
						_gameState.CurrentEagleProfile.ActiveAttachments.Remove(item.Type);
					}
				}
				break;
			case EagleShopCategory.Armors:
		                Dictionary<EagleAttachmentType, ArmorData> allArmors = ArmorDataHelper.GetItemList();
		                foreach(ArmorData item in allArmors.Values)
				{
					if(_gameState.CurrentEagleProfile.ActiveAttachments.Contains(item.Type))
					{
						_gameState.CurrentEagleProfile.ActiveAttachments.Remove(item.Type);
					}
				}
				break;
			case EagleShopCategory.Jetpacks:
		                Dictionary<EagleAttachmentType, JetPackData> allJetPacks = JetPackDataHelper.GetItemList();
		                foreach(JetPackData item in allJetPacks.Values)
				{
					if(_gameState.CurrentEagleProfile.ActiveAttachments.Contains(item.Type))
					{
						_gameState.CurrentEagleProfile.ActiveAttachments.Remove(item.Type);
					}
				}
				break;
			case EagleShopCategory.MissileLaunchers:
		                Dictionary<EagleAttachmentType, MissileLauncherData> allMissileLaunchers = MissileLauncherDataHelper.GetItemList();
		                foreach(MissileLauncherData item in allMissileLaunchers.Values)
				{
					if(_gameState.CurrentEagleProfile.ActiveAttachments.Contains(item.Type))
					{
						_gameState.CurrentEagleProfile.ActiveAttachments.Remove(item.Type);
					}
				}
				break;
			case EagleShopCategory.ExoWings:
		                Dictionary<EagleAttachmentType, ExoWingsData> allExoWings = ExoWingsDataHelper.GetItemList();
		                foreach(ExoWingsData item in allExoWings.Values)
				{
					if(_gameState.CurrentEagleProfile.ActiveAttachments.Contains(item.Type))
					{
						_gameState.CurrentEagleProfile.ActiveAttachments.Remove(item.Type);
					}
				}
				break;
			}
			
			_gameState.CurrentEagleProfile.ActiveAttachments.Add(_eagleShopItemData.EagleAttachmentType);
			eagleShopDelegate.ProfileEagleUpdated();	
		}
		
		if(_eagleShopItemData.IsEnergyJuice)
		{
			// Juice is consumed only when energy is below the maximum; it then sets energy to the
			// maximum and uses one unit, so at full energy a tap does nothing.
			if(_gameState.CurrentEagleProfile.EnergyLevel < EagleEnergyTracker.kMaximumEagleEngeryLevel)
			{
				_gameState.CurrentEagleProfile.EnergyLevel = EagleEnergyTracker.kMaximumEagleEngeryLevel;
				_gameState.CurrentEagleProfile.Inventory.EnergyJuice--;
				eagleShopDelegate.ProfileEagleUpdated();	
			}
		}
		
		UpdateShopItemButtons();
	}
	
	/// <summary>
	/// Removes the attachment from the active list but keeps it owned, so UpdateShopItemButtons
	/// will offer Use again. The delegate is notified even for items that are not attachments.
	/// </summary>
	public void ShelveButtonClicked()
	{
		if(!_isActive)
		{
			return;
		}
		
		if(_eagleShopItemData.IsEagleAttachment)
		{
			_gameState.CurrentEagleProfile.ActiveAttachments.Remove(_eagleShopItemData.EagleAttachmentType);
		}
		
		eagleShopDelegate.ProfileEagleUpdated();	
		UpdateShopItemButtons();
	}
	
	/// <summary>
	/// The null check covers the case where nothing has subscribed.
	/// </summary>
	private void OnScreenDismissed(ScreenDismissedEventArgs args)
	{
		if(ScreenDismissed != null)
		{
			ScreenDismissed(this, args);
		}
	}
	
	/// <summary>
	/// Each asset coroutine is awaited in turn, so LoadShopItemDetail runs only after both screens
	/// have loaded. Input is enabled only after the tween's duration has passed, which is why
	/// _isActive is set last.
	/// </summary>
	private IEnumerator _Show()
	{
		// load all assets for the current screen
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(UIScreen.EagleShopCommon, 1, false));
		yield return StartCoroutine(_screenAssetManager.LoadAssetsForScreen(_dynamicLoadedScreen, 1, false));
		
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow12);
		_screenAssetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.LoadFont(ScreenFont.HelveticaGold24);
		
		// make sure in-app is available before we show the screen
		_inAppPurchaseHelper.CanMakeInAppPayments();
		
		LoadShopItemDetail();
		
		CurrentPanel.gameObject.SetActive(true);
		
		CurrentScreenAnimation.PlayForward();
		
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		
		
		_isActive = true;
	}
	
	/// <summary>
	/// _isActive is cleared first so taps during the reverse tween are ignored. Buttons are reset
	/// and assets released only once the tween duration has elapsed.
	/// </summary>
	private IEnumerator _Hide()
	{
		_isActive = false;
		
		CurrentScreenAnimation.PlayReverse();
		
		yield return new WaitForSeconds(CurrentScreenAnimation.duration);
		
		BuyBtn.SetActive(false);
		UseBtn.SetActive(false);		
		ShelveBtn.SetActive(false);
		CoinBuyBtn.SetActive(false);
		ItemPrice.gameObject.SetActive(false);
		
		CurrentPanel.gameObject.SetActive(false);
		
		// unload assets
		_screenAssetManager.UnLoadAssetsForScreen(UIScreen.EagleShopCommon, false);
		
		_screenAssetManager.UnLoadAssetsForScreen(_dynamicLoadedScreen, false);
		
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow12);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
		_screenAssetManager.UnLoadFont(ScreenFont.HelveticaGold24);
	}
	
	/// <summary>
	/// Sets price, count, sprite, name, description and unlock text for the current item, then
	/// decides the lock state. For level-gated items it compares the item's UnlockLevel with the
	/// profile's difficulty level cast to int: an UnlockLevel of 3 at difficulty 2 is locked, while
	/// 3 at 3 is open.
	/// </summary>
	private void LoadShopItemDetail()
	{
		bool isLocked = false;
		int currentDifficultyLevelIndex = (int)_gameState.CurrentEagleProfile.DifficultyLevel; 
		
		switch (_eagleShopItemData.EagleShopCategory) 
		{
		case EagleShopCategory.Items:
			ItemSprite.atlas = MiscellaneousItemAtlasRefference;
			
			// The item-kind checks are separate ifs, so if several flags were set, the last
			// matching block would set the final price and labels.
			if(_eagleShopItemData.IsEnergyJuice)
			{
				// details item data
				EnergyJuiceData energyJuiceData = EnergyJuiceDataHelper.GetItemData();
				_shopItemPrice = energyJuiceData.Price;
				_shopItemCount = 1;
				ItemSprite.spriteName = "EnergyJuice";
				ItemName.text = energyJuiceData.Name.ToUpper();
				ItemDetail.text = energyJuiceData.Description;
				UnLockLevel.text = "UnLocked At Lev " + energyJuiceData.UnlockLevel;
				
				if(energyJuiceData.UnlockLevel > currentDifficultyLevelIndex)	
				{
					isLocked = true;
				}
			}
			// Boosters are locked by prerequisite, not by level: level 3 needs level 2 owned and
			// level 4 needs level 3. Level 2 is never locked here, and its label reads "Required "
			// with an empty suffix.
			if(_eagleShopItemData.IsCoinMagnetBooster)
			{
				// details item data
				CoinMagnetBoosterData coinMagnetBoosterData = CoinMagnetBoosterDataHelper.GetItemData(_eagleShopItemData.CoinMagnetBoosterType);
				_shopItemPrice = coinMagnetBoosterData.Price;
				_shopItemCount = 1;
				ItemSprite.spriteName = coinMagnetBoosterData.Type.ToString();
				ItemName.text = coinMagnetBoosterData.Name.ToUpper();
				ItemDetail.text = coinMagnetBoosterData.Description;			
				
				string requiredMultiplier = string.Empty;
				switch (coinMagnetBoosterData.Type) 
				{
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel3:
					if(!_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2)
					{
						requiredMultiplier = "2X";
						isLocked = true;
					}
					break;
				case CoinMagnetBoosterType.CoinMagnetBoosterLevel4:
					if(!_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3)
					{
						requiredMultiplier = "3X";
						isLocked = true;
					}
					break;
				}
				UnLockLevel.text = "Required " + requiredMultiplier;
			}
			if(_eagleShopItemData.IsMissilePack)
			{
				// details item data
				MissilePackData missilePackData = MissilePackDataHelper.GetItemData(_eagleShopItemData.MissilePackType);
				_shopItemPrice = missilePackData.Price;
				_shopItemCount = missilePackData.Missiles;
				ItemSprite.spriteName = "MissilePack";
				ItemName.text = missilePackData.Name.ToUpper();
				ItemDetail.text = missilePackData.Description;	
				UnLockLevel.text = "UnLocked At Lev " + missilePackData.UnlockLevel.ToString();		
				
				if(missilePackData.UnlockLevel > currentDifficultyLevelIndex)	
				{
					isLocked = true;
				}
			}
			if(_eagleShopItemData.IsJetFuelPack)
			{
				// details item data
				JetFuelPackData jetFuelPackData = JetFuelPackDataHelper.GetItemData(_eagleShopItemData.JetFuelPackType);
				_shopItemPrice = jetFuelPackData.Price;
				_shopItemCount = jetFuelPackData.JetFuels;
				ItemSprite.spriteName = "JetFuelPack";
				ItemName.text = jetFuelPackData.Name.ToUpper();
				ItemDetail.text = jetFuelPackData.Description;			
				UnLockLevel.text = "UnLocked At Lev " + jetFuelPackData.UnlockLevel.ToString();			
				
				if(jetFuelPackData.UnlockLevel > currentDifficultyLevelIndex)	
				{
					isLocked = true;
				}
			}
			break;
		case EagleShopCategory.Helmets:
			ItemSprite.atlas = HelmatAtlasRefference;
			
			// details item data
			HelmetData helmetData = HelmetDataHelper.GetItemData(_eagleShopItemData.EagleAttachmentType);
			_shopItemPrice = helmetData.Price;
			_shopItemCount = 1;
			ItemSprite.spriteName = helmetData.Type.ToString();
			ItemName.text = helmetData.Name.ToUpper();
			ItemDetail.text = helmetData.Description;
			UnLockLevel.text = "UnLocked At Lev " + helmetData.UnlockLevel;
			
			if(helmetData.UnlockLevel > currentDifficultyLevelIndex)	
			{
				isLocked = true;
			}
			break;
		case EagleShopCategory.Armors:
			ItemSprite.atlas = ArmorAtlasRefference;
			
			// details item data
			ArmorData armorData = ArmorDataHelper.GetItemData(_eagleShopItemData.EagleAttachmentType);
			_shopItemPrice = armorData.Price;
			_shopItemCount = 1;
			ItemSprite.spriteName = armorData.Type.ToString();
			ItemName.text = armorData.Name.ToUpper();
			ItemDetail.text = armorData.Description;
			UnLockLevel.text = "UnLocked At Lev " + armorData.UnlockLevel;
			
			if(armorData.UnlockLevel > currentDifficultyLevelIndex)	
			{
				isLocked = true;
			}
			break;
		case EagleShopCategory.Jetpacks:
			ItemSprite.atlas = JetpackAtlasRefference;
			
			// details item data
			JetPackData jetPackData = JetPackDataHelper.GetItemData(_eagleShopItemData.EagleAttachmentType);
			_shopItemPrice = jetPackData.Price;
			_shopItemCount = 1;
			ItemSprite.spriteName = jetPackData.Type.ToString();
			ItemName.text = jetPackData.Name.ToUpper();
			ItemDetail.text = jetPackData.Description;
			UnLockLevel.text = "UnLocked At Lev " + jetPackData.UnlockLevel;		
			
			if(jetPackData.UnlockLevel > currentDifficultyLevelIndex)	
			{
				isLocked = true;
			}
			break;
		case EagleShopCategory.MissileLaunchers:
			ItemSprite.atlas = MissileLauncherAtlasRefference;
			
			// details item data
			MissileLauncherData missileLauncherData = MissileLauncherDataHelper.GetItemData(_eagleShopItemData.EagleAttachmentType);
			_shopItemPrice = missileLauncherData.Price;
			_shopItemCount = 1;
			ItemSprite.spriteName = missileLauncherData.Type.ToString();
			ItemName.text = missileLauncherData.Name.ToUpper();
			ItemDetail.text = missileLauncherData.Description;
			UnLockLevel.text = "UnLocked At Lev " + missileLauncherData.UnlockLevel;
			
			if(missileLauncherData.UnlockLevel > currentDifficultyLevelIndex)	
			{
				isLocked = true;
			}
			break;
		case EagleShopCategory.ExoWings:
			ItemSprite.atlas = ExoWingsAtlasRefference;
			
			// details item data
			ExoWingsData exoWingsData = ExoWingsDataHelper.GetItemData(_eagleShopItemData.EagleAttachmentType);
			_shopItemPrice = exoWingsData.Price;
			_shopItemCount = 1;
			ItemSprite.spriteName = exoWingsData.Type.ToString();
			ItemName.text = exoWingsData.Name.ToUpper();
			ItemDetail.text = exoWingsData.Description;
			UnLockLevel.text = "UnLocked At Lev " + exoWingsData.UnlockLevel;
			
			if(exoWingsData.UnlockLevel > currentDifficultyLevelIndex)	
			{
				isLocked = true;
			}
			break;
		// The coin-pack category never sets isLocked and does not write UnLockLevel, so the lock
		// indicator is always hidden for these items.
		case EagleShopCategory.CoinPacks:
			ItemSprite.atlas = CoinPacksAtlasRefference;
			
			// handle coin multiplier
			if(_eagleShopItemData.IsCoinMultiplier)
			{
				CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
				_shopItemPrice = coinMultiplierData.Price;
				_shopItemCount = 1;
				ItemSprite.spriteName = "CoinMultiplier";
				ItemName.text = coinMultiplierData.Name.ToUpper();			
				ItemDetail.text = coinMultiplierData.Description;	
			}
			else
			{
				// handle coin packs
				CoinPackData coinPackData = CoinPackDataHelper.GetItemData(_eagleShopItemData.CoinPackType);
				_shopItemPrice = coinPackData.Price;
				_shopItemCount = 1;
				ItemSprite.spriteName = "CoinsPack";
				ItemName.text = coinPackData.Name.ToUpper();			
				ItemDetail.text = coinPackData.Description;			
			}			
			break;
		}
		
		// Buttons are worked out before the lock is applied; the lock then affects only BuyBtn's
		// UIButton and leaves Use, Shelve and the coin-buy button untouched.
		UpdateShopItemButtons();
		
		// update in-app purchase button status
		if(_eagleShopItemData.IsCoinMultiplier || _eagleShopItemData.IsCoinPack)
		{
			UpdateInappButtonStatus();
		}
		
		// check if the item is locked
		if(isLocked)
		{
			UIButton buyBtnButton = BuyBtn.GetComponent<UIButton>();
			buyBtnButton.isEnabled = false; 
			Locked.SetActive(true);
		}
		else
		{
			UIButton buyBtnButton = BuyBtn.GetComponent<UIButton>();
			buyBtnButton.isEnabled = true; 
			Locked.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Starts with all four buttons and the price hidden, then enables them per item kind in
	/// independent ifs. Attachments show Buy with the price if not owned, Use if owned but
	/// inactive, and Shelve if active. Boosters show Buy only until owned, after which nothing is
	/// shown.
	/// </summary>
	private void UpdateShopItemButtons()
	{
		BuyBtn.SetActive(false);
		UseBtn.SetActive(false);
		ShelveBtn.SetActive(false);
		CoinBuyBtn.SetActive(false);
		ItemPrice.gameObject.SetActive(false);
		
		if(_eagleShopItemData.IsEagleAttachment)
		{
			// doesn't have it so buy stuff
			if(!_gameState.CurrentEagleProfile.Inventory.Attachments.Contains(_eagleShopItemData.EagleAttachmentType))
			{
				ItemPrice.text = ((int)_shopItemPrice).ToString();
				BuyBtn.SetActive(true);
				ItemPrice.gameObject.SetActive(true);
			}
			else
			{
				// check if use then use stuff else shelve the item
				if(!_gameState.CurrentEagleProfile.ActiveAttachments.Contains(_eagleShopItemData.EagleAttachmentType))
				{
					UseBtn.SetActive(true);
				}
				else
				{
					ShelveBtn.SetActive(true);
				}
			}
		}
		
		// An owned booster gets no button at all, since this code has nothing to use or shelve for
		// it.
		if(_eagleShopItemData.IsCoinMagnetBooster)
		{
			bool canUseBooster = false;
			
			switch (_eagleShopItemData.CoinMagnetBoosterType) 
			{
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel2:
				if(_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel2)
				{
					canUseBooster = true;
				}
				break;
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel3:
				if(_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel3)
				{
					canUseBooster = true;
				}
				break;
			case CoinMagnetBoosterType.CoinMagnetBoosterLevel4:
				if(_gameState.CurrentEagleProfile.Inventory.CoinMagnetLevel4)
				{
					canUseBooster = true;
				}
				break;
			}
			
			if(!canUseBooster)
			{
				ItemPrice.text = ((int)_shopItemPrice).ToString();
				BuyBtn.SetActive(true);
				ItemPrice.gameObject.SetActive(true);
			}
		}
		
		if(_eagleShopItemData.IsEnergyJuice)
		{ 
			// if the player already purchased the energy juice then no need to buy
			if(_gameState.CurrentEagleProfile.Inventory.EnergyJuice > 0)
			{
				UseBtn.SetActive(true);
			}
			else
			{
				ItemPrice.text = ((int)_shopItemPrice).ToString();
				BuyBtn.SetActive(true);
				ItemPrice.gameObject.SetActive(true);
			}
		}
		
		// Missile and fuel packs can be bought again at any time, so Buy always shows.
		if(_eagleShopItemData.IsMissilePack)
		{
			// force buy since you can replenish this item 
			ItemPrice.text = ((int)_shopItemPrice).ToString();
			BuyBtn.SetActive(true);
			ItemPrice.gameObject.SetActive(true);
		}
		
		if(_eagleShopItemData.IsJetFuelPack)
		{
			// force buy since you can replenish this item 
			ItemPrice.text = ((int)_shopItemPrice).ToString();
			BuyBtn.SetActive(true);
			ItemPrice.gameObject.SetActive(true);
		}
		
		if(_eagleShopItemData.IsCoinMultiplier)
		{
			// Shown with a dollar price until the profile's CoinMultiplier flag is set, after
			// which no button appears.
			if(!_gameState.CurrentEagleProfile.Inventory.CoinMultiplier)
			{
				// The "0.00" format pads to two decimals, so 2 shows as "$ 2.00" and 0.99 as "$
				// 0.99".
				ItemPrice.text = "$ " + _shopItemPrice.ToString("0.00");
				CoinBuyBtn.SetActive(true);
				ItemPrice.gameObject.SetActive(true);
			}
		}
		
		if(_eagleShopItemData.IsCoinPack)
		{
			// force buy since you can replenish this item 
			ItemPrice.text = "$ " + _shopItemPrice.ToString("0.00");
			CoinBuyBtn.SetActive(true);
			ItemPrice.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Disables the coin-buy button before starting the purchase, so a second tap cannot start
	/// another purchase while one is pending. UpdateInappButtonStatus re-enables it once the stored
	/// status no longer shows a payment in progress.
	/// </summary>
	private void PurchaseCoinPack()
	{
		CoinPackData coinPackData = CoinPackDataHelper.GetItemData(_eagleShopItemData.CoinPackType);
		
		// immediately disable the button
		EanableCoinPackBuyButton(false);
		_inAppPurchaseHelper.PurchaseProductPack(coinPackData.ProductIdentifier);
	}
	
	/// <summary>
	/// Same flow as PurchaseCoinPack, using the multiplier's product identifier.
	/// </summary>
	private void PurchaseCoinMultiplier()
	{
		CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
		
		// immediately disable the button
		EanableCoinPackBuyButton(false);
		_inAppPurchaseHelper.PurchaseProductPack(coinMultiplierData.ProductIdentifier);
	}

	/// <summary>
	/// Picks the product identifier for the item on screen; anything other than the multiplier is
	/// treated as a coin pack. It passes a status with PaymentInProgress false to
	/// PersistenceManager and uses the returned record to enable or disable the coin-buy button.
	/// </summary>
	private void UpdateInappButtonStatus()
	{
		string currentProductIdentifier = string.Empty;
		
		// handle coin multiplier
		if(_eagleShopItemData.IsCoinMultiplier)
		{
			CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
			currentProductIdentifier = coinMultiplierData.ProductIdentifier;
		}
		else
		{
			// handle coin packs
			CoinPackData coinPackData = CoinPackDataHelper.GetItemData(_eagleShopItemData.CoinPackType);
			currentProductIdentifier = coinPackData.ProductIdentifier;
		}
		
		InAppPaymentStatusData inAppPaymentStatusData = new InAppPaymentStatusData();
		inAppPaymentStatusData.ProductIdentifier = currentProductIdentifier;
		inAppPaymentStatusData.PaymentInProgress = false;
		inAppPaymentStatusData = PersistenceManager.GetInAppPaymentStatus(inAppPaymentStatusData);
		
		if(inAppPaymentStatusData.PaymentInProgress == true)
		{
			EanableCoinPackBuyButton(false);
		}
		else
		{
			EanableCoinPackBuyButton(true);
		}
	}
	
	/// <summary>
	/// The button's UIButton state and the overlay are always set as opposites: enabled hides the
	/// overlay, disabled shows it.
	/// </summary>
	private void EanableCoinPackBuyButton(bool enabled)
	{
		if(enabled)
		{
			CoinBuyBtn.GetComponent<UIButton>().isEnabled = true;
			CoinBuyButtonOverlay.SetActive(false);
		}
		else
		{
			CoinBuyBtn.GetComponent<UIButton>().isEnabled = false;
			CoinBuyButtonOverlay.SetActive(true);
		}
	}
}
