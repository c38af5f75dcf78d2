/*
 * Engine stand-in: Transform keeps an object's local position, rotation and scale and its place in
 * the hierarchy, and turns points and directions between local and world space through its parents.
 * RectTransform adds the UI size, with anchors and pivot taken at the centre of the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Transform has members this stub lacks, among them TransformDirection, LookAt,
    /// SetSiblingIndex and a public lossyScale; here the world scale is only the internal
    /// LossyScale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Vector3 LocalPositionField;
        private Quaternion LocalRotationField = Quaternion.identity;
        private Vector3 LocalScaleField = Vector3.one;

        [NonSerialized]
        private Transform ParentField;

        [NonSerialized]
        internal List<Transform> Children = new List<Transform>();

        #region Hierarchy

        public Transform parent
        {
            get { return ParentField; }
            set { SetParent(value); }
        }

        internal Transform Root
        {
            get { return ParentField == null ? this : ParentField.Root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, where
            // Unity throws a UnityException.
            return Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToList().GetEnumerator();
        }

        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found?.Children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.LossyScale);
            }
            Engine.RefreshHierarchy(gameObject);
        }

        internal void AttachTo(Transform parent)
        {
            ParentField?.Children.Remove(this);
            ParentField = parent;
            parent?.Children.Add(this);
        }

        #endregion

        #region Space

        public Vector3 localPosition
        {
            get { return LocalPositionField; }
            set { LocalPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return LocalRotationField; }
            set { LocalRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return LocalScaleField; }
            set { LocalScaleField = value; }
        }

        public Vector3 position
        {
            get { return ParentField == null ? LocalPositionField : ParentField.TransformPoint(LocalPositionField); }
            set { LocalPositionField = ParentField == null ? value : ParentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ParentField == null ? LocalRotationField : ParentField.rotation * LocalRotationField; }
            set { LocalRotationField = ParentField == null ? value : Quaternion.Inverse(ParentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return LocalRotationField.eulerAngles; }
            set { LocalRotationField = Quaternion.Euler(value); }
        }

        internal Vector3 LossyScale
        {
            get { return ParentField == null ? LocalScaleField : Multiply(ParentField.LossyScale, LocalScaleField); }
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            LocalRotationField = LocalRotationField * Quaternion.Euler(eulers);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = LocalPositionField + LocalRotationField * Multiply(LocalScaleField, point);
            return ParentField == null ? inParent : ParentField.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = ParentField == null ? point : ParentField.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(LocalRotationField) * (inParent - LocalPositionField), LocalScaleField);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        #endregion
    }

    /// <summary>
    /// Unity's RectTransform also has anchorMin, anchorMax and pivot; this stub has none of them,
    /// so the centred layout cannot be changed.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        private Vector2 SizeDeltaField;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return SizeDeltaField; }
            set { SizeDeltaField = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - SizeDeltaField * 0.5f; }
            set
            {
                Vector2 max = offsetMax;
                SizeDeltaField = max - value;
                anchoredPosition = value + SizeDeltaField * 0.5f;
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + SizeDeltaField * 0.5f; }
            set
            {
                Vector2 min = offsetMin;
                SizeDeltaField = value - min;
                anchoredPosition = min + SizeDeltaField * 0.5f;
            }
        }

        public Rect rect
        {
            get { return new Rect(-SizeDeltaField.x * 0.5f, -SizeDeltaField.y * 0.5f, SizeDeltaField.x, SizeDeltaField.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            SizeDeltaField = axis == Axis.Horizontal ? new Vector2(size, SizeDeltaField.y) : new Vector2(SizeDeltaField.x, size);
        }
    }
}
