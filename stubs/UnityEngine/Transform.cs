// Stand-in for the Unity engine: the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = Divide(scale, p == null ? Vector3.one : p.lossyScale);
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) Engine.Activate(gameObject);
            else if (wasActive && !isActive) Engine.Deactivate(gameObject);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string n) { return children.Find(c => c.name == n); }
        /// <summary>
        /// Like Find above, this matches only a direct child's whole name, whereas Unity's Find
        /// also accepts a slash-separated path to a deeper child.
        /// </summary>
        public Transform FindChild(string n) { return Find(n); }

        List<Transform> Siblings { get { return parentTransform == null ? null : parentTransform.children; } }
        /// <summary>
        /// A root transform gives 0 here, whereas Unity gives its index among the root objects of
        /// its scene.
        /// </summary>
        public int GetSiblingIndex() { return Siblings == null ? 0 : Siblings.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(System.Math.Max(0, System.Math.Min(index, s.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Vector3 a = axis.normalized;
            double h = angle * System.Math.PI / 360.0;
            float s = (float)System.Math.Sin(h);
            Quaternion q = new Quaternion(a.x * s, a.y * s, a.z * s, (float)System.Math.Cos(h));
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Reads and writes localPosition, ignoring anchors and pivot, whereas Unity measures
        /// anchoredPosition from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
