// Stand-in for the Unity engine, written for this project: the object registry, messages by name,
// coroutines, Invoke, Destroy, Instantiate, the frame and the scenes. Engine is the host-facing side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();
        static List<Component> s_Pending;
        static AsyncOperation s_SceneLoad;

        public static string ActiveScene = "";
        /// <summary>Where Resources.Load reads TextAssets from.</summary>
        public static string ResourcesFolder = "Resources";
        /// <summary>Told of each scene load, after its builder ran.</summary>
        public static Action<string> SceneLoaded;

        // ---- host-facing registries ----
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static bool HasScene(string name) { return s_Scenes.ContainsKey(name); }
        public static void RegisterAsset(string path, Object asset)
        {
            if (!s_Assets.TryGetValue(path, out List<Object> list)) s_Assets[path] = list = new List<Object>();
            list.Add(asset);
        }
        internal static List<Object> Assets(string path) { return s_Assets.TryGetValue(path, out List<Object> l) ? l : null; }

        /// <summary>A prefab: a GameObject outside every scene, never updated, only cloned.</summary>
        public static GameObject NewPrefab(string name) { GameObject go = new GameObject(name); go.isAsset = true; return go; }

        /// <summary>Runs build with Awake/OnEnable held back (as a designer's scene or prefab is set up
        /// before it wakes), then sends them to what was made, in the order it was made.</summary>
        public static void Build(Action build)
        {
            bool outer = s_Pending == null;
            if (outer) s_Pending = new List<Component>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    List<Component> list = s_Pending;
                    s_Pending = null;
                    foreach (Component c in list) Wake(c);
                }
            }
        }

        /// <summary>Every object in the scenes, active or not (prefabs left out).</summary>
        public static IEnumerable<GameObject> AllObjects() { return s_Objects.FindAll(o => !o.IsAsset); }

        // ---- registry ----
        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.IsAsset) continue;
                if (go is T tg) { yield return tg; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (c is T t && !c.m_Destroyed) yield return t;
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.enabled) yield return mb;
            }
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            return s_Methods[(type, name)] = m;
        }

        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Console.WriteLine("Exception in " + c.GetType().Name + "." + m.Name + ": " + ex.InnerException);
            }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
        }

        static void Wake(Component c)
        {
            if (c is Animator a) { if (a.enabled && !a.m_Destroyed && !a.gameObject.IsAsset && a.gameObject.activeInHierarchy) a.OnEnabled(); return; }
            if (!(c is MonoBehaviour mb)) return;
            if (mb.m_Destroyed || mb.m_Awoken || mb.gameObject.IsAsset || !mb.gameObject.activeInHierarchy) return;
            mb.m_Awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (s_Pending != null) s_Pending.Add(c);
            else Wake(c);
        }

        static IEnumerable<Component> Hierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) yield return c;
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (Component c in Hierarchy(child.gameObject)) yield return c;
        }

        internal static void Activated(GameObject go)
        {
            if (go.IsAsset) return;
            foreach (Component c in Hierarchy(go))
            {
                if (s_Pending != null) { if (!s_Pending.Contains(c)) s_Pending.Add(c); }
                else if (c is MonoBehaviour mb && mb.m_Awoken) { if (mb.enabled) Send(mb, "OnEnable"); }
                else Wake(c);
            }
        }

        internal static void Deactivating(GameObject go)
        {
            if (go.IsAsset) return;
            foreach (Component c in Hierarchy(go))
            {
                if (!(c is MonoBehaviour mb) || !mb.m_Awoken) continue;
                StopCoroutines(mb, co => true);
                if (mb.enabled) Send(mb, "OnDisable");
            }
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; s_Coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex);
                more = false;
            }
            if (co.done) return;
            if (!more) { co.done = true; s_Coroutines.Remove(co); ResumeWaiting(co); return; }
            object y = co.routine.Current;
            if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            co.waitingFor = y;
        }

        /// <summary>A coroutine that yielded another goes on in the frame that one ends, as in Unity.</summary>
        static void ResumeWaiting(Coroutine done)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.waitingFor == done && !co.done && !co.owner.m_Destroyed && co.owner.gameObject.activeInHierarchy) Advance(co);
        }

        static void RunCoroutines(Func<object, bool> phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.m_Destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; s_Coroutines.Remove(co); continue; }
                if (phase(co.waitingFor) && (!(co.waitingFor is WaitForSeconds) || Time.time >= co.resumeAt - 1e-5f)) Advance(co);
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time) { s_Invokes.Add((mb, method, Time.time + time)); }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t) { s_Destroys.Add((obj, Time.time + t)); }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivating(go);
                DestroyTree(go);
                Transform parent = go.transform.parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    StopCoroutines(mb, co => true);
                    if (mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken) { StopCoroutines(mb, co => true); Send(mb, "OnDestroy"); }
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is not a GameObject or Component is copied member by member and keeps
            // its name, unlike Unity, which appends "(Clone)".
            if (source == null) return (T)original.CloneShallow();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            bool outer = s_Pending == null;
            if (outer) s_Pending = made;
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            // Every field, serialized or not, keeps or remaps the source's value here, while
            // Unity's Instantiate copies only serialized fields.
            foreach (KeyValuePair<Object, Object> kv in map) if (kv.Value is Component c) Remap(c, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (outer)
            {
                s_Pending = null;
                foreach (Component c in made) Wake(c);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform t = (Transform)source.transform.CloneShallow();
            t.m_Children = new List<Transform>();
            GameObject go = new GameObject(source.name, t) { tag = source.tag, layer = source.layer };
            t.m_GameObject = go;
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                Component cc = c == source.transform ? t : (Component)c.CloneShallow();
                cc.m_GameObject = go;
                if (cc is MonoBehaviour mb) { mb.m_Awoken = false; mb.m_Started = false; }
                if (s_Pending != null) s_Pending.Add(cc);
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParentRaw(t);
            }
            return go;
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type type = target.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "m_Children" || f.Name == "m_Parent") continue;
                    object v = f.GetValue(target);
                    object nv = CopyValue(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
            Type t = v.GetType();
            if (v is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map));
                return copy;
            }
            if (t.IsClass && t.IsSerializable && !(v is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                Remap(copy, map);
                return copy;
            }
            return v;
        }

        // ---- scenes ----
        internal static AsyncOperation LoadScene(string name)
        {
            s_SceneLoad = new AsyncOperation { sceneName = name };
            return s_SceneLoad;
        }

        /// <summary>Loads a scene at once: the host's first scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.persistent && !go.isAsset) DestroyNow(go);
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("Scene loaded: " + name);
            if (s_Scenes.TryGetValue(name, out Action build)) Build(build);
            SceneLoaded?.Invoke(name);
        }

        // ---- the frame ----
        public static void Step()
        {
            // Every step advances time by the fixed FrameTime, unlike Unity, where deltaTime is
            // the measured length of the last frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.timeSinceLevelLoad += FrameTime;

            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.m_Started && mb.m_Awoken) { mb.m_Started = true; Send(mb, "Start"); }
            // FixedUpdate runs exactly once per step here, unlike Unity, which runs it as many
            // times as fixed timesteps fit into the elapsed time, possibly none.
            foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "FixedUpdate");
            Physics2D.StepTriggers();
            RunCoroutines(w => w is WaitForFixedUpdate);
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.m_Started) Send(mb, "Update");

            foreach (var inv in s_Invokes.ToArray())
            {
                if (Time.time < inv.at - 1e-5f) continue;
                s_Invokes.Remove(inv);
                if (inv.mb && inv.mb.gameObject.activeInHierarchy) Send(inv.mb, inv.method);
            }
            RunCoroutines(w => w == null || w is WaitForSeconds || (w is Coroutine c && c.done) || !(w is YieldInstruction));
            foreach (Animator a in FindAll<Animator>()) if (a.enabled) a.Step(FrameTime);
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.m_Started) Send(mb, "LateUpdate");
            RunCoroutines(w => w is WaitForEndOfFrame);

            foreach (var d in s_Destroys.ToArray())
            {
                if (Time.time < d.at - 1e-5f) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (s_SceneLoad != null && s_SceneLoad.allowSceneActivation)
            {
                AsyncOperation op = s_SceneLoad;
                s_SceneLoad = null;
                // A scene name with no registered builder still clears the current scene and
                // builds nothing here, unlike Unity, which logs an error and keeps the current
                // scene.
                LoadSceneNow(op.sceneName);
                op.isDone = true;
            }
            Input.EndFrame();
        }
    }
}
