// Part of the Unity engine stand-in: Engine, the stand-in's own control surface (scene, frame loop, lifecycle, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine holds the whole scene in static lists and drives it by hand. A caller runs Frame or
    /// Run, and each frame advances the clock and steps the scripts, coroutines, Invokes and queued
    /// Destroys. Each script callback is found by reflection on the script's own classes and
    /// invoked with its exceptions logged, not thrown. Sync ties each behaviour's Awake, OnEnable
    /// and OnDisable to its object's active state and enabled flag. DestroyGameObject disables and
    /// destroys a whole tree before marking it, which also drops its coroutines and Invokes. Reset
    /// clears all of this static state between runs.
    /// </summary>
    public static class Engine
    {
        /// <summary>Where Resources.Load looks (default: Resources beside the program).</summary>
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Levels asked for by Application.LoadLevel*, as index or name.</summary>
        public static List<string> LoadedLevels { get; } = new List<string>();
        /// <summary>File names given to Application.CaptureScreenshot (nothing is written).</summary>
        public static List<string> Screenshots { get; } = new List<string>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<WWW> pendingWWW = new List<WWW>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static int frameCount;
        internal static double now;
        internal static bool loadingAssets;   // new GameObjects are prefab assets (no scene, no lifecycle)

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        /// <summary>Destroys every scene object at once and clears coroutines, invokes, caches and time.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyGameObject(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingWWW.Clear();
            Prefab.ClearCache();
            frameCount = 0;
            now = 0;
            QuitRequested = false;
            LoadedLevels.Clear();
            Screenshots.Clear();
            GL.Recorded.Clear();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>One frame: Start calls, Update, coroutines, LateUpdate, rendering (OnPostRender), due Invokes, then pending Destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            // Game time comes from the frame count, not from elapsed real time as in Unity: with a
            // deltaTime of 0.02, frame 50 gives now 1.0 whatever the wall clock says.
            now = frameCount * (double)Time.deltaTime;
            foreach (WWW w in pendingWWW.ToArray()) w.WaitDone();
            pendingWWW.Clear();

            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, "Update");
            StepCoroutines();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, "LateUpdate");
            Render();
            RunInvokes();
            // Queued Destroys run last, after OnPostRender and the Invokes, whereas Unity finishes
            // them before rendering. A Destroy requested from OnDestroy joins the queue again and
            // is handled by this same loop.
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // The one camera draws the frame anew: GL keeps only this frame's drawing, made by the scripts'
        // OnPostRender (a script that has one is taken to sit on the camera).
        static void Render()
        {
            GL.Recorded.Clear();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, "OnPostRender");
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.live || b.started || b.destroyed) continue;
                    b.started = true;
                    any = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
                }
                if (!any) break;
            }
        }

        // ---- lifecycle ----

        // Brings one behaviour's lifecycle in line with its object's active state and its enabled flag.
        internal static void Sync(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            bool active = b.mGameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.mGameObject.activeInHierarchy;
            }
            if (active && b.mEnabled && !b.live)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
            else if ((!active || !b.mEnabled) && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (!active) StopCoroutines(b);
        }

        // Syncs every behaviour of an object and its children (after SetActive, re-parenting, Instantiate).
        internal static void SyncTree(GameObject go)
        {
            if (go.isAsset) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.mTransform.children.ToArray()) SyncTree(child.mGameObject);
        }

        internal static bool ExistsInactive(string name)
        {
            var stack = new Stack<Transform>();
            foreach (GameObject r in roots) stack.Push(r.mTransform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.mGameObject.name == name && !t.mGameObject.activeInHierarchy) return true;
                foreach (Transform c in t.children) stack.Push(c);
            }
            return false;
        }

        // ---- destroy ----

        internal static void RequestDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform) Debug.LogWarning("Can't destroy a Transform; destroy its GameObject instead");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.mGameObject.components.Remove(c);
                MarkDestroyed(c);
            }
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.live && !b.destroyed) { b.live = false; Call(b, "OnDisable"); }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            if (go.mTransform.mParent != null) go.mTransform.mParent.children.Remove(go.mTransform);
            else roots.Remove(go);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) MarkDestroyed(c);
            }
        }

        static void MarkDestroyed(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                StopCoroutines(b);
                invokes.RemoveAll(i => i.owner == b);
            }
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.mTransform.children) CollectTree(c.mGameObject, list);
        }

        // ---- reflection calls ----

        static readonly Dictionary<(Type, string), MethodInfo> noArgMethods = new Dictionary<(Type, string), MethodInfo>();

        // The most derived method of that name without parameters, private ones included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (noArgMethods.TryGetValue((type, name), out MethodInfo found)) return found;
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == 0) { found = m; break; }
            noArgMethods[(type, name)] = found;
            return found;
        }

        // Methods of that name declared by the script's own classes (not by the engine's base classes), most derived first.
        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name) yield return m;
        }

        internal static object Call(MonoBehaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            return m == null ? null : Invoke(m, b, null);
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- messages ----

        internal static void Send(GameObject go, string method, object value, SendMessageOptions options)
        {
            if (!SendTo(go, method, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static void SendUpwards(GameObject go, string method, object value, SendMessageOptions options)
        {
            bool found = false;
            for (Transform t = go.mTransform; t != null; t = t.mParent) found |= SendTo(t.mGameObject, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static void Broadcast(GameObject go, string method, object value, SendMessageOptions options)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            bool found = false;
            foreach (GameObject g in tree)
                if (g.activeInHierarchy) found |= SendTo(g, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }

        // Calls the method (0 or 1 argument) on every MonoBehaviour of the object; true if one had it.
        static bool SendTo(GameObject go, string method, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo m = PickReceiver(b.GetType(), method, value, out object[] args);
                if (m == null) continue;
                found = true;
                if (Invoke(m, b, args) is IEnumerator e) StartCoroutine(b, e);
            }
            return found;
        }

        // With a value: a one-parameter method taking it, else a parameterless one; without: parameterless first.
        static MethodInfo PickReceiver(Type type, string method, object value, out object[] args)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, method))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && none == null) none = m;
                if (ps.Length != 1 || one != null) continue;
                Type pt = ps[0].ParameterType;
                if (value == null || pt.IsInstanceOfType(value)) one = m;
                else if (value is IConvertible && pt.IsPrimitive) one = m;
            }
            args = null;
            if (one != null && (value != null || none == null))
            {
                Type pt = one.GetParameters()[0].ParameterType;
                try
                {
                    if (value == null) args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                    else args = new[] { pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt, CultureInfo.InvariantCulture) };
                    return one;
                }
                catch (Exception) when (none != null) { }
            }
            return none;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.stopped) return;
            if (!more)
            {
                c.done = true;
                c.stopped = true;
                coroutines.Remove(c);
                Coroutine parent = c.parent;
                if (parent != null && !parent.stopped && parent.waitFor == c) Step(parent);
                return;
            }
            c.stepFrame = frameCount;
            object y = c.routine.Current;
            c.waitFor = y;
            if (y is WaitForSeconds w) c.resumeAt = now + w.seconds;
            else if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested);
            if (c.waitFor is Coroutine child) child.parent = c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.stepFrame == frameCount) return false;
            switch (c.waitFor)
            {
                case WaitForSeconds _: return now + 1e-6 >= c.resumeAt;
                case Coroutine child: return child.done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.stopped && Ready(c)) Step(c);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner != b) continue;
                c.stopped = true;
                coroutines.Remove(c);
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (now + 1e-6 < i.due || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (FindMethod(i.owner.GetType(), i.method) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, i.method);
            }
        }
    }
}
