/*
 * Mirrors the subscription state into a same-named bool on each of nine planet FSMs, and hides the
 * VIP button when the object wakes.
 */
using System;
using UniRx;
using UnityEngine;

public class Subscriptions : MonoBehaviour
{
    public PlayMakerFSM Venus;
    public PlayMakerFSM Earth;
    public PlayMakerFSM Mars;
    public PlayMakerFSM Jupiter;
    public PlayMakerFSM Saturn;
    public PlayMakerFSM Uranus;
    public PlayMakerFSM Neptune;
    public PlayMakerFSM Moon;
    public PlayMakerFSM Pluto;
    public PlayMakerFSM lvFSM;
    public int level;
    public GameObject Layoutparent;
    public GameObject VIPbtn;//测试为true,上线为false
    void Start()
    {
        // Every value emitted by IsPurchaseSubscription is written to all nine bools, so they
        // follow changes after Start. An unassigned FSM field throws and skips the fields after
        // it.
        InAppPurchase.Instance.IsPurchaseSubscription.Subscribe((on) =>
        {
            Venus.FsmVariables.GetFsmBool("Venus").Value = on;
            Earth.FsmVariables.GetFsmBool("Earth").Value = on;
            Mars.FsmVariables.GetFsmBool("Mars").Value = on;
            Jupiter.FsmVariables.GetFsmBool("Jupiter").Value = on;
            Saturn.FsmVariables.GetFsmBool("Saturn").Value = on;
            Uranus.FsmVariables.GetFsmBool("Uranus").Value = on;
            Neptune.FsmVariables.GetFsmBool("Neptune").Value = on;
            Moon.FsmVariables.GetFsmBool("Moon").Value = on;
            Pluto.FsmVariables.GetFsmBool("Pluto").Value = on;
        });       
    }  
    private void Awake()
    {
        // Awake runs before Start, so the button is already hidden when the subscription values
        // are first applied.
        VIPbtn.SetActive(false);
    }
}
