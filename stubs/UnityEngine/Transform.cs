// Stand-in for the engine (see README.md): the object hierarchy and its 2D placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTF;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public bool hasChanged = true;

        internal void TakeOver(Transform old)
        {
            gameObject = old.gameObject;
            parentTF = old.parentTF;
            children.AddRange(old.children);
            foreach (Transform child in children) child.parentTF = this;
            if (parentTF != null) parentTF.children[parentTF.children.IndexOf(old)] = this;
            localPos = old.localPos;
            localRot = old.localRot;
            localScl = old.localScl;
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get { return parentTF; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTF == null ? this : parentTF.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTF) return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentTF?.children.Remove(this);
            parentTF = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = parentTF == null ? Vector3.one : parentTF.lossyScale;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            Engine.OnReparented(gameObject, wasActive);
            hasChanged = true;
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTF == null) return;
            parentTF.children.Remove(this);
            parentTF.children.Insert(Mathf.Clamp(index, 0, parentTF.children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // ---- Local values ----

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; hasChanged = true; }
        }

        // ---- World values (translation, rotation and scale down the parent chain) ----

        public Vector3 position
        {
            get { return parentTF == null ? localPos : parentTF.TransformPoint(localPos); }
            set { localPosition = parentTF == null ? value : parentTF.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTF == null ? localRot : parentTF.rotation * localRot; }
            set { localRotation = parentTF == null ? value : Quaternion.Inverse(parentTF.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTF == null ? localScl : Vector3.Scale(parentTF.lossyScale, localScl); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 local = Quaternion.Inverse(rotation) * v;
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z), Space.Self);
        }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Rotate(new Vector3(x, y, z), relativeTo);
        }
    }

    /// <summary>A UI transform: world position is screen position; the rect is for hit tests.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(1f, 1f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// This rect is built from sizeDelta and pivot alone; in Unity the anchors also count, and
        /// sizeDelta equals the rect's size only when the anchors coincide.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>Whether a screen (= world) point lies inside the rect.</summary>
        internal bool ContainsWorldPoint(Vector2 point)
        {
            Vector3 local = InverseTransformPoint(new Vector3(point.x, point.y, position.z));
            return rect.Contains(new Vector2(local.x, local.y));
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return rect.ContainsWorldPoint(screenPoint);
        }

        /// <summary>
        /// The camera is ignored because every screen point is taken as a world point; Unity uses
        /// it to cast into Screen Space - Camera and World Space canvases.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.ContainsWorldPoint(screenPoint);
        }

        /// <summary>
        /// This stub ignores the camera and always returns true; Unity returns false when the ray
        /// from the screen point misses the rect's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
