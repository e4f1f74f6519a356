/*
 * Connects Unity to an Android Java billing plugin. The public methods create plugin objects and
 * call Java methods by name. Results come back later as JSON strings to the public callback
 * methods, which parse them with LitJson, update shared state and raise C# events. Awake builds
 * the product lists that incoming product identifiers are checked against. Start registers the
 * Java transaction callback. OnCanMakePaymentsComplete must report "true", after a call to
 * CanMakeInAppPayments, before PurchaseProductPack will reach the store.
 * GetAvailableInAppProductsStatus and a timeout coroutine together keep only one product request
 * in flight.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

#region NS classes

#region InAppTransactionData
/// <summary>
/// Class that gets updated whenever an in-app product is purchased through In-App billing
/// </summary>
public class InAppTransactionData
{
	/// <summary>
	/// Backing fields are filled one by one from the parsed transaction JSON in
	/// OnInAppTransactionComplete.
	/// </summary>
	private string _orderIdentifier;
	private string _productIdentifier;
	private string _purchaseTime;
	private int _purchaseState;
	private string _developerPayload;
	private string _notificationIdentifier;
	/// <summary>
	/// Passed back to the plugin's finishTransaction together with the product identifier when a
	/// consumable purchase is finished.
	/// </summary>
	private int _startId;
	
	public string OrderIdentifier {
		get { return _orderIdentifier; }
		set { this._orderIdentifier = value; }
	}
	
	public string ProductIdentifier {
		get { return _productIdentifier; }
		set { this._productIdentifier = value; }
	}
	
	public string PurchaseTime {
		get { return _purchaseTime; }
		set { this._purchaseTime = value; }
	}
	
	public int PurchaseState {
		get { return _purchaseState; }
		set { this._purchaseState = value; }
	}
	
	public string DeveloperPayload {
		get { return _developerPayload; }
		set { this._developerPayload = value; }
	}
	
	public string NotificationIdentifier {
		get { return _notificationIdentifier; }
		set { this._notificationIdentifier = value; }
	}	
	
	public int StartId {
		get { return _startId; }
		set { this._startId = value; }	
	}	
}
#endregion


#region InAppTransactionEventArgs
/// <summary>
/// Event arguments for whenever the In-App transaction was completed.
/// </summary>
public class InAppTransactionEventArgs : EventArgs
{
	/// <summary>
	/// Success comes from the JSON IsSuccess flag and can be false even when InAppTransaction is
	/// filled.
	/// </summary>
	private bool _success;
	private InAppTransactionData _inAppTransactionData;
	
	public InAppTransactionData InAppTransaction {
		get { return _inAppTransactionData; }
		set { this._inAppTransactionData = value; }
	}
	
	public bool Success {
		get { return _success; }
		set { this._success = value; }
	}
}
#endregion


#region PaymentStatusData
public class PaymentStatusData
{
	private string _productIdentifier;
	private bool _paymentInProgress;
	
	/// <summary>
	/// Defaults to an empty identifier and no payment in progress.
	/// </summary>
	public PaymentStatusData(){
		_productIdentifier = string.Empty;
		_paymentInProgress = false;
	}
	
	public string ProductIdentifier {
		get { return _productIdentifier; }
		set { this._productIdentifier = value; }
	}
	
	public bool PaymentInProgress {
		get { return _paymentInProgress; }
		set { this._paymentInProgress = value; }
	}	
}
#endregion

#endregion
/// <summary>
/// In app purchase helper.
/// </summary>
public class InAppPurchaseHelper : MonoBehaviour
{
	/// <summary>
	/// Seconds that TimeOutCheck waits before it treats a product request as timed out.
	/// </summary>
	public const int kInAppCallTimeout = 20;
	#region Android constants
	/// <summary>
	/// Prefix for the fully qualified Java class names that are passed to AndroidJavaObject.
	/// </summary>
	public const string kAndroidNameSpace = "com.zalvavo.insaneeagles";
	
	#endregion
	
	#region Events
	public event GetAvailableInAppProductsCompletedEventHandler GetAvailableInAppProductsCompleted;
	public event InAppProductTransactionCompletedEventHandler InAppProductTransactionCompleted;
	public event GetPendingTransactionsCompletedEventHandler GetPendingTransactionCompleted;
	public event AllPurchasesRestoredEventHandler AllPurchasesRestored;
	#endregion
	
	#region Private properties
	/// <summary>
	/// Holds every product the game sells: each coin pack identifier plus the coin multiplier
	/// identifier. Store results are filtered against it.
	/// </summary>
	private List<string> _inAppProducts;  // in-app product identifiers is stored in this list
	/// <summary>
	/// Filled only by OnLoadInAppProducts, so it stays empty until the store has answered.
	/// </summary>
	private List<string> _validInAppProducts;
	/// <summary>
	/// Holds only the coin multiplier identifier. Products in this list are never sent to
	/// finishTransaction.
	/// </summary>
	private List<string> _nonConsumableInAppProducts;
	/// <summary>
	/// Set in Awake, so GetSharedInstance returns null until this component has woken.
	/// </summary>
	private static InAppPurchaseHelper _sharedInstance; // singleton implementation
	/// <summary>
	/// Stays false until OnCanMakePaymentsComplete receives exactly "true". PurchaseProductPack
	/// refuses to buy while it is false.
	/// </summary>
	private bool _isInAppBillingSetup;
	/// <summary>
	/// Kept so that OnLoadInAppProducts can stop the pending timeout when the store answers in
	/// time.
	/// </summary>
	private IEnumerator _timeOutCheckRoutine;
	#endregion
	
	#region Public properties
	
	/// <summary>
	/// Drives GetAvailableInAppProducts: InProgress blocks a second request, and Success with a
	/// non-empty list serves the cached list.
	/// </summary>
	public InAppPurchaseCallStatus GetAvailableInAppProductsStatus;
	#endregion

	
	private void Start() 
	{
		// this is done to activate the callbacks register within the Java run time before performing an in-app product transaction
		AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
		pluginClass.Call("registerInAppTransactionCallback");			
	}
	
	
	private void Awake()
	{
		// The object survives scene loads, so the singleton and its cached product lists persist.
		DontDestroyOnLoad(this);
		InAppPurchaseHelper._sharedInstance = this;
		this._inAppProducts = new List<string>();
		// Every coin pack's identifier is added, followed by the single multiplier identifier.
		foreach (CoinPackData item in CoinPackDataHelper.GetItemList().Values){
			this._inAppProducts.Add(item.ProductIdentifier);
		}
		CoinMultiplierData coinMultiplierData = CoinMultiplierDataHelper.GetItemData();
		this._inAppProducts.Add(coinMultiplierData.ProductIdentifier);
		
		this._nonConsumableInAppProducts = new List<string>();
		this._nonConsumableInAppProducts.Add(coinMultiplierData.ProductIdentifier);
		
		this._validInAppProducts = new List<string>();
	}
	
	#region public methods

	#region Buy products
	/// <summary>
	/// Purchases the product pack.
	/// </summary>
	/// <param name='productIdentifier'>
	/// Product identifier. (this is the SKU string that is used to identify this product in Google Play Store
	/// </param>
	public void PurchaseProductPack(string productIdentifier)
	{
		// No connection shows an alert and stops; the billing check comes second.
		if (Application.internetReachability == NetworkReachability.NotReachable){
			MessageDialogController.GetSharedInstance().ShowAlertMessage("INTERNET CONNECTION NOT FOUND", MessageDialogType.Ok, MessageDialogContext.InappInternetNotFound);
		} else {
			if (!this._isInAppBillingSetup){
				MessageDialogController.GetSharedInstance().ShowAlertMessage("IN APP BILLING NOT SETUP", MessageDialogType.Ok, MessageDialogContext.InappBillingNotSetup);
			} else 
			{	
				// The purchase is recorded as in progress before the store call.
				// OnInAppTransactionComplete later saves the same product with PaymentInProgress
				// false.
				PersistenceManager.SaveInAppPaymentStatus(new InAppPaymentStatusData(){ProductIdentifier = productIdentifier, PaymentInProgress = true});	
				PurchaseInAppProductFromAppStore(productIdentifier);
			}
		}	
	}
	#endregion
	
	public static InAppPurchaseHelper GetSharedInstance()
	{
		return InAppPurchaseHelper._sharedInstance;
	}

	/// <summary>
	/// Purchases the in app product from app store.
	/// </summary>
	/// <param name='productIdentifier'>
	/// Product identifier.
	/// </param>
	private void PurchaseInAppProductFromAppStore(string productIdentifier)
	{
		// A null identifier is dropped with no alert and no event, while the in-progress status
		// saved by PurchaseProductPack stays.
		if (productIdentifier != null)
		{
			
			AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
			pluginClass.Call("purchaseInAppProductsFromStore", productIdentifier);
		}	
	}
	
	/// <summary>
	/// Determines whether this player can make in app payments.
	/// </summary>
	public void CanMakeInAppPayments()
	{
		AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
		// The answer arrives asynchronously in OnCanMakePaymentsComplete as a string.
		pluginClass.Call("canMakePayments");
	}

	/// <summary>
	/// Obtains from an in-app products from Google Play store.
	/// </summary>
	public void GetAvailableInAppProducts()
	{
		// Returning here raises no event. The listener is served when the running request
		// completes or times out.
		if (this.GetAvailableInAppProductsStatus == InAppPurchaseCallStatus.InProgress)
		{
			// a call to get the in-app products is already in progress, don't start another.
			return;
		}
		else if (this.GetAvailableInAppProductsStatus == InAppPurchaseCallStatus.Success && this._validInAppProducts.Count > 0)
		{
			// the request was previously made and was successful and the product list was obtained
			GetAvailableInAppProductsEventArgs eventArgs = new GetAvailableInAppProductsEventArgs();
			// A cached answer is replayed as a fresh event without calling the store. A Success
			// result with zero valid products falls through and refetches.
			eventArgs.InAppProducts = this._validInAppProducts.ToArray();
			eventArgs.Result = InAppPurchaseCallStatus.Success;
			OnGetAvailableInAppProductsCompleted(eventArgs);
		}
		else		
		{
			// get the available in-app products 
			this.GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.InProgress;
			// The timeout is started before the Java call, so it runs even if the plugin never
			// calls back.
			this._timeOutCheckRoutine = TimeOutCheck(InAppPurchaseCallType.GetAvailableInAppProducts);
			StartCoroutine(this._timeOutCheckRoutine);
	
			AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
			pluginClass.Call("getAllProducts");
		}
	}
	
	public void RestoreAllPurchases()
	{
		AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
		// The result returns through OnRestoredPurchases, which raises AllPurchasesRestored.
		pluginClass.Call("RestorePurchases");
	}
	
#region Event publishing methods
	
	public void AddGetAvailableInAppProductsCompletedEventHandler(GetAvailableInAppProductsCompletedEventHandler handler)
	{
			this.GetAvailableInAppProductsCompleted += handler;
	}
	
	public void RemoveGetAvailableInAppProductsCompletedEventHandler(GetAvailableInAppProductsCompletedEventHandler handler)
	{
		this.GetAvailableInAppProductsCompleted -= handler;
	}		
	
	public void AddInAppProductTransactionCompletedEventHandler(InAppProductTransactionCompletedEventHandler handler)
	{
		this.InAppProductTransactionCompleted += handler;
	}
	
	public void RemoveInAppProductTransactionCompletedEventHandler(InAppProductTransactionCompletedEventHandler handler)
	{
			this.InAppProductTransactionCompleted -= handler;
	}
	
	public void AddAllPurchasesRestoredEventHandler(AllPurchasesRestoredEventHandler handler)
	{
		this.AllPurchasesRestored += handler;
	}
	
	public void RemoveAllPurchasesRestoredEventHandler(AllPurchasesRestoredEventHandler handler)
	{
		this.AllPurchasesRestored -= handler;
	}
	
	protected void OnGetAvailableInAppProductsCompleted(GetAvailableInAppProductsEventArgs args)
	{
		// The null check avoids raising an event that has no subscribers; the other two On methods
		// follow the same pattern.
		if (this.GetAvailableInAppProductsCompleted != null)
		{
			this.GetAvailableInAppProductsCompleted(this, args);			
		}
	}

	protected void OnInAppProductTransactionCompleted(InAppTransactionEventArgs args)
	{
		if (this.InAppProductTransactionCompleted != null)
		{
			this.InAppProductTransactionCompleted(this, args);			
		}
	}
	
	protected void OnAllPurchasesRestored(AllPurchasesRestoredEventArgs args)
	{
		if (this.AllPurchasesRestored != null)
		{
			this.AllPurchasesRestored(this, args);			
		}
	}

	#endregion

	#endregion

	#region private methods
	/// <summary>
	/// Waits kInAppCallTimeout seconds (20) and then acts only for GetAvailableInAppProducts. If
	/// the status is still not Success, it becomes TimedOut and listeners receive a null product
	/// array.
	/// </summary>
	private IEnumerator TimeOutCheck(InAppPurchaseCallType callType)
	{
		yield return new WaitForSeconds(kInAppCallTimeout);
		switch(callType)
		{
		case InAppPurchaseCallType.GetAvailableInAppProducts:
			if (this.GetAvailableInAppProductsStatus != InAppPurchaseCallStatus.Success){
				this.GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.TimedOut;
				GetAvailableInAppProductsEventArgs args = new GetAvailableInAppProductsEventArgs();
				args.InAppProducts = null;
				args.Result = InAppPurchaseCallStatus.TimedOut;
				OnGetAvailableInAppProductsCompleted(args);
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns true only for a non-empty identifier found in _inAppProducts. For example, null, ""
	/// or an identifier that is not sold by the game all return false.
	/// </summary>
	private bool IsSupportedInAppProduct(string productIdentifier)
	{
		if (!((string.IsNullOrEmpty(productIdentifier)) || (!this._inAppProducts.Contains(productIdentifier))))
		{ 
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Same test as IsSupportedInAppProduct, but against the non-consumable list only.
	/// </summary>
	private bool IsNonConsumableInAppProduct(string productIdentifier)
	{
		if (!((string.IsNullOrEmpty(productIdentifier)) || (!this._nonConsumableInAppProducts.Contains(productIdentifier))))
		{
			return true;
		} else {
			return false;
		}
	}
	#endregion
		
#region Callbacks
	public void OnCanMakePaymentsComplete(string canMakePayment)
	{
		// The comparison is case-sensitive, so "True", null or any other value leaves billing
		// marked as not set up.
		if (string.Compare(canMakePayment, "true") == 0)
		{
			this._isInAppBillingSetup = true;
		} else 
		{
			this._isInAppBillingSetup = false;
		}
	}

	public void OnLoadInAppProducts(string inAppProductsListJson)
	{
		// Stopping the timeout first keeps TimeOutCheck from raising a second, TimedOut event
		// after this answer.
		if (this._timeOutCheckRoutine != null)
		{
			StopCoroutine(this._timeOutCheckRoutine);
			this._timeOutCheckRoutine = null;
		}
		
		InAppProductListJson json = JsonMapper.ToObject<InAppProductListJson>(inAppProductsListJson);
		if (json.IsSuccess){
			GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.Success;
		}else{
			GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.Failed;
		}
		// The cache is rebuilt on every answer, including failed ones, so earlier valid products
		// are dropped.
		this._validInAppProducts.Clear();
		if (json.AvailableProducts != null){
			foreach (string availableProduct in json.AvailableProducts){
				// Unknown identifiers are filtered out. For example, a store list of two coin
				// packs plus one unknown identifier leaves a cached array of two.
				if (IsSupportedInAppProduct(availableProduct)){
					this._validInAppProducts.Add(availableProduct);
				}
			}
		}
		GetAvailableInAppProductsEventArgs args = new GetAvailableInAppProductsEventArgs();
		args.InAppProducts = this._validInAppProducts.ToArray();
		// Listeners receive the filtered array even on failure, and the Result tells them which
		// case applies.
		if (json.IsSuccess){
			args.Result = InAppPurchaseCallStatus.Success;
		}else{
			args.Result = InAppPurchaseCallStatus.Failed;
		}
		OnGetAvailableInAppProductsCompleted(args);
	}
	
	public void OnRestoredPurchases(string inAppRestoredPurchasesJson)
	{
		Debug.Log("Callback to Unity -> OnRestoredPurchases");
		
		InAppRestoredProductsJson json = JsonMapper.ToObject<InAppRestoredProductsJson>(inAppRestoredPurchasesJson);
		// A null parse raises no event, so restore listeners get no answer in that case.
		if (json != null)
		{
			AllPurchasesRestoredEventArgs eventArgs = new AllPurchasesRestoredEventArgs();
			eventArgs.Success = json.IsSuccess;
			eventArgs.RestoredProducts = json.RestoredProducts;
			OnAllPurchasesRestored(eventArgs);
		}
	}
	
	/// <summary>
	/// Turns a store transaction JSON into InAppTransactionData, clears the saved in-progress
	/// status, and raises InAppProductTransactionCompleted. A successful purchase is reported only
	/// once per order, checked against the plugin's transaction store. Consumables are then
	/// finished with the plugin.
	/// </summary>
	public void OnInAppTransactionComplete(string inAppTransactionResult)
	{
		InAppTransactionDataJson inAppTransactionDataJson = JsonMapper.ToObject<InAppTransactionDataJson>(inAppTransactionResult);
		if (inAppTransactionDataJson != null)
		{
			InAppTransactionData inAppTransactionData = new InAppTransactionData();
			inAppTransactionData.OrderIdentifier = inAppTransactionDataJson.OrderIdentifier;
			inAppTransactionData.ProductIdentifier = inAppTransactionDataJson.ProductIdentifier;
			inAppTransactionData.PurchaseTime = inAppTransactionDataJson.PurchaseTime;
			inAppTransactionData.PurchaseState = inAppTransactionDataJson.PurchaseState;
			inAppTransactionData.DeveloperPayload = inAppTransactionDataJson.DeveloperPayload;
			inAppTransactionData.NotificationIdentifier = inAppTransactionDataJson.NotificationIdentifier;
			inAppTransactionData.StartId = inAppTransactionDataJson.StartId;
			// The in-progress status is cleared for successful and failed transactions alike.
			PersistenceManager.SaveInAppPaymentStatus( new InAppPaymentStatusData(){ProductIdentifier = inAppTransactionDataJson.ProductIdentifier, PaymentInProgress = false});	
			InAppTransactionEventArgs eventArgs = new InAppTransactionEventArgs();
			eventArgs.InAppTransaction = inAppTransactionData;
			eventArgs.Success = inAppTransactionDataJson.IsSuccess;
			if (inAppTransactionDataJson.IsSuccess)
			{
				bool isNonConsumableProduct = IsNonConsumableInAppProduct(inAppTransactionData.ProductIdentifier);
				
				// Only an exact empty string takes this branch. The event is raised without a
				// store lookup, without saving and without finishing. A null order identifier goes
				// through the store lookup instead.
				if (isNonConsumableProduct && inAppTransactionData.OrderIdentifier == string.Empty)
				{
					//this is a test purchase for an restored transaction. OrderIdentifier is required to check if the transaction is stored in the DB,
					//which it is not.
					OnInAppProductTransactionCompleted(eventArgs);
				}
				else 
				{
					AndroidJavaObject androidJavaObject = new AndroidJavaObject(kAndroidNameSpace + ".InAppTransactionDataAccessHelper");	
					// An order already known to the Java-side store raises no event again, which
					// keeps a replayed callback from granting the product twice.
					bool existsInDb = androidJavaObject.Call<bool>("transactionExistsInDb", inAppTransactionData.OrderIdentifier);
					if (!existsInDb)
					{
						//transaction does not exist in DB yet.
						OnInAppProductTransactionCompleted(eventArgs);
						// The event is raised before the transaction is saved, so handlers run
						// while the order is still unrecorded.
						PersistenceManager.SaveInAppTransaction(inAppTransactionData);
					}				
					// This runs whether or not the order was new, so a consumable already in the
					// store is still finished.
					if (!isNonConsumableProduct)
					{
						//finish unmanaged purchases only; those that need to be consumed for the purchase to be finished.
						AndroidJavaObject pluginClass = new AndroidJavaObject(kAndroidNameSpace + ".InAppBillingHelper");
						pluginClass.Call("finishTransaction", inAppTransactionData.StartId, inAppTransactionData.ProductIdentifier);
					}
				}
			}
			else 
			{
				// Failed transactions always reach listeners, with Success false and the parsed
				// data attached.
				OnInAppProductTransactionCompleted(eventArgs);
			}
		}
	}
#endregion
}
