/*
 * Opens the subscription screen and hides the UI camera on click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Subscription : MonoBehaviour, IPointerClickHandler
{
    public GameObject buttonBG;//BG
    public GameObject Subscriptionimage;//订阅的的界面
    public GameObject UIcamera;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Subscriptionimage.SetActive(true);
        UIcamera.SetActive(false);
    }

    /// <summary>
    /// MouseEnter and MouseExit are public for hover wiring and only show or hide buttonBG.
    /// </summary>
    public void MouseEnter()
    {
        buttonBG.SetActive(true);
    }
    public void MouseExit()
    {
        buttonBG.SetActive(false);
    }
}
