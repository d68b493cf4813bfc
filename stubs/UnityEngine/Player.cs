// Stand-in for the Unity player loop (Unity engine): build list, scene loads, lifecycle calls, coroutines, Invoke, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host drives. Scenes are (name, builder) pairs; a builder runs with lifecycle deferred:
    /// the objects it makes get Awake/OnEnable after it returns, in creation order, then sceneLoaded is
    /// raised and Start runs in the next Frame before the first Update.
    /// </summary>
    public static class Player
    {
        public const float Step = 1f / 30f;
        const double Eps = 1e-5;

        internal static int World;
        static int assetDepth, pendingScene = -1;
        static bool building;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();   // every GameObject, assets flagged
        static readonly List<ScriptableObject> enabledAssets = new List<ScriptableObject>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal string name;
            internal readonly Coroutine handle = new Coroutine();
            internal int frame;
            internal double until;
            internal Coroutine waitFor;
        }

        internal static bool MakingAssets => assetDepth > 0;

        /// <summary>True once Application.Quit() has run.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Every live scene object (active or not, kept ones too), never assets or prefabs.</summary>
        public static IEnumerable<GameObject> Objects => SceneObjects();

        /// <summary>A fresh world: every object counts as destroyed (no callbacks), all state is cleared.</summary>
        public static void Reset()
        {
            World++;
            scenes.Clear(); objects.Clear(); enabledAssets.Clear(); deferred.Clear();
            destroys.Clear(); routines.Clear(); invokes.Clear();
            assetDepth = 0; pendingScene = -1; building = false; HasQuit = false;
            Time.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.targetFrameRate = -1;
            QualitySettings.antiAliasing = 0;
            Advertisements.Advertisement.ResetForNewWorld();
            ChartboostSDK.Chartboost.ResetForNewWorld();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.ResetForNewWorld();
            RCC_Settings.ResetForNewWorld();
            GUI.ResetForNewWorld();
        }

        /// <summary>Appends a scene to the build list (its index is the order added).</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Runs build with no lifecycle, marks the result and its children as an asset, and
        /// registers it for Resources.Load(path).</summary>
        public static GameObject Prefab(string path, Func<GameObject> build)
        {
            GameObject g;
            assetDepth++;
            try { g = build(); } finally { assetDepth--; }
            MarkAsset(g);
            Resources.Register(path, g);
            return g;
        }

        /// <summary>One frame: clocks, Starts, Updates, coroutines, Invokes, OnGUI, destroys, a pending load.</summary>
        public static void Frame()
        {
            if (pendingScene >= 0) LoadNow();
            Time.Advance(Step);
            var live = Live();
            foreach (var mb in live)
                if (mb.isOn && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            foreach (var mb in live) if (mb.isOn && mb.started) Call(mb, "Update");
            RunRoutines();
            RunInvokes();
            foreach (var mb in Live()) if (mb.isOn) Call(mb, "OnGUI");
            RunDestroys();
            if (pendingScene >= 0) LoadNow();
        }

        // ---- objects and lifecycle ----

        internal static void Register(GameObject g) => objects.Add(g);
        internal static GameObject[] SceneObjects() => objects.Where(g => !g.isAsset && !g.IsDead).ToArray();

        static MonoBehaviour[] Live() => SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.isOn).ToArray();

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        internal static void MarkAsset(GameObject g)
        {
            foreach (var x in Tree(g)) x.isAsset = true;
        }

        // Brings a MonoBehaviour in line with its object's state: Awake the first time it is active,
        // OnEnable/OnDisable when active-and-enabled changes; coroutines stop when the object is inactive.
        internal static void Sync(MonoBehaviour mb)
        {
            if (building) { if (!deferred.Contains(mb)) deferred.Add(mb); return; }
            var g = mb.gameObject;
            if (mb.IsDead || g.isAsset) return;
            if (g.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            bool on = !mb.IsDead && g.activeInHierarchy && mb.enabled;
            if (on && !mb.isOn) { mb.isOn = true; Call(mb, "OnEnable"); }
            else if (!on && mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
            if (!g.activeInHierarchy) StopRoutines(mb, r => true);
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var x in Tree(g).ToArray())
                foreach (var mb in x.components.OfType<MonoBehaviour>().ToArray()) Sync(mb);
        }

        internal static void Enable(ScriptableObject so)
        {
            enabledAssets.Add(so);
            Call(so, "OnEnable");
        }

        // Calls a method found by name (private too); with the argument when it takes one parameter.
        // An exception is logged, as Unity does, and play goes on.
        internal static object Call(Object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name, arg != null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException t ? t.InnerException : e); return null; }
        }

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var found)) return found;
            var candidates = new List<MethodInfo>();
            for (var t = type; t != null && t.Assembly != typeof(object).Assembly && t != typeof(MonoBehaviour)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            found = candidates.OrderBy(m => m.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return methods[(type, name, withArg)] = found;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is not null) destroys.Add((obj, Time.t + t));
        }

        static void RunDestroys()
        {
            while (destroys.Any(d => d.at <= Time.t + Eps))
            {
                var due = destroys.First(d => d.at <= Time.t + Eps);
                destroys.Remove(due);
                DestroyNow(due.obj);
            }
        }

        // OnDisable then OnDestroy (for what was awoken) on a GameObject and its children, then gone.
        // The scripts destroy only GameObjects.
        static void DestroyNow(Object o)
        {
            if (o.IsDead || o is not GameObject g) return;
            var tree = Tree(g).ToArray();
            var mbs = tree.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var mb in mbs) TurnOff(mb);
            foreach (var mb in mbs) if (mb.awoken) Call(mb, "OnDestroy");
            g.transform.SetParentRaw(null);
            foreach (var x in tree)
            {
                x.destroyed = true;
                objects.Remove(x);
                foreach (var c in x.components) Kill(c);
            }
        }

        static void TurnOff(MonoBehaviour mb)
        {
            if (!mb.isOn) return;
            mb.isOn = false;
            Call(mb, "OnDisable");
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopRoutines(mb, r => true); CancelInvokes(mb, null); }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator steps, string name)
        {
            if (steps == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, steps = steps, name = name };
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        // Runs to the next yield: null or any value waits a frame, WaitForSeconds scaled time, a Coroutine its end.
        static void Advance(Routine r)
        {
            r.frame = Time.frameCount;
            r.until = 0;
            r.waitFor = null;
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { End(r); return; }
            if (r.steps.Current is WaitForSeconds w) r.until = Time.t + w.seconds;
            else if (r.steps.Current is Coroutine c) r.waitFor = c;
        }

        static void End(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        static void RunRoutines()
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.IsDead || !r.owner.gameObject.activeInHierarchy) End(r);
                else if (Time.frameCount > r.frame && (r.waitFor == null || r.waitFor.done) && Time.t + Eps >= r.until) Advance(r);
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            foreach (var r in routines.Where(r => ReferenceEquals(r.owner, owner) && which(r)).ToArray()) End(r);
        }

        // ---- Invoke (scaled time) ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay) => invokes.Add((owner, name, Time.t + delay));

        internal static void CancelInvokes(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Time.t + Eps).OrderBy(i => i.at).ToArray())
                if (invokes.Remove(i) && !i.owner.IsDead) Call(i.owner, i.name);
        }

        // ---- scenes and quitting ----

        internal static void RequestLoad(int index)
        {
            if (index >= 0 && index < scenes.Count) pendingScene = index;
            else Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not in the build list.");
        }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index >= 0) pendingScene = index;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build list.");
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var g in SceneObjects()) if (g.transform.parent is null && !g.kept) DestroyNow(g);
            destroys.RemoveAll(d => d.obj.IsDead);
            SceneManager.active = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            var made = deferred.ToArray();
            deferred.Clear();
            foreach (var mb in made) Sync(mb);
            SceneManager.RaiseLoaded();
        }

        // OnApplicationQuit to live MonoBehaviours, then OnDisable to enabled ScriptableObjects.
        internal static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (var g in SceneObjects().Where(g => g.activeInHierarchy))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Call(mb, "OnApplicationQuit");
            var assets = enabledAssets.Where(a => !a.IsDead).ToArray();
            enabledAssets.Clear();
            foreach (var a in assets) Call(a, "OnDisable");
        }
    }
}
