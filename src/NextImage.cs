/*
 * Each time it is enabled, it increments a persisted ShowCount and shows an interstitial ad on the
 * fifth count for non-subscribers. It also decides whether to open the rating panel. Awake reads
 * the evaluate switch and seeds three PlayerPrefs flags with 0, which the checks in OnEnable
 * compare against.
 */
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextImage : MonoBehaviour
{
    public static int ShowCount;
    private int ShowCount1;
    public GameObject EvaluatePlane;
    bool ShowEvaluate;
    public PlayMakerFSM lvFSM;
    int level;
    int evaluateSwitch;
    void Start()
    {

    }
    private void Awake()
    {
        // int.Parse throws if the returned text is not an integer, and only the value 1 lets the
        // rating panel open.
        evaluateSwitch = int.Parse(MELNETO.instance.getJsonInfo("rrr"));
        if (!PlayerPrefs.HasKey("OKEvaluate"))
        {
            PlayerPrefs.SetInt("OKEvaluate", 0);
        }
        if (!PlayerPrefs.HasKey("ShowEvaluate"))
        {
            PlayerPrefs.SetInt("ShowEvaluate", 0);
        }
        if (!PlayerPrefs.HasKey("firstEvaluate"))
        {
            PlayerPrefs.SetInt("firstEvaluate", 0);
        }
    }
    void Update()
    {

    }
    private void OnEnable()
    {
        level = lvFSM.FsmVariables.GetFsmInt("Stage Array Local").Value;

        PlayerPrefs.SetInt("ShowCount", PlayerPrefs.GetInt("ShowCount") + 1);
        Debug.Log("通关次数是"+ PlayerPrefs.GetInt("ShowCount"));
        // The counter resets only when the ad is shown, so for subscribers it keeps climbing past
        // 5.
        if (PlayerPrefs.GetInt("ShowCount") >= 5)
        {
            if (!InAppPurchase.Instance.IsPurchaseSubscription.Value)
            {

                ZYAdAggregate.instance.ShowInterstitial(null, "插屏");
                PlayerPrefs.SetInt("ShowCount",0);
            }
        }
        // The first prompt needs the FSM stage value to reach 10. Setting ShowEvaluate to 1 stops
        // the branch below from firing again in the same call.
        if (PlayerPrefs.GetInt("OKEvaluate") == 0 && PlayerPrefs.GetInt("ShowEvaluate") == 0 && evaluateSwitch == 1 && PlayerPrefs.GetInt("firstEvaluate") == 0)
        {
            if (level >= 10)
            {
                EvaluatePlane.SetActive(true);
                PlayerPrefs.SetInt("firstEvaluate", 1);
                PlayerPrefs.SetInt("ShowEvaluate", 1);
            }
        }
        // This repeat prompt ignores the stage and fires whenever ShowEvaluate is back at 0 after
        // the first prompt and OKEvaluate is still 0.
        if (PlayerPrefs.GetInt("OKEvaluate") == 0 && PlayerPrefs.GetInt("firstEvaluate") == 1 && PlayerPrefs.GetInt("ShowEvaluate") == 0 && evaluateSwitch == 1)
        {
            EvaluatePlane.SetActive(true);
            PlayerPrefs.SetInt("ShowEvaluate", 1);
        }
    }
}
