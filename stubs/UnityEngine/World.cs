// Stand-in for Unity's player loop and scene: the host's own calls (Reset, Frame, DrawGizmos) drive the scripts as
// Unity would. Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine.AddressableAssets;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool QuitRequested;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Action> pending = new List<Action>();
        static readonly HashSet<(BoxCollider, Collider)> inside = new HashSet<(BoxCollider, Collider)>();
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Empties the scene and every stand-in's static state, so that a new scene starts fresh.</summary>
        public static void Reset()
        {
            Objects.Clear();
            routines.Clear();
            pending.Clear();
            inside.Clear();
            QuitRequested = false;
            Input.Reset();
            ETCInput.Axes.Clear();
            EasyTouch.current.type = EasyTouch.EvtType.None;
            Addressables.Registry.Clear();
            Advertisement.Reset();
            Gizmos.Cubes.Clear();
            QualitySettings.level = 0;
            GUIUtility.systemCopyBuffer = "";
        }

        /// <summary>Runs the work of an asynchronous operation at the start of the next frame.</summary>
        internal static void Later(Action work)
        {
            pending.Add(work);
        }

        /// <summary>
        /// One frame of Unity's player loop: finished operations, Start, Update, coroutines, LateUpdate, triggers,
        /// then what was destroyed leaves the scene.
        /// </summary>
        public static void Frame()
        {
            List<Action> done = pending.ToList();
            pending.Clear();
            foreach (Action work in done)
            {
                Run(work);
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && Live(b)))
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in routines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !Step(c))
                {
                    routines.Remove(c);
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && Live(b)))
            {
                Send(b, "LateUpdate");
            }
            Triggers();
            foreach (GameObject g in Objects.Where(g => g.destroyed).ToList())
            {
                Objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            Input.EndFrame();
            EasyTouch.current.type = EasyTouch.EvtType.None;
        }

        /// <summary>What the scene view does: OnDrawGizmos on every component of an active object.</summary>
        public static void DrawGizmos()
        {
            Gizmos.Cubes.Clear();
            foreach (Component c in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()))
            {
                Gizmos.matrix = Matrix4x4.identity;
                Send(c, "OnDrawGizmos");
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only BoxCollider triggers are tested, by checking the body's centre against an
        /// axis-aligned box that ignores the box's rotation, and only OnTriggerEnter is sent; Unity
        /// tests the collider shapes for overlap and also sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        static void Triggers()
        {
            List<Collider> bodies = Objects.Where(g => g.activeInHierarchy && g.GetComponent<Rigidbody>() != null)
                .Select(g => g.GetComponent<Collider>()).Where(c => c).ToList();
            foreach (BoxCollider box in Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).Where(b => b && b.isTrigger).ToList())
            {
                foreach (Collider body in bodies)
                {
                    Vector3 d = body.transform.position - box.transform.position;
                    bool within = Mathf.Abs(d.x) <= box.size.x / 2 && Mathf.Abs(d.y) <= box.size.y / 2 && Mathf.Abs(d.z) <= box.size.z / 2;
                    if (!within)
                    {
                        inside.Remove((box, body));
                    }
                    else if (inside.Add((box, body)))
                    {
                        // Only scripts on the box's object receive OnTriggerEnter; Unity also
                        // sends it to scripts on the other collider's object.
                        foreach (MonoBehaviour b in box.gameObject.components.OfType<MonoBehaviour>().ToList())
                        {
                            Send(b, "OnTriggerEnter", body);
                        }
                    }
                }
            }
        }

        /// <summary>Calls a message method found by name; an exception is printed and the loop goes on, as in Unity.</summary>
        static void Send(Component target, string message, params object[] args)
        {
            for (Type t = target.GetType(); t != typeof(Component); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    Run(() => m.Invoke(target, args));
                    return;
                }
            }
        }

        static bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.Log(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return false;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            if (Step(c))
            {
                routines.Add(c);
            }
            return c;
        }

        /// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs inside it until it ends.</summary>
        static bool Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                if (!Run(() => more = top.MoveNext()))
                {
                    return false;
                }
                if (!more)
                {
                    c.stack.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    c.stack.Push(inner);
                }
                else
                {
                    // Any yielded value that is not an IEnumerator resumes the coroutine on the
                    // next frame, where Unity waits out instructions such as WaitForSeconds.
                    return true;
                }
            }
            return false;
        }

        internal static void AwakeTree(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!c.awoken && g.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                g.transform.children.ForEach(child => Destroy(child.gameObject));
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Public fields marked [NonSerialized] are still included here, while Unity's
            // serializer skips them.
            return type.GetFields(Instance).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType));
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        /// <summary>
        /// Object.Instantiate: copies the GameObject hierarchy that holds original, with new components whose
        /// serialized fields are copied; references inside the hierarchy point at their copies. Awake runs once the
        /// whole copy is made.
        /// </summary>
        internal static T Copy<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            if (copy.activeInHierarchy)
            {
                AwakeTree(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = source.tag;
            g.activeSelf = false;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, g.transform, map);
            }
            g.activeSelf = source.activeSelf;
            return g;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is Object)
            {
                return value != null && map.TryGetValue(value, out object copy) ? copy : value;
            }
            Type t = value.GetType();
            if (value is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    n.Add(CopyValue(item, map));
                }
                return n;
            }
            if (IsSerializableClass(t))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(value, n, map);
                return n;
            }
            // Arrays, dictionaries and other reference values that are neither generic lists nor
            // serializable classes come out null in the copy; Unity copies the arrays it
            // serializes and leaves unserialized fields as the new instance was constructed.
            return t.IsValueType || value is string ? value : null;
        }
    }
}
