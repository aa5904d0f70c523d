// Stand-in for the Unity engine's player loop: the frame driver that the host and the tests step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static string _pendingScene;
        static bool _inFrame;

        /// <summary>Scene builders by scene name, run by SceneManager.LoadScene.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static IEnumerable<GameObject> Objects => _objects.Where(g => !g.destroyed && !g.IsPrefab).ToList();
        /// <summary>The scene objects active in the hierarchy.</summary>
        internal static List<GameObject> LiveObjects => _objects.Where(g => g.Live).ToList();
        public static bool QuitRequested { get; internal set; }

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; }

        /// <summary>Marks an object as an asset: out of the scene, no lifecycle, only there to be instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.ChangeLife(() => go.isPrefab = true);
            return go;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-6f; t += 1f / 60f) Step();
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            _inFrame = true;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (var b in Behaviours())
                if (!b.started && IsEnabledLive(b)) { b.started = true; StartRoutine(b, Call(b, "Start")); }
            // FixedUpdate runs once per Step when time is not paused, unlike Unity, which runs it
            // zero or more times per frame to keep a fixed timestep.
            if (Time.timeScale > 0f) ForEachLive("FixedUpdate");
            Physics2D.StepTriggers();
            ForEachLive("Update");
            RunInvokes();
            RunCoroutines();
            ForEachLive("LateUpdate");
            foreach (var d in _destroys.Where(d => d.time <= Time.time).ToList()) { _destroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            _inFrame = false;
            if (_pendingScene != null) { var scene = _pendingScene; _pendingScene = null; LoadScene(scene); }
        }

        public static void Reset()
        {
            foreach (var go in _objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            _objects.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroys.Clear();
            _pendingScene = null; _inFrame = false; QuitRequested = false;
            Time.Reset(); Input.Reset(); SceneManager.activeScene = default; PlayerPrefs.Reload();
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        static List<MonoBehaviour> Behaviours() => _objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void ForEachLive(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && IsEnabledLive(b)) Call(b, message);
        }

        internal static bool IsEnabledLive(Component c) => c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed && b.gameObject.Live;

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enabledCalled && b.gameObject.Live) { b.enabledCalled = true; Call(b, "OnEnable"); }
        }

        internal static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.gameObject.Live) StopCoroutines(r => r.Owner == b);
            if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
        }

        /// <summary>Calls a message on every MonoBehaviour of the object that declares it, enabled or not.</summary>
        public static void Send(GameObject go, string method, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Call(b, method, arg);
        }

        internal static object Call(object target, string method, object arg = null)
        {
            var type = target.GetType();
            if (!_methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                _methods[(type, method)] = info;
            }
            if (info == null) return null;
            var ps = info.GetParameters();
            try { return info.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e)
            {
                if (!CatchErrors) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>When true (the host), an exception in a script is logged and the frame goes on, as in the engine.</summary>
        public static bool CatchErrors { get; set; }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            // On an inactive object this returns null without a message, unlike Unity, which logs
            // an error that the coroutine couldn't be started.
            if (routine == null || !owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { Owner = owner, Routine = routine, MethodName = name };
            c.Stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void StartRoutine(MonoBehaviour b, object result)
        {
            if (result is IEnumerator e) StartCoroutine(b, e, "Start");
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (var c in _coroutines.Where(match).ToList()) { c.Done = true; _coroutines.Remove(c); }
        }

        static void RunCoroutines()
        {
            foreach (var c in _coroutines.ToList())
                if (!c.Done && c.Frame < Time.frameCount && Ready(c.Waiting)) Advance(c);
        }

        static bool Ready(object w)
        {
            switch (w)
            {
                case WaitForSeconds s: return Time.time >= s.Until;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine c: return c.Done;
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                if (c.Owner.destroyed || c.Done) { Finish(c); return; }
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Finish(c); if (!CatchErrors) throw; Debug.LogError(e); return; }
                if (!moved) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds s) s.Until = Time.time + s.Seconds;
                if (y is WaitForSecondsRealtime r) r.Until = Time.unscaledTime + r.Seconds;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                c.Frame = Time.frameCount;
                return;
            }
            Finish(c);
        }

        static void Finish(Coroutine c) { c.Done = true; _coroutines.Remove(c); }

        // Invokes
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time });

        static void RunInvokes()
        {
            foreach (var i in _invokes.ToList())
            {
                if (i.Owner.destroyed) { _invokes.Remove(i); continue; }
                if (i.Time > Time.time || !_invokes.Contains(i)) continue;
                _invokes.Remove(i);
                Call(i.Owner, i.Method);
            }
        }

        // Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is ScriptableObject) { obj.destroyed = true; return; }
            if (delay <= 0f && obj.destroyPending) return;
            obj.destroyPending = true;
            _destroys.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                _objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component comp) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Deactivate(b);
                if (b.awoken) Call(b, "OnDestroy");
                StopCoroutines(r => r.Owner == b);
                _invokes.RemoveAll(i => i.Owner == b);
            }
            c.destroyed = true;
        }

        // Scenes
        internal static void LoadScene(string name)
        {
            if (_inFrame) { _pendingScene = name; return; }
            foreach (var go in _objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.IsPrefab).ToList()) DestroyNow(go);
            SceneManager.activeScene = new Scene(name);
            if (Scenes.TryGetValue(name, out var build)) build();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
