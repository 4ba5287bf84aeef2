// Part of the Unity engine stand-in: GameObject (components, active state, Find, messages, placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GameObject owns its component list and its Transform. It registers each new object as a
    /// scene root with Engine, or, while Engine.loadingAssets is set, keeps it as a prefab asset
    /// outside the scene and the lifecycle. SetActive and AddComponent hand the change to Engine,
    /// so Awake and OnEnable run at once. Lookups skip destroyed components, and an object marked
    /// isPlaceholder answers lookups for component types from the engine's own assembly by adding
    /// them.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform mTransform;
        internal bool mActive = true;
        internal bool isAsset;

        /// <summary>A blank stand-in for missing art (see the design's placeholder rules).</summary>
        public bool isPlaceholder { get; set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.loadingAssets;
            mTransform = (Transform)AddComponentRaw(typeof(Transform));
            if (!isAsset) Engine.roots.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return !isAsset && !destroyed && ActiveInTree; } }

        // Active state inside its own tree (also meaningful for prefab assets).
        internal bool ActiveInTree
        {
            get
            {
                Transform p = mTransform.mParent;
                return mActive && (p == null || p.mGameObject.ActiveInTree);
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || mActive == value) return;
            mActive = value;
            Engine.SyncTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && !r.IsAbstract && GetComponentRaw(r) == null) AddComponent(r);
            }
            Component c = AddComponentRaw(type);
            Engine.Sync(c);
            return c;
        }

        // Creates and attaches a component without any lifecycle call.
        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) Engine.behaviours.Add(mb);
            return c;
        }

        internal Component GetComponentRaw(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder is given an engine or UI-kit component on request, never a project script.
        internal static bool CanInvent(Type type)
        {
            return type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type)
                && !type.IsAbstract && type != typeof(Transform) && !Cloner.IsEngineBase(type);
        }

        public Component GetComponent(Type type)
        {
            Component c = GetComponentRaw(type);
            // Unity returns null for a missing component. Here a placeholder that is not destroyed
            // instead gains and returns a new component of an allowed type, so later lookups find
            // that same instance.
            if (c == null && isPlaceholder && !destroyed && CanInvent(type)) c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c is T t ? t : default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, false, list, true);
            if (list.Count > 0) return list[0];
            if (isPlaceholder && !destroyed && CanInvent(typeof(T))) return GetComponent<T>();
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !go.ActiveInTree) return false;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                    if (firstOnly) return true;
                }
            }
            foreach (Transform child in go.mTransform.children.ToArray())
                if (Collect(child.mGameObject, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }

        public void SendMessageUpwards(string methodName) { Engine.SendUpwards(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { Engine.SendUpwards(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.SendUpwards(this, methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.SendUpwards(this, methodName, value, options); }

        public void BroadcastMessage(string methodName) { Engine.Broadcast(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { Engine.Broadcast(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Broadcast(this, methodName, null, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Engine.Broadcast(this, methodName, value, options); }

        // ---- Find ----

        /// <summary>Active scene objects by name, or by "A/B" path; a missing one becomes a kept placeholder.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            GameObject first = FindActive(parts[0]);
            if (first == null)
            {
                if (Engine.ExistsInactive(parts[0])) return null;
                // Unity's Find returns null for a name it cannot find. Here null comes only when
                // an inactive object of that name exists; otherwise a placeholder root is made and
                // kept in the scene for later calls. Missing path segments become placeholder
                // children the same way.
                first = new GameObject(parts[0]) { isPlaceholder = true };
            }
            GameObject current = first;
            for (int i = 1; i < parts.Length; i++)
            {
                Transform child = current.mTransform.Child(parts[i]);
                if (child != null && !child.mGameObject.mActive) return null;
                if (child == null) child = current.mTransform.MakePlaceholderChild(parts[i]);
                current = child.mGameObject;
            }
            return current;
        }

        static GameObject FindActive(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject g = FindActiveIn(root, name);
                if (g != null) return g;
            }
            return null;
        }

        static GameObject FindActiveIn(GameObject go, string name)
        {
            if (go.destroyed || !go.mActive) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.mTransform.children)
            {
                GameObject g = FindActiveIn(child.mGameObject, name);
                if (g != null) return g;
            }
            return null;
        }
    }
}
