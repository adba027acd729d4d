// Stand-in for the Unity player loop, for the host that runs the game: a launch, the frames (Start,
// Update, coroutines, OnGUI, end of frame) at 1/60 s of game time, the main thread's queue, and the
// printed lines that tell what a player would see.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        /// <summary>A new launch of the app on this thread: no objects, time 0, the editor's defaults. PlayerPrefs stay.</summary>
        public static void Launch()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            posted.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.platform = RuntimePlatform.LinuxEditor;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.held.Clear();
            GUILayout.pressed = null;
            GUILayout.shown = "";
            Resources.loaded.Clear();
            SynchronizationContext.SetSynchronizationContext(new MainThread());
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            while (posted.TryDequeue(out var action)) action();
            var now = behaviours.ToArray();
            foreach (var b in now)
                if (b.enabledNow && !b.started)
                {
                    b.started = true;
                    if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (var b in now)
                if (b.enabledNow && b.started) b.Call("Update");
            Resume(false);
            foreach (var b in now)
                if (b.enabledNow) b.Call("OnGUI");
            GUILayout.EndPass();
            Resume(true);
        }

        public static void Print(string line) => Console.WriteLine(line);

        internal static void Post(Action action) => posted.Enqueue(action);

        /// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.GetBaseException()); return null; }
        }

        internal static void Step(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            routines.Remove(r);
            if (!more || !r.owner.enabledNow) return;
            r.frame = Time.frameCount;
            r.endOfFrame = r.it.Current is WaitForEndOfFrame;
            r.until = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
                if (r.endOfFrame == endOfFrame && (endOfFrame || r.frame < Time.frameCount) && Time.time >= r.until && routines.Contains(r))
                    Step(r);
        }

        /// <summary>Awaits in the scripts go on in a later frame, on the main thread, as under Unity.</summary>
        class MainThread : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));
        }
    }
}
