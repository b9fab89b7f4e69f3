// Stand-in for Unity's Transform and RectTransform: a parent chain with local position and rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        Transform parentTransform;
        Quaternion local = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        /// <summary>A zero quaternion, as `new Quaternion()` gives, counts as no rotation.</summary>
        public Quaternion localRotation
        {
            get { return local; }
            set { local = value.Normalized(); }
        }

        /// <summary>
        /// The world position is the parent's position plus the rotated local position, with no
        /// scale, since this stub has no localScale; Unity also applies the parents' scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? local : parentTransform.rotation * local; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalized(); }
        }

        public Vector3 localEulerAngles
        {
            get { return local.eulerAngles; }
            set { local = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return new Matrix4x4 { rotation = rotation, translation = position }; }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                local = local * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }
    }

    public class RectTransform : Transform
    {
    }
}
