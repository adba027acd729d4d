/*
 * Relays a named event to a list of PlayMaker FSMs, which Reset fills with every FSM on the same
 * object.
 */
using UnityEngine;

[AddComponentMenu ("PlayMaker/Misc/RPC Proxy")]
public class PlayMakerRPCProxy: MonoBehaviour
{
	public PlayMakerFSM[] fsms;
	public void Reset() {
		fsms = GetComponents<PlayMakerFSM>();
	}

	public void ForwardEvent(string eventName)
	{
		foreach (PlayMakerFSM fsm in fsms) {
			fsm.SendEvent(eventName);
		}
	}
}
