// Stand-in for PlayMaker's FSM component: named variables that the scene and the scripts read and set,
// and events sent to it; each set value and event is printed.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    public FsmVariables FsmVariables { get; }

    public PlayMakerFSM() { FsmVariables = new FsmVariables(this); }

    /// <summary>
    /// Only prints the event in this stub, whereas PlayMaker's FSM takes any transition its current
    /// state defines for that event.
    /// </summary>
    public void SendEvent(string eventName) => Engine.Print($"fsm {name}: event {eventName}");
}

namespace HutongGames.PlayMaker
{
    public class FsmVariables
    {
        readonly PlayMakerFSM fsm;
        readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        internal FsmVariables(PlayMakerFSM fsm) { this.fsm = fsm; }

        public FsmInt GetFsmInt(string name) => Get(name, () => new FsmInt { fsm = fsm, name = name });
        public FsmBool GetFsmBool(string name) => Get(name, () => new FsmBool { fsm = fsm, name = name });

        T Get<T>(string name, System.Func<T> make)
        {
            if (!variables.TryGetValue(name, out var v)) variables[name] = v = make();
            return (T)v;
        }
    }

    public class NamedVariable<T>
    {
        internal PlayMakerFSM fsm;
        internal string name;
        T value;

        public T Value
        {
            get => value;
            set { this.value = value; Engine.Print($"fsm {fsm.name}: {name} = {value}"); }
        }
    }

    public class FsmInt : NamedVariable<int> { }

    public class FsmBool : NamedVariable<bool> { }
}
