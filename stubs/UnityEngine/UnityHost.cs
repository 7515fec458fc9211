// Stand-in for the Unity engine (UnityEngine): UnityHost, the host-facing frame loop, object lifecycle and cloning.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class UnityHost
    {
        private sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public int mainThread;

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override SynchronizationContext CreateCopy() => this;

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Environment.CurrentManagedThreadId == mainThread)
                {
                    d(state);
                    return;
                }
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    queue.Enqueue((s => { try { d(s); } finally { done.Set(); } }, state));
                    done.Wait();
                }
            }

            public void RunQueued()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out (SendOrPostCallback, object) item); n--)
                {
                    try
                    {
                        item.Item1(item.Item2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static readonly MainThreadContext context = new MainThreadContext();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly object Skip = new object();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static double Now;

        public static List<GameObject> Roots { get; } = new List<GameObject>();

        public static string RequestedScene { get; set; }

        public static void Frame(float deltaTime)
        {
            InstallContext(true);
            Now += deltaTime;
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            context.RunQueued();
            Behaviour[] snapshot = Behaviours.ToArray();
            foreach (Behaviour b in snapshot.Where(b => b is MonoBehaviour && !b.started && b.onEnableCalled && !b.destroyed))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Only Start and Update are called each frame, unlike Unity, which also calls
            // FixedUpdate and LateUpdate.
            foreach (Behaviour b in snapshot.Where(b => b.started && b.onEnableCalled && !b.destroyed))
            {
                Call(b, "Update");
            }
            RunInvokes();
            foreach (Animator animator in snapshot.OfType<Animator>().Where(a => !a.destroyed))
            {
                animator.Advance(deltaTime);
            }
            for (int round = 0; round < 100 && pendingDestroys.Count > 0; round++)
            {
                Object[] batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            Behaviours.RemoveAll(b => b.destroyed);
        }

        public static void UnloadScene()
        {
            DestroyAll(Roots.ToArray());
            pendingDestroys.RemoveAll(o => o.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
            Behaviours.RemoveAll(b => b.destroyed);
        }

        public static void SendToAll(string message, object argument)
        {
            foreach (Behaviour b in Behaviours.ToArray().Where(b => b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy))
            {
                if (!Call(b, message, new object[] { argument }))
                {
                    Call(b, message);
                }
            }
        }

        internal static void InstallContext(bool always)
        {
            SynchronizationContext current = SynchronizationContext.Current;
            if (current == context || (!always && current != null))
            {
                return;
            }
            context.mainThread = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || go.activeInHierarchy != active)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    Action<Behaviour> change = active ? Wake : Sleep;
                    change(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray().Where(t => t.gameObject.activeSelf && t.parentTransform == go.transform))
            {
                Propagate(child.gameObject, active);
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                b.Enabled();
            }
        }

        internal static void Sleep(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                b.Disabled();
            }
        }

        internal static bool Call(Behaviour target, string name, params object[] args)
        {
            (Type, string, int) key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                received |= c is MonoBehaviour b && !b.destroyed && Call(b, name);
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + name + "' on '" + go.name + "' has no receiver!");
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = Now + time, repeat = repeat });


        private static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.target.destroyed)
                {
                    invokes.Remove(inv);
                }
                else if (invokes.Contains(inv) && inv.due <= Now + 1e-6)
                {
                    if (inv.repeat < 0f)
                    {
                        invokes.Remove(inv);
                    }
                    else
                    {
                        inv.due += inv.repeat;
                    }
                    if (!Call(inv.target, inv.method))
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!Object.IsNull(obj) && !pendingDestroys.Exists(o => ReferenceEquals(o, obj)))
            {
                pendingDestroys.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyAll(new[] { go });
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyAll(GameObject[] gos)
        {
            gos = gos.Where(g => !g.destroyed).ToArray();
            foreach (GameObject go in gos)
            {
                Walk(go, g => g.components.OfType<Behaviour>().ToList().ForEach(Sleep));
            }
            foreach (GameObject go in gos)
            {
                Walk(go, g =>
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken && !b.destroyed)
                        {
                            Call(b, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                });
                go.transform.Detach();
            }
        }

        private static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, action);
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            if (Object.IsNull(original) || (object)source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyState(c, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (Object.IsNull(parent))
            {
                copy.transform.localPosition = source.transform.position;
            }
            copy.transform.AttachTo(Object.IsNull(parent) ? null : parent);
            copy.activeSelf = source.activeSelf;
            if (copy.activeInHierarchy)
            {
                Propagate(copy, true);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, (object)parent != null && source.activeSelf, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(made);
                    map[c] = made;
                }
            }
            if ((object)parent != null)
            {
                copy.transform.AttachTo(parent);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyState(Component source, Component target, Dictionary<object, object> map)
        {
            if (source is Transform from)
            {
                ((Transform)target).localPosition = from.localPosition;
                ((Transform)target).localEulerAngles = from.localEulerAngles;
                return;
            }
            if (source is Behaviour b)
            {
                ((Behaviour)target).CopyEnabled(b);
            }
            CopyFields(source, target, map);
        }

        private static object CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in JsonUtility.Fields(source.GetType()))
            {
                object value = CloneValue(field.GetValue(source), map);
                if (value != Skip)
                {
                    field.SetValue(target, value);
                }
            }
            return target;
        }

        private static object CloneItem(object item, Dictionary<object, object> map)
        {
            object value = CloneValue(item, map);
            return value == Skip ? item : value;
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            Type type = value?.GetType();
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object counterpart) ? counterpart : o;
                case Events.UnityEventBase e:
                    return e.Clone(d => d.Target is Object t && map.TryGetValue(t, out object c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
                case Array array:
                    Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CloneItem(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(type);
                    foreach (object item in list)
                    {
                        newList.Add(CloneItem(item, map));
                    }
                    return newList;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        // Dictionary entries are copied into the clone, unlike Unity, which does
                        // not serialize dictionaries, so Instantiate there does not carry them
                        // over.
                        newDictionary[entry.Key] = entry.Value;
                    }
                    return newDictionary;
            }
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            return JsonUtility.IsSerializableClass(type) ? CopyFields(value, JsonUtility.Create(type), map) : Skip;
        }
    }
}
