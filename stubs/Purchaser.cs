// Stand-in for the in-app store (Unity IAP billing): not rebuilt. The store never initialises here, so every purchase
// answers "not available" and buys nothing.
using UnityEngine;

public class Purchaser : MonoBehaviour
{
    /// <summary>Per product, the code a bought product's stored value is myid modulo.</summary>
    public static int[] buycodes = { 7, 11, 13, 17, 19, 23, 29 };

    public void BuyNonConsumable(int product)
    {
        Debug.Log("BuyProductID FAIL. Not initialized: the store is not available, product " + product + " was not bought.");
    }
}
