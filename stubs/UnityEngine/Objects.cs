// A plain stand-in of the Unity engine, not Unity itself: the objects, components and the frame
// loop on game time, with only the members that src/ calls, plus the calls a host needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this one does not override ==, so an object that was destroyed or
    /// unloaded still compares unequal to null.
    /// </summary>
    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Copies the object with its children and components into the scene; fields that
        /// point at the original's own objects point at the copy's.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Clone(map, null);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool inScene = true;
        private bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A new object belongs to the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        /// <summary>For the host: takes the object and its children out of the scene, as an asset
        /// such as a prefab.</summary>
        public void MakeAsset() => Engine.Unload(this);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Itself first, then its active children.</summary>
        public T GetComponentInChildren<T>() => Tree().Where(o => o == this || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                // MemberwiseClone copies only the top level, so a list or array field is shared
                // between original and copy, whereas Unity's Instantiate gives the copy its own
                // serialized copy.
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Clone(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored, because this Transform has no position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: unlike Unity's enabled property, setting it calls no OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Start(new Engine.Routine { owner = this, steps = routine });
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The frame loop on game time, which the host and the tests advance.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public long frame;
            public double at;
        }

        public const double frameTime = 0.01;
        private static long frame;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<GameObject> destroyed = new();
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new();

        public static double time => frame * frameTime;
        // Timers due within half a frame fire now, so sums of frameTime don't delay them a frame.
        private static double due => time + frameTime / 2;
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(double seconds)
        {
            for (long end = frame + (long)Math.Round(seconds / frameTime); frame < end;)
                Frame();
        }

        /// <summary>
        /// A frame runs only Start, Update, due Invoke calls and routine steps; unlike Unity,
        /// Awake, OnEnable, OnDisable, LateUpdate and OnDestroy are never called.
        /// </summary>
        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Live(b)))
                Call(b, "Update");
            foreach (var invoke in invokes.Where(i => i.at <= due).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner.gameObject.inScene)
                    Call(invoke.owner, invoke.method);
            }
            foreach (Routine r in routines.Where(r => r.frame < frame && r.at <= due).ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.inScene)
                    Start(r);
            }
            foreach (GameObject o in destroyed)
                Unload(o);
            destroyed.Clear();
            Input.down = null;
            if (SceneManager.pending != null)
            {
                string scene = SceneManager.pending;
                SceneManager.pending = null;
                foreach (GameObject o in objects.ToList())
                    Unload(o);
                routines.Clear();
                invokes.Clear();
                SceneManager.builder?.Invoke(scene);
            }
        }

        private static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        /// <summary>Runs the routine's next step; it resumes on a later frame, after its wait.</summary>
        internal static void Start(Routine r)
        {
            if (!r.steps.MoveNext())
                return;
            r.frame = frame;
            // Any other yielded value, null or not, resumes on the next frame, whereas Unity waits
            // until a yielded WWW or coroutine has finished.
            r.at = r.steps.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            routines.Add(r);
        }

        internal static void Unload(GameObject o)
        {
            o.transform.SetParent(null);
            foreach (GameObject g in o.Tree().ToList())
            {
                g.inScene = false;
                objects.Remove(g);
            }
        }
    }
}
