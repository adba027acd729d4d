/*
 * Configures the subscription screen each time it is enabled. Non-subscribers get a clickable
 * white buy button with offer text, and subscribers get a grey disabled button with the
 * alternative text. Awake stores this instance in a static field so other code can call
 * ShowsubscriptionOK.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

public class subscription_Image : MonoBehaviour
{
    public static subscription_Image instance;
    public GameObject BuyBtn;
    public GameObject BuyHint;
    public GameObject subscriptionOK;
    public GameObject BuysubscriptionText;
    public GameObject BuysubscriptionText1;
    public GameObject BuysubscriptionText2;
    void Awake()
    {
        instance = this;
    }
    
    public void ShowsubscriptionOK()
    {
        subscriptionOK.SetActive(true);
    }

    private void OnEnable()
    {
        // The state is read once per enable, so a purchase made while the screen stays open does
        // not refresh it.
        if (!InAppPurchase.Instance.IsPurchaseSubscription.Value)
        {
            // Disabling the BoxCollider is what blocks clicks, and the colour only signals the
            // state.
            BuyBtn.GetComponent<BoxCollider>().enabled = true;
            BuyBtn.GetComponent<SpriteRenderer>().color = Color.white;
            BuysubscriptionText.GetComponent<TextMeshPro>().text = "立即订阅";
            BuysubscriptionText1.GetComponent<TextMeshPro>().text = "3天免费试用,之后12元/月";
            BuysubscriptionText2.gameObject.SetActive(false);
        }
        else
        {
            BuyBtn.GetComponent<BoxCollider>().enabled = false;
            BuyBtn.GetComponent<SpriteRenderer>().color = Color.gray;
            BuysubscriptionText.GetComponent<TextMeshPro>().text = "";
            BuysubscriptionText1.GetComponent<TextMeshPro>().text = "";
            BuysubscriptionText2.gameObject.SetActive(true);
        }
    }
}
