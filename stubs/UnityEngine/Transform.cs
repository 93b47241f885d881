// Stands in for the Unity engine: Transform and RectTransform (positions as plain vectors, nothing is drawn).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Scales multiply axis by axis and ignore rotation, and TransformPoint,
            // InverseTransformPoint and SetParent build on this; Unity's lossyScale and point
            // transforms go through the full matrix chain, so under a rotated parent with
            // non-uniform scale the results here differ from Unity's.
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform a child of itself.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasKept = root.gameObject.keptOnLoad;
            List<KeyValuePair<GameObject, bool>> before = Life.LiveStates(gameObject);
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                gameObject.keptOnLoad = false;
            }
            else
            {
                // An object taken out of a kept hierarchy stays in the kept scene, as in Unity.
                gameObject.keptOnLoad = wasKept;
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Life.SendActivation(before);
        }

        // Attaches without moving and without messages (used while cloning).
        internal void AttachRaw(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }

        public Transform Find(string n)
        {
            string[] parts = n.Split('/');
            Transform current = this;
            foreach (string part in parts)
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
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? Life.RootIndex(gameObject) : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here, even though GetSiblingIndex reports a root
            // index; in Unity SetSiblingIndex also reorders root objects among the scene's roots.
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
    }

    /// <summary>
    /// A Transform with a UI rectangle. Kept simple: anchoredPosition is localPosition's x and y, and the
    /// rect's size is the parent's size between the anchors plus sizeDelta.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        internal Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = Vector2.zero;
                RectTransform parentRect = parent as RectTransform;
                if (parentRect != null)
                {
                    parentSize = parentRect.rect.size;
                }
                Vector2 size = new Vector2(parentSize.x * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x, parentSize.y * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }
    }
}
