// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, MonoBehaviour and
// ScriptableObject, with activation, the lifecycle calls and SendMessage as Unity makes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Unity also overloads ==, so a destroyed object equals null; here == compares references,
        /// and only this conversion to bool sees destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Unity destroys at the end of the update loop, calls OnDestroy and takes a GameObject's
        /// components and children with it. Here the flag is set at once, only OnDisable runs, and
        /// Find can still return a destroyed GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Print("destroy " + obj.name + " (" + obj.GetType().Name + ")");
            obj.destroyed = true;
            if (obj is MonoBehaviour b) b.Sleep();
            if (obj is Component c) c.gameObject.components.Remove(c);
        }

        // No scene is ever unloaded here, so every object already outlives a load.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour b) b.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only a change the player can see is printed: one under a hidden parent is not.
            if (transform.parent == null || transform.parent.gameObject.activeInHierarchy) Engine.Print((value ? "show " : "hide ") + name);
            if (was != activeInHierarchy) Propagate(value);
        }

        void Propagate(bool on)
        {
            foreach (var b in GetComponents<MonoBehaviour>())
                if (on) b.Wake(); else b.Sleep();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Propagate(on);
        }

        /// <summary>Calls every method of that name, private ones too, on this object's components.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                foreach (var m in c.GetType().GetMethods(Engine.Members).Where(m => m.Name == methodName && m.GetParameters().Length <= 1))
                {
                    received = true;
                    var p = m.GetParameters();
                    // Unity passes the value unchanged; here an IConvertible value is converted to
                    // the parameter's type, so the string "3" reaches an int parameter.
                    Engine.Invoke(c, m, p.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType(value, p[0].ParameterType) : value });
                }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        bool awake;
        internal bool enabledNow, started;

        /// <summary>Awake once, the first time the object is active; OnEnable on each activation.</summary>
        internal void Wake()
        {
            if (destroyed || enabledNow || !gameObject.activeInHierarchy) return;
            if (!awake)
            {
                awake = true;
                Engine.behaviours.Add(this);
                Call("Awake");
                if (!gameObject.activeInHierarchy) return;
            }
            enabledNow = true;
            Call("OnEnable");
        }

        internal void Sleep()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Engine.routines.RemoveAll(r => r.owner == this);
            Call("OnDisable");
        }

        internal object Call(string method)
        {
            var m = GetType().GetMethod(method, Engine.Members, null, Type.EmptyTypes, null);
            return m == null ? null : Engine.Invoke(this, m, null);
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Routine { owner = this, it = routine });
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator it;
        public float until;
        public int frame;
        public bool endOfFrame;
    }
}
