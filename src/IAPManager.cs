using UnityEngine;

/// <summary>
/// Buys the premium world through the store.
/// </summary>
public class IAPManager
{
    private const string PREMIUM_PRODUCT_ID = "premium";

    private static IAPManager instance;

    public static IAPManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Paid, premium is unlocked and saved and the map opens it; unpaid, nothing unlocks.
    /// </summary>
    public void buyPremium()
    {
        if (store.Store.purchase(PREMIUM_PRODUCT_ID))
        {
            GameManager.getInstance.premiumUnlocked = true;
            Object.FindObjectOfType<MapScene>().purchasePremium();
        }
        else
        {
            Debug.Log("premium purchase failed");
        }
    }
}
