/*
 * Event arguments that pair a product identifier with card details; the code does not tie
 * IsDataProvided to whether CardDetails is set.
 */
using System;

public class CreditCardPurchaseEventArgs : EventArgs
{
    private CreditCardDetails _cardDetails;
    private bool _isDataProvided;
    private string _productIdentifier;

    public CreditCardDetails CardDetails {
        set { _cardDetails = value; }
        get { return _cardDetails; }
    }

    public bool IsDataProvided
    {
        set { _isDataProvided = value; }
        get { return _isDataProvided; }
    }

    public string ProductIdentifier
    {
        set { _productIdentifier = value; }
        get { return _productIdentifier; }
    }
}
