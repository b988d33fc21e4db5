// Stand-in for the Unity engine's Transform (UnityEngine): position, rotation and scale in a parent/child hierarchy; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Transform, lossyScale, TransformPoint and InverseTransformPoint are private
    /// here, and there is no Find, Rotate, Translate or TransformDirection. GetChild with a bad
    /// index throws the list's ArgumentOutOfRangeException, where Unity throws a UnityException.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get
            {
                return parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            }
            set
            {
                localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return parentT is null ? localRotation : parentT.rotation * localRotation;
            }
            set
            {
                localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
            }
        }

        private Vector3 lossyScale
        {
            get
            {
                return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                return rotation.eulerAngles;
            }
            set
            {
                rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 localEulerAngles
        {
            get
            {
                return localRotation.eulerAngles;
            }
            set
            {
                localRotation = Quaternion.Euler(value);
            }
        }

        public Vector3 forward
        {
            get
            {
                return rotation * Vector3.forward;
            }
        }

        public Vector3 right
        {
            get
            {
                return rotation * Vector3.right;
            }
        }

        public Vector3 up
        {
            get
            {
                return rotation * Vector3.up;
            }
        }

        public Transform parent
        {
            get
            {
                return parentT;
            }
            set
            {
                SetParent(value, true);
            }
        }

        public int childCount
        {
            get
            {
                return children.Count;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentT))
            {
                return;
            }
            Vector3 p = position;
            Vector3 s = lossyScale;
            Quaternion r = rotation;
            if (!(parentT is null))
            {
                parentT.children.Remove(this);
            }
            parentT = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                localScale = newParent is null ? s : Divide(s, newParent.lossyScale);
            }
            Host.Activate(gameObject);
        }

        private Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
            {
                rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
            }
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
