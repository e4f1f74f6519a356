/*
 * Coordinates the three shop screens as a navigation stack: category list, item list and item
 * details. Start registers this controller as each child's delegate and listens to their
 * ScreenDismissed events. A child's selection therefore arrives here and hides one screen while
 * showing the next, and the chosen category and item are kept for Back navigation. Close from any
 * screen is passed up to the parent through this controller's own ScreenDismissed, while profile
 * updates and the earn-coins option go up as separate events.
 */
using System;
using UnityEngine;

public class EagleShopController : MonoBehaviour, IEagleShopDelegate
{
	public  EagleShopCategoryListController EagleShopCategoryListController;
	public  EagleShopItemListController EagleShopItemListController;
	public  EagleShopItemDetailsController EagleShopItemDetailsController;

	/// <summary>
	/// Kept so that Back from item details can reopen the item list for the same category.
	/// </summary>
	private EagleShopCategory _selectedEagleShopCategory;
	private EagleShopItemData _selectedEagleShopItemData;
	
    public event EventHandler<ScreenDismissedEventArgs> ScreenDismissed;
    public event EventHandler<EagleProfileUpdatedEventArgs> EagleProfileUpdated;
    public event EventHandler<EventArgs> EarnCoinsSelected;
	
	/// <summary>
	/// The wiring happens in Start, so the children must not report selections or dismissals before
	/// it has run.
	/// </summary>
	void Start()
	{
		this.EagleShopItemListController.EagleShopDelegate = this;
		this.EagleShopCategoryListController.EagleShopDelegate = this;
		this.EagleShopItemDetailsController.EagleShopDelegate = this;

		this.EagleShopCategoryListController.ScreenDismissed += new EventHandler<ScreenDismissedEventArgs>(this.HandleScreenDismissed);
		this.EagleShopItemListController.ScreenDismissed += new EventHandler<ScreenDismissedEventArgs>(this.HandleScreenDismissed);
		this.EagleShopItemDetailsController.ScreenDismissed += new EventHandler<ScreenDismissedEventArgs>(this.HandleScreenDismissed);
	}
	
	/// <summary>
	/// Reads the profile from the shared game state when called, rather than taking one as a
	/// parameter.
	/// </summary>
	public void ProfileEagleUpdated()
	{
		EagleProfileUpdatedEventArgs eagleProfileUpdatedEventArgs = new EagleProfileUpdatedEventArgs();
		eagleProfileUpdatedEventArgs.EagleProfile = AppController.GetSharedInstance().GameState.CurrentEagleProfile;
		this.OnEagleProfileUpdated(eagleProfileUpdatedEventArgs);
	}
	
	/// <summary>
	/// Hide only starts a coroutine on the category screen, so its fade-out and the item list's
	/// show run at the same time.
	/// </summary>
	public void EagleShopCategorySelected(EagleShopCategory eagleShopCategory)
	{
		_selectedEagleShopCategory = eagleShopCategory;
		this.EagleShopCategoryListController.Hide();
		this.EagleShopItemListController.Show(_selectedEagleShopCategory);
    }

	public void EagleShopItemSelected(EagleShopItemData eagleShopItemData)
	{
		_selectedEagleShopItemData = eagleShopItemData;
		this.EagleShopItemListController.Hide();
		this.EagleShopItemDetailsController.Show(_selectedEagleShopItemData);
    }

	public void EarnCoinsOptionSelected()
	{
        this.OnEarnCoinsSelected(EventArgs.Empty);
    }

	public void Show()
	{
		this.EagleShopCategoryListController.Show();
	}
	
	/// <summary>
	/// An entry point that skips the category screen and opens the item list directly; Back from
	/// there still shows the category list.
	/// </summary>
	public void Show(EagleShopCategory eagleShopCategory)
	{
		_selectedEagleShopCategory = eagleShopCategory;
		this.EagleShopItemListController.Show(_selectedEagleShopCategory);
	}
	
	/// <summary>
	/// ScreenItem values other than the three shop screens are ignored.
	/// </summary>
	public void Hide(ScreenItem screen)
	{
		switch (screen) 
		{
			case ScreenItem.EagleShopCategory:
				this.EagleShopCategoryListController.Hide();
				break;
			case ScreenItem.EagleShopItem:
				this.EagleShopItemListController.Hide();
				break;
			case ScreenItem.EagleShopItemDetail:
				this.EagleShopItemDetailsController.Hide();
				break;
		}
	}
	
	private void OnScreenDismissed(ScreenDismissedEventArgs args)
	{
		if (this.ScreenDismissed != null)
		{
			this.ScreenDismissed(this, args);
		}
	}
	
	private void OnEagleProfileUpdated(EagleProfileUpdatedEventArgs args)
	{
		if (this.EagleProfileUpdated != null)
		{
			this.EagleProfileUpdated(this, args);
		}
	}
	
	private void OnEarnCoinsSelected(EventArgs args)
	{
		if (this.EarnCoinsSelected != null)
		{
			this.EarnCoinsSelected(this, args);
		}
	}
	
    /// <summary>
    /// Back moves one level up: from the item list to the categories, and from details to the item
    /// list for _selectedEagleShopCategory. Close is forwarded in a fresh args object that keeps
    /// the ScreenItem but leaves Context unset. The category screen has no Back case, and any other
    /// context or screen item is dropped.
    /// </summary>
    private void HandleScreenDismissed(object sender, ScreenDismissedEventArgs eventArgs)
    {
        switch (eventArgs.ScreenItem)
        {
            case ScreenItem.EagleShopCategory :  
            if (eventArgs.Context == EagleShopScreenDismissedContext.Close.ToString())
            {
                // forward screen dismissed event to parent screen
                ScreenDismissedEventArgs screenDismissedEventArgs = new ScreenDismissedEventArgs();
                screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopCategory;
                this.OnScreenDismissed(screenDismissedEventArgs);
                
            }
            break;
            case ScreenItem.EagleShopItem:
            if (eventArgs.Context == EagleShopScreenDismissedContext.Back.ToString())
            {
                // show Eagle Shop Category
                this.EagleShopCategoryListController.Show();
                // hide Eagle Shop Item
				this.EagleShopItemListController.Hide();
            }

            if (eventArgs.Context == EagleShopScreenDismissedContext.Close.ToString())
            {
                // forward screen dismissed event to parent screen
                ScreenDismissedEventArgs screenDismissedEventArgs = new ScreenDismissedEventArgs();
                screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopItem;
                this.OnScreenDismissed(screenDismissedEventArgs);
                
            }
            break;
            case ScreenItem.EagleShopItemDetail:
            if (eventArgs.Context == EagleShopScreenDismissedContext.Back.ToString())
            {
                // hide Eagle Shop Item Detail
                this.EagleShopItemDetailsController.Hide();
                // show Eagle Shop Item List
                this.EagleShopItemListController.Show(_selectedEagleShopCategory);
            }

            if (eventArgs.Context == EagleShopScreenDismissedContext.Close.ToString())
            {
                // forward screen dismissed event to parent screen
                ScreenDismissedEventArgs screenDismissedEventArgs = new ScreenDismissedEventArgs();
                screenDismissedEventArgs.ScreenItem = ScreenItem.EagleShopItemDetail;
                this.OnScreenDismissed(screenDismissedEventArgs);
                
            }

            break;
        }
    }
}
