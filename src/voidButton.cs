/*
 * Grants one more hint for the current level on each click: subscribers get it at once, others
 * after a rewarded video, and with neither a subscription nor a ready ad a notice appears instead.
 * The count is kept in PlayerPrefs under the level number followed by "VideoCount". Once a second,
 * videoCountMax reveals the step matching that count and swaps the button for the unlock object
 * when all steps are shown.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
public class voidButton : MonoBehaviour,IPointerClickHandler
{
   public GameObject VoidBG;
   public GameObject Layoutparent;
   private int VideoCount;
   public GameObject maximum;
   private GameObject step;
   public GameObject voidUnlock;
   public GameObject NotVoid;
   public void OnPointerClick(PointerEventData eventData)
   {
      if (ZYAdAggregate.instance.IsVideoAvaliable("")==false&&InAppPurchase.Instance.IsPurchaseSubscription.Value==false)//没订阅检测有没有广告
      {
         NotVoid.SetActive(true);
         return;
      }

      // Only bumps the stored count; the visible step changes at the next one-second sample.
      // Example: level 3 with key "3VideoCount" at 0 becomes 1.
      Action action = () =>
      {
       
       Debug.Log("未订阅点帮助");
          VideoCount = PlayerPrefs.GetInt(HelpPlane.level + "VideoCount");
          VideoCount += 1;
          PlayerPrefs.SetInt(HelpPlane.level + "VideoCount", VideoCount);
      };
      
      
      if (InAppPurchase.Instance.IsPurchaseSubscription.Value)
      {
         action();
      }
      else
      {
    
         ZYAdAggregate.instance.ShowVideo(action, null, "");
      }
      
      
   }
   // Start is called before the first frame update
   void Start()
   {
      // Sample passes at most one frame per second, so the display can trail a click by up to a
      // second.
      this.UpdateAsObservable().Sample(TimeSpan.FromSeconds(1)).Subscribe(_ =>
      {
         videoCountMax();
      });
     
   }

   public void MouseEnter()
   {
      Debug.Log("鼠标进入");
      VoidBG.SetActive(true);
   }

   public void MouseExit()
   {
      Debug.Log("鼠标离开");
    VoidBG.SetActive(false);
   }

   public void videoCountMax()
   {
      if (PlayerPrefs.HasKey(HelpPlane.level + "VideoCount"))
      {
         // Level 1 maps to child 0 of Layoutparent, and child 1 of that entry holds the step
         // objects.
         step = Layoutparent.transform.GetChild(HelpPlane.level - 1).transform.GetChild(1).gameObject;
         // Example: with 4 steps, a count of 4 hides the button and shows voidUnlock.
         if (PlayerPrefs.GetInt(HelpPlane.level + "VideoCount")>=step.transform.childCount)
         {
            maximum.SetActive(false);
            gameObject.SetActive(false);
            voidUnlock.SetActive(true);
            // Clicks within the same second can count past the steps: the last step shows.
            step.transform.GetChild(step.transform.childCount-1).gameObject.SetActive(true);
         }
         else
         {
            // A count of 1 shows step 0; steps shown by earlier samples are never switched off
            // here.
            step.transform.GetChild(PlayerPrefs.GetInt(HelpPlane.level + "VideoCount")-1).gameObject.SetActive(true);
         }
        
      }
   }
}
