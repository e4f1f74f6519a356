using System;

#region InAppPurchaseCallStatus
/// <summary>
/// Status of an asynchronous call to the in-app billing service.
/// </summary>
public enum InAppPurchaseCallStatus
{
	InProgress = 1,
	Success,
	Failed,
	TimedOut
}
#endregion

#region InAppPurchaseCallType
/// <summary>
/// The in-app billing call whose time-out is being watched.
/// </summary>
public enum InAppPurchaseCallType
{
	GetAvailableInAppProducts
}
#endregion

#region Event handlers
public delegate void GetAvailableInAppProductsCompletedEventHandler(object sender, GetAvailableInAppProductsEventArgs e);

public delegate void InAppProductTransactionCompletedEventHandler(object sender, InAppTransactionEventArgs e);

public delegate void AllPurchasesRestoredEventHandler(object sender, AllPurchasesRestoredEventArgs e);

public delegate void GetPendingTransactionsCompletedEventHandler(object sender, EventArgs e);
#endregion
