using UnityEngine;

/// <summary>
/// Hint panel: on opening, the current stage is read from the stage FSM, as NextImage reads it.
/// </summary>
public class HelpPlane : MonoBehaviour
{
    public static int level;
    public PlayMakerFSM lvFSM;

    private void OnEnable()
    {
        level = lvFSM.FsmVariables.GetFsmInt("Stage Array Local").Value;
    }
}
