/*
 * One tappable shop entry, which holds inspector-assigned labels and panels for locked and
 * unlocked display plus the item's EagleShopItemData. When it is tapped, EagleShopItemSelected
 * raises ItemSelected with a field-by-field copy of that data. Listeners therefore get a separate
 * object rather than the ItemData instance itself.
 */
using UnityEngine;
using System;

public class EagleShopItem : MonoBehaviour
{
    public UISprite ItemSprite;
    
    // Locked Details
	public GameObject LockedDetails;
	public GameObject UnLockedDetails;
	public GameObject UnLockedBG;
	public GameObject CoinUnLockedBG;
	
    public UILabel LockedItemName;
    public UILabel UnLockedItemName;
    public UILabel LockedCoinValue;
    public UILabel UnLockedCoinValue;
    public UILabel LockedLevel;
    public GameObject PurchasedStatus;
    public GameObject UsageDetails;
	public UILabel UsageCountBalance;

    public EagleShopItemData ItemData;
    /// <summary>
    /// A stored flag only; nothing in this class reads it.
    /// </summary>
    private bool isLocked;

    public event EventHandler<EagleShopItemDataEventArgs> ItemSelected;

    public bool IsLocked
    {
        get { return this.isLocked;}
        set{ this.isLocked = value;}
    }
    

    protected void OnItemSelected(EagleShopItemDataEventArgs args)
    {
        if (ItemSelected != null)
        {
            ItemSelected(this, args);
        }
    }
    
  
   /// <summary>
   /// Fills the EagleShopItemData that the args constructor already created. Fields are copied one
   /// at a time, so a field added to EagleShopItemData is not passed on unless it is also copied
   /// here.
   /// </summary>
   public  void EagleShopItemSelected ()
    {
        EagleShopItemDataEventArgs eagleShopItemDataEventArgs = new EagleShopItemDataEventArgs();
		eagleShopItemDataEventArgs.EagleShopItemData.IsEagleAttachment = this.ItemData.IsEagleAttachment;
		eagleShopItemDataEventArgs.EagleShopItemData.EagleAttachmentType = this.ItemData.EagleAttachmentType;
		eagleShopItemDataEventArgs.EagleShopItemData.IsCoinPack = this.ItemData.IsCoinPack;
		eagleShopItemDataEventArgs.EagleShopItemData.CoinPackType = this.ItemData.CoinPackType;
		eagleShopItemDataEventArgs.EagleShopItemData.IsCoinMultiplier = this.ItemData.IsCoinMultiplier;
		eagleShopItemDataEventArgs.EagleShopItemData.IsMissilePack = this.ItemData.IsMissilePack;
		eagleShopItemDataEventArgs.EagleShopItemData.MissilePackType = this.ItemData.MissilePackType;
		eagleShopItemDataEventArgs.EagleShopItemData.IsJetFuelPack = this.ItemData.IsJetFuelPack;
		eagleShopItemDataEventArgs.EagleShopItemData.JetFuelPackType = this.ItemData.JetFuelPackType;
		eagleShopItemDataEventArgs.EagleShopItemData.IsCoinMagnetBooster = this.ItemData.IsCoinMagnetBooster;
		eagleShopItemDataEventArgs.EagleShopItemData.CoinMagnetBoosterType = this.ItemData.CoinMagnetBoosterType;
		eagleShopItemDataEventArgs.EagleShopItemData.IsEnergyJuice = this.ItemData.IsEnergyJuice;
		eagleShopItemDataEventArgs.EagleShopItemData.IsFitnessBooster = this.ItemData.IsFitnessBooster;
		eagleShopItemDataEventArgs.EagleShopItemData.EagleShopCategory = this.ItemData.EagleShopCategory;
		
        OnItemSelected(eagleShopItemDataEventArgs);
    }
   
}
