using UnityEngine;
using UnityEngine.EventSystems;

public class recoverBuyBtn : MonoBehaviour,IPointerClickHandler
{
    /// <summary>
    /// Each tap requests a restore of earlier purchases.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        InAppPurchase.Instance.RestorePurchases();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
