/// <summary>
/// Public-field data shapes for purchaser results: one transaction, the list of available products,
/// restored transactions and restored product identifiers, each with an IsSuccess flag.
/// </summary>
public class InAppTransactionDataJson
{
    public string OrderIdentifier;
    public string ProductIdentifier;
    public string PurchaseTime;
    public int PurchaseState;
    public string DeveloperPayload;
    public string NotificationIdentifier;
    public int StartId;
    public bool IsSuccess;
}

public class InAppProductListJson
{
    public bool IsSuccess;
    public string[] AvailableProducts;
}

public class InAppRestoredTransactionDataListJson
{
    public bool IsSuccess;
    /// <summary>
    /// Each element has the same shape as a single transaction result, including its own IsSuccess
    /// flag.
    /// </summary>
    public InAppTransactionDataJson[] RestoredTransactions;
}

public class InAppRestoredProductsJson
{
    public bool IsSuccess;
    public string[] RestoredProducts;
}
