// Part of the Unity engine stand-in: UnityEngine.Object (names, destroy, "destroyed == null", Instantiate).
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName = "";

        public string name
        {
            get { return this is Component c && (object)c.mGameObject != null ? c.mGameObject.name : mName; }
            set
            {
                if (this is Component c && (object)c.mGameObject != null) c.mGameObject.name = value;
                else mName = value ?? "";
            }
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.RequestDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // This stub uses the short type name, so a GameObject prints as "Cube (GameObject)",
            // while Unity gives the full name, "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }
    }
}
