// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (translation and Euler angles only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root => (object)parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, ignoring the parent's
            // rotation and scale, unlike Unity, which applies the parent's full transform.
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            // Returns the local angles, unlike Unity, where eulerAngles is the world rotation.
            get { return localEulerAngles; }
            set { localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(Vector3 eulers) => eulerAngles = localEulerAngles + eulers;
        private static float Wrap(float degrees) => degrees % 360f < 0f ? degrees % 360f + 360f : degrees % 360f;
        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (Object.IsNull(newParent))
            {
                newParent = null;
            }
            if ((object)newParent == parentTransform)
            {
                return;
            }
            for (Transform t = newParent; (object)t != null; t = t.parentTransform)
            {
                if ((object)t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself");
                    return;
                }
            }
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = world;
            }
            if (gameObject.activeInHierarchy != wasActive)
            {
                UnityHost.Propagate(gameObject, !wasActive);
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            if ((object)newParent == null)
            {
                UnityHost.Roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
        }

        internal void Detach()
        {
            if ((object)parentTransform == null)
            {
                UnityHost.Roots.RemoveAll(g => ReferenceEquals(g, gameObject));
            }
            else
            {
                parentTransform.children.RemoveAll(t => ReferenceEquals(t, this));
            }
            parentTransform = null;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
