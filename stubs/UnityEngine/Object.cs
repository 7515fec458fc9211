// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;
        private readonly int instanceId = Interlocked.Increment(ref lastInstanceId);
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;
        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);
        public static Object Instantiate(Object original) => UnityHost.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => UnityHost.Clone(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)UnityHost.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)UnityHost.Clone(original, parent);
        public static void Destroy(Object obj) => UnityHost.QueueDestroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly RectTransform rectTransform;

        public GameObject(string name) : this(name, true, true)
        {
        }

        internal GameObject(string name, bool active, bool root)
        {
            UnityHost.InstallContext(false);
            this.name = name;
            activeSelf = active;
            // Every GameObject gets a RectTransform in this stub, unlike Unity, where only UI
            // objects have one and other objects get a plain Transform.
            rectTransform = new RectTransform();
            Attach(rectTransform);
            if (root)
            {
                UnityHost.Roots.Add(this);
            }
        }

        public Transform transform => rectTransform;

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = rectTransform.parentTransform;
                return activeSelf && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != was)
            {
                UnityHost.Propagate(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return rectTransform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!Has(required.m_Type0))
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                UnityHost.Wake(behaviour);
            }
            return component;
        }

        private bool Has(Type type) => (object)type == null || components.Exists(c => type.IsInstanceOfType(c));

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                UnityHost.Behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = rectTransform; (object)t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }

        private IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (GameObject child in rectTransform.children.SelectMany(t => t.gameObject.Tree(includeInactive)))
            {
                yield return child;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (value && awoken && gameObject.activeInHierarchy)
                {
                    UnityHost.Wake(this);
                }
                else if (!value)
                {
                    UnityHost.Sleep(this);
                }
            }
        }

        internal void CopyEnabled(Behaviour source) => enabledFlag = source.enabledFlag;
        internal virtual void Enabled() => UnityHost.Call(this, "OnEnable");
        internal virtual void Disabled() => UnityHost.Call(this, "OnDisable");
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => UnityHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => UnityHost.AddInvoke(this, methodName, time, Math.Max(repeatRate, 0.00001f));
    }
}
