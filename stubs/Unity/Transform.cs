// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, a position/scale hierarchy
// without rotation (world position = parent position + localPosition scaled by the parent's lossy
// scale). Plain replacement that lets the game's scripts run without Unity; it renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Kept but not applied: the stand-in's hierarchy has no rotation.
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPosition;
                }
                return parentTransform.position + Vector3.Scale(localPosition, parentTransform.lossyScale);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                localPosition = Divide(value - parentTransform.position, parentTransform.lossyScale);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScale;
                }
                return Vector3.Scale(parentTransform.lossyScale, localScale);
            }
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
            return children[index];
        }

        // Moves the object under parent (null: to the root). With worldPositionStays the world
        // position and scale are kept, otherwise the local ones.
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == parentTransform)
            {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            if (parent != null && parent.gameObject.isPrefab)
            {
                Engine.MakePrefab(gameObject);
            }
            Engine.SyncTree(gameObject);
        }

        // No rotation in the stand-in: directions are unchanged.
        public Vector3 TransformDirection(Vector3 direction)
        {
            return direction;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    // A Transform with a size. anchoredPosition is the local x,y position and the rectangle is centred
    // on the object's position (pivot in the middle).
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }
    }
}
