// Stand-in for the Unity engine: Transform and RectTransform. Kept plain: world position = parent's world
// position + local position (no rotation or scale carried down); rotations do combine down the hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0
    }

    public class Transform : Component
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform Root => parentTr is null ? this : parentTr.Root;

        public Vector3 position
        {
            get { return parentTr is null ? localPos : parentTr.position + localPos; }
            set { localPos = parentTr is null ? value : value - parentTr.position; }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion rotation
        {
            get { return parentTr is null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr is null ? value : parentTr.rotation.Inverse * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.ToEuler(); }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.ToEuler(); }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 right => rotation.Rotate(Vector3.right);

        public Vector3 up => rotation.Rotate(Vector3.up);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.SyncTree(go);
        }

        internal void Link(Transform p)
        {
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            // With Engine.CreateOnDemand set, an index past the end adds empty children until it
            // exists, unlike Unity, which throws for an out-of-range index.
            while (Engine.CreateOnDemand && index >= children.Count)
                new GameObject("GameObject").transform.SetParent(this, false);
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field here, unlinked from position, while in Unity setting anchoredPosition
        /// moves the transform.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}
