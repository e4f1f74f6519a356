/*
 * Event arguments for a product-list query: the product identifiers and a call status, with the
 * array null until assigned.
 */
using System;

public class GetAvailableInAppProductsEventArgs : EventArgs
{
    private string[] _inAppProducts;
    private InAppPurchaseCallStatus _result;

    public string[] InAppProducts {
        set { _inAppProducts = value; }
        get { return _inAppProducts; }
    }

    public InAppPurchaseCallStatus Result {
        set { _result = value; }
        get { return _result; }
    }
}
