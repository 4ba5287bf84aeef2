// Part of the Unity engine stand-in: Transform (hierarchy, local and world placement, child lookup).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return ToWorld(localPosition, mParent); }
            set { localPosition = mParent == null ? value : mParent.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        static Vector3 ToWorld(Vector3 p, Transform t)
        {
            for (; t != null; t = t.mParent) p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
            return p;
        }

        // A world point in this transform's local space.
        Vector3 ToLocal(Vector3 world)
        {
            Vector3 p = mParent == null ? world : mParent.ToLocal(world);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return Divide(p, localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        /// <summary>Re-parents keeping the world placement, as Unity does.</summary>
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        internal void SetParent(Transform value, bool worldPositionStays)
        {
            if (value == mParent) return;
            for (Transform t = value; t != null; t = t.mParent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(value);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = mParent == null ? scale : Divide(scale, mParent.lossyScale);
            }
            Engine.SyncTree(mGameObject);
        }

        // Moves this transform under another one (or to the scene root) without placement or lifecycle work.
        internal void SetParentRaw(Transform value)
        {
            if (mParent != null) mParent.children.Remove(this);
            else Engine.roots.Remove(mGameObject);
            mParent = value;
            if (value != null) value.children.Add(this);
            else if (!mGameObject.isAsset) Engine.roots.Add(mGameObject);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name or "A/B" path, inactive ones included; a missing one becomes a kept placeholder.</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                // Unity's Transform.Find returns null when a part is missing, but this stub
                // creates that part as a placeholder child and keeps it, so the result is never
                // null.
                t = t.Child(part) ?? t.MakePlaceholderChild(part);
            }
            return t;
        }

        public Transform Find(string name)
        {
            return FindChild(name);
        }

        internal Transform Child(string name)
        {
            foreach (Transform c in children)
                if (!c.destroyed && c.mGameObject.name == name) return c;
            return null;
        }

        internal Transform MakePlaceholderChild(string name)
        {
            bool prev = Engine.loadingAssets;
            Engine.loadingAssets = mGameObject.isAsset;
            var go = new GameObject(name) { isPlaceholder = true };
            Engine.loadingAssets = prev;
            go.mTransform.SetParentRaw(this);
            go.layer = mGameObject.layer;
            return go.mTransform;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
