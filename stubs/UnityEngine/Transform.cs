/*
 * Stand-in for Unity's Transform: the hierarchy (parent, children, lookup by slash path) and
 * positions. World positions are plain translation and scale arithmetic; rotations are only held.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField;
        private Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 local) { return position + Vector3.Scale(lossyScale, local); }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, d = world - position;
            return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>Setting it keeps the world position and scale, as Unity's parent setter does.</summary>
        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        private void SetParent(Transform newParent)
        {
            if (newParent == parentField) return;
            Vector3 worldPos = position, worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this);
            else World.RemoveRoot(gameObject);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (gameObject.live) World.AddRoot(gameObject);
            position = worldPos;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScaleField = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive) World.Activate(gameObject);
            else if (wasActive && !nowActive) World.Deactivate(gameObject);
        }

        /// <summary>Joins a child to a tree that is being built, keeping its local values.</summary>
        internal void AttachDetached(Transform newParent)
        {
            parentField = newParent;
            newParent.children.Add(this);
        }

        /// <summary>Finds a child by name or slash path, inactive ones included, as Unity does.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (!child.destroyed && child.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string path) { return Find(path); }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return null;
            Component c = gameObject.GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in children.ToArray())
            {
                c = child.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
