// Stand-in for the Unity engine: the frame loop that the start and the tests drive, the lifecycle messages
// (sent by name through reflection), coroutines, Invoke, Destroy at the end of the frame and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step advances game time by this fixed amount times Time.timeScale, whereas a Unity
        /// frame lasts as long as it actually takes.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static bool CreateOnDemand;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> destroyQueue = new List<Object>();

        internal static double time;
        internal static double realtime;
        internal static double fixedTime;
        internal static long frame;
        internal static bool inFixed;
        internal static bool inStep;
        // > 0 while a scene builder runs or a copy is made: Awake/OnEnable wait
        internal static int suspend;

        internal class PendingInvoke
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal long frame;
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.InPrefab).ToList();

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics.Clear();
            time = realtime = fixedTime = 0;
            frame = 0;
            inFixed = inStep = false;
            suspend = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            CreateOnDemand = false;
            SceneManager.Clear();
            Resources.assets.Clear();
            Input.Clear();
            Application.Clear();
            AudioListener.volume = 1f;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Debug.Logs.Clear();
            PlayerPrefs.Load();
        }

        public static void Step()
        {
            inStep = true;
            try
            {
                frame++;
                time += FrameTime * Time.timeScale;
                realtime += FrameTime;
                Input.BeginFrame();

                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.enabledCalled && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        object r = Call(mb, "Start");
                        if (r is IEnumerator e && Object.Alive(mb))
                            StartCoroutine(mb, e);
                    }
                RunPhase("Update");
                RunCoroutines();
                RunInvokes();
                // Here FixedUpdate and the physics step run after the frame's Update, coroutines
                // and Invoke calls; Unity runs its fixed steps before Update.
                while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= time + 1e-7)
                {
                    fixedTime += Time.fixedDeltaTime;
                    inFixed = true;
                    try
                    {
                        RunPhase("FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                    }
                    finally
                    {
                        inFixed = false;
                    }
                }
                RunPhase("LateUpdate");
                FlushDestroyed();
                SceneManager.EndOfFrame();
                FlushDestroyed();
                Input.EndFrame();
            }
            finally
            {
                inStep = false;
                inFixed = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live())
                Call(mb, "OnApplicationQuit");
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Live())
                Call(mb, "OnApplicationPause", paused);
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(mb => mb.awoken && !mb.destroyed && !mb.go.InPrefab).ToList();
        }

        static void RunPhase(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledCalled && mb.started && !mb.destroyed && Method(mb.GetType(), message, 0) != null)
                    Call(mb, message);
        }

        // ---- registration and lifecycle ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            else if (c is Collider col)
                Physics.colliders.Add(col);
            else if (c is Rigidbody rb)
                Physics.bodies.Add(rb);
        }

        internal static bool IsEngineComponent(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(Engine).Assembly
                && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && !c.go.InPrefab;
        }

        // Brings one component's Awake/OnEnable/OnDisable in line with its object's state.
        internal static void Sync(Component c)
        {
            if (suspend > 0 || c is not MonoBehaviour mb || c.go is null)
                return;
            if (Live(mb) && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool live = Live(mb);
            bool on = live && mb.isEnabled;
            if (on && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable");
            }
            if (!Live(mb))
                StopCoroutines(mb);
        }

        internal static void SyncTree(GameObject go)
        {
            if (suspend > 0 || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
                Sync(c);
            foreach (Transform child in go.tr.children.ToArray())
                SyncTree(child.go);
        }

        // After a scene builder: every object in creation order.
        internal static void SyncAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        Sync(c);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
                if (found != null)
                    break;
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name, args.Length);
            return m == null ? null : Invoke(mb, m, args);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Method(mb.GetType(), name, value == null ? 0 : 1) ?? Method(mb.GetType(), name, value == null ? 1 : 0);
            if (m != null)
                Invoke(mb, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value });
        }

        internal static void SendToObject(GameObject go, string name, object value)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    Send(mb, name, value);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                // Unity reports this as an error; the stub writes it as a plain log line.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        Finish(co);
                    continue;
                }
                object y = top.Current;
                co.yieldFrame = frame;
                co.waitFor = y;
                if (y is WaitForSeconds w)
                    co.resumeAt = time + w.seconds;
                else if (y is WaitForSecondsRealtime r)
                    co.resumeAt = realtime + r.seconds;
                else if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                else if (y is Coroutine other && other.done)
                    continue;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.coroutines.ToArray())
                Finish(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= frame)
                return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _:
                    return time >= co.resumeAt - 1e-6;
                case WaitForSecondsRealtime _:
                    return realtime >= co.resumeAt - 1e-6;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (!Live(co.owner))
                    Finish(co);
                else if (Ready(co))
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke pi in invokes.ToArray())
            {
                if (pi.target.destroyed)
                    invokes.Remove(pi);
                else if (pi.frame < frame && time >= pi.due - 1e-6)
                {
                    invokes.Remove(pi);
                    Call(pi.target, pi.method);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is not null && !obj.destroyed && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj is GameObject go)
                    DestroyNow(go);
                else if (obj is Component c)
                {
                    if (c is not Transform)
                        DestroyComponentNow(c, true);
                }
                else
                    obj.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Physics.colliders.RemoveAll(c => c.destroyed);
            Physics.bodies.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.tr.children.ToArray())
                DestroyNow(child.go);
            foreach (Component c in go.components.ToArray())
                DestroyComponentNow(c, false);
            go.destroyed = true;
            go.tr.Link(null);
        }

        static void DestroyComponentNow(Component c, bool detach)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Call(mb, "OnDisable");
                }
                StopCoroutines(mb);
                if (mb.awoken)
                    Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            if (detach)
                c.go.components.Remove(c);
        }

        // Scene change: the old scene's objects go at once (not the DontDestroyOnLoad ones, nor prefabs).
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parentTr is null && !go.isPrefab && !go.dontDestroy)
                    DestroyNow(go);
            FlushDestroyed();
        }

        // ---- Instantiate ----

        const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
                return (T)original.CloneAsset();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            suspend++;
            try
            {
                root = CopyTree(source, map);
                root.objName = source.objName + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component c)
                        CopyFields(c, (Component)pair.Value, map);
                if (parent is not null)
                    root.tr.Link(parent);
                else
                {
                    root.tr.localPos = source.tr.position;
                    root.tr.localRot = source.tr.rotation;
                }
                if (placed)
                {
                    root.tr.position = position;
                    root.tr.rotation = rotation;
                }
            }
            finally
            {
                suspend--;
            }
            SyncTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.objName);
            copy.active = source.active;
            copy.tagName = source.tagName;
            map[source] = copy;
            map[source.tr] = copy.tr;
            foreach (Component c in source.components)
                if (c is not Transform && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(n);
                    map[c] = n;
                }
            foreach (Transform child in source.tr.children)
                CopyTree(child.go, map).tr.Link(copy.tr);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft)
            {
                Transform tt = (Transform)to;
                tt.localPos = ft.localPos;
                tt.localRot = ft.localRot;
                tt.localScl = ft.localScl;
            }
            if (from is Behaviour fb)
                ((Behaviour)to).isEnabled = fb.isEnabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(AllFields))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                        continue;
                    if (engineType)
                    {
                        if (!typeof(IDictionary).IsAssignableFrom(f.FieldType))
                        {
                            object v = f.GetValue(from);
                            f.SetValue(to, v is Object o && map.TryGetValue(o, out object m) ? m : v);
                        }
                    }
                    else if (Serialization.IsSerialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
                }
            }
        }

        // Unity's serialized copy: references inside the copy are remapped, lists, arrays and [Serializable]
        // classes are copied, and null strings, arrays, lists and serializable classes come out empty.
        static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return v is not null && map.TryGetValue(v, out object m) ? m : v;
            if (type == typeof(string))
                return v ?? "";
            if (type.IsValueType)
                return v;
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array src = (Array)v;
                Array a = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(CopyValue(src.GetValue(i), et, map, depth + 1), i);
                return a;
            }
            if (Serialization.IsList(type))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                if (v is IList src)
                    foreach (object e in src)
                        list.Add(CopyValue(e, et, map, depth + 1));
                return list;
            }
            if (depth > 7)
                return null;
            object copy = Serialization.Create(type);
            if (v is not null)
                foreach (FieldInfo f in Serialization.Fields(type))
                    f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return copy;
        }
    }
}
