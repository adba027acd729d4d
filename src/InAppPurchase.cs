using Store;
using UniRx;
using UnityEngine;

/// <summary>
/// The monthly subscription: false until the store says otherwise.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
    public static InAppPurchase Instance;
    public ReactiveProperty<bool> IsPurchaseSubscription = new ReactiveProperty<bool>(false);

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Asks the store for earlier purchases; a restored subscription unlocks it and shows the OK panel.
    /// </summary>
    public void RestorePurchases()
    {
        if (Billing.RestorePurchases().Length > 0)
        {
            IsPurchaseSubscription.Value = true;
            subscription_Image.instance.ShowsubscriptionOK();
        }
    }
}
