/// <summary>
/// Holds the cardholder name, card number, security code and expiry as plain strings, with no
/// validation or formatting; CreditCardPurchaseEventArgs carries an instance of it together with a
/// product identifier.
/// </summary>
public class CreditCardDetails
{
    private string _cardHolderName;
    private string _cardNumber;
    private string _cvvNumber;
    private string _expiryDate;

    public string CardHolderName
    {
        set { _cardHolderName = value; }
        get { return _cardHolderName; }
    }

    public string CardNumber
    {
        set { _cardNumber = value; }
        get { return _cardNumber; }
    }

    public string CvvNumber
    {
        set { _cvvNumber = value; }
        get { return _cvvNumber; }
    }

    public string ExpiryDate
    {
        set { _expiryDate = value; }
        get { return _expiryDate; }
    }
}
