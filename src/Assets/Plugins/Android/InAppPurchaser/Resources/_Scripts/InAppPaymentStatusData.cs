/*
 * Tracks which product a payment is for and whether it is underway, starting with an empty
 * identifier and no payment in progress.
 */
using System;

public class InAppPaymentStatusData
{
    private string _productIdentifier;
    private bool _paymentInProgress;

    public InAppPaymentStatusData()
    {
        _productIdentifier = String.Empty;
        _paymentInProgress = false;
    }

    public string ProductIdentifier
    {
        set { _productIdentifier = value;}
        get { return _productIdentifier; }
    }

    public bool PaymentInProgress
    {
        set { _paymentInProgress = value; }
        get { return _paymentInProgress; }
    }
}
