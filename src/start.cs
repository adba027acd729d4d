/*
 * Holds a helper that sets the ad aggregator's IsVideoLessUser flag from an integer.
 */
using UniRx;
using UnityEngine;
using DG.Tweening;
public class start : MonoBehaviour
{
    private TimeController timeController;
    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Only 0 sets the flag true, and any other value sets it false.
    /// </summary>
    void fangfa(int j)
    {
        if (j == 0)
        {
            ZYAdAggregate.instance.IsVideoLessUser = true;
        }
        else ZYAdAggregate.instance.IsVideoLessUser = false;
    }
}
