// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// Unity cannot run here. World.cs runs the frame loop that calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = !a, bGone = !b;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return World.Copy(original);
        }

        /// <summary>
        /// Here the object, and for a GameObject its components and children, count as null at
        /// once, while Unity delays actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            World.Destroy(obj);
        }

        /// <summary>
        /// Returns the bare name, where Unity's ToString also appends the object's type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A RectTransform among the types gives the object a RectTransform, as Unity's UI objects have.</summary>
        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.owner = this;
            components.Add(t);
            World.Objects.Add(this);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating here only runs Awake on components not yet woken; Unity also sends OnEnable
        /// and OnDisable, which this stub never calls.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                World.AwakeTree(this);
            }
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds what [RequireComponent] names first, fills null List, UnityEvent and [Serializable] class fields as
        /// Unity's serializer does, and wakes the component at once when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Exists(c => r.type.IsAssignableFrom(c.GetType())))
                {
                    AddComponent(r.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            foreach (FieldInfo f in World.SerializedFields(type))
            {
                Type ft = f.FieldType;
                if (f.GetValue(component) == null && (World.IsSerializableClass(ft) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    f.SetValue(component, Activator.CreateInstance(ft));
                }
            }
            components.Add(component);
            if (activeInHierarchy)
            {
                World.AwakeTree(this);
            }
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return owner.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return World.StartCoroutine(this, routine);
        }
    }

    /// <summary>A running coroutine: a stack of iterators, the innermost on top.</summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    }
}
