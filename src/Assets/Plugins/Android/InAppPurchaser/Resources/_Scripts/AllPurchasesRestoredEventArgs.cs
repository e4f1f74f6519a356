/*
 * A Unity component that stores the outcome of a restore call: a success flag and the identifiers
 * of the restored products.
 */
using UnityEngine;

public class AllPurchasesRestoredEventArgs : MonoBehaviour {

    private bool _success;
    private string[] _restoredProducts;

    public bool Success
    {
        set { _success = value; }
        get { return _success; }
    }

    public string[] RestoredProducts
    {
        set { _restoredProducts = value; }
        get { return _restoredProducts; }
    }
}
