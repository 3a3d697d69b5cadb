// Stand-in for Unity's Transform and RectTransform: the parent chain, sibling order, local and world
// position, rotation and scale, with RectTransform's anchoredPosition and sizeDelta.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => _parent;
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetAsFirstSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Insert(0, this); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            bool wasActive = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            // With worldPositionStays only world position and rotation are restored, and
            // localScale is left as it was. Unity also adjusts localScale to keep the world scale.
            if (worldPositionStays) { position = worldPosition; rotation = worldRotation; }
            if (!wasActive && go.activeInHierarchy) Engine.Wake(go);
            else if (wasActive && !go.activeInHierarchy) Engine.Sleep(go);
        }

        Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                var s = _parent.lossyScale;
                var p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Swaps a plain Transform for a RectTransform, as a UI graphic does.</summary>
        internal void ToRect()
        {
            var rt = new RectTransform { go = go, _parent = _parent, children = children, localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = rt;
            foreach (var child in children) child._parent = rt;
            go.components[0] = rt;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Read and written straight from localPosition's x and y whatever the anchors and pivot.
        /// In Unity it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
