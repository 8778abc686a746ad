// Stand-in for Unity's Transform and RectTransform: plain, enough for the game's code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Transform parent
        {
            get => p;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parent)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            p?.kids.Remove(this);
            p = parent;
            if (parent != null)
            {
                parent.kids.Add(this);
                Host.MoveToScene(go, parent.go.sd);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(s.x == 0 ? ws.x : ws.x / s.x, s.y == 0 ? ws.y : ws.y / s.y, s.z == 0 ? ws.z : ws.z / s.z);
            }
            Host.ActiveChanged(go, was);
        }

        /// <summary>
        /// Multiplies scales axis by axis down the parent chain and ignores rotation, so under a
        /// rotated parent with uneven scale this can differ from Unity's value.
        /// </summary>
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 localEulerAngles
        {
            get => lr.eulerAngles;
            set => lr = Quaternion.Euler(value);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(lp, lr, ls);
                return p == null ? m : p.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 position
        {
            get => p == null ? lp : p.localToWorldMatrix.MultiplyPoint3x4(lp);
            set => lp = p == null ? value : p.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
        public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
    }

    /// <summary>
    /// Has none of Unity's rect, anchor, pivot or size members and acts as a plain Transform.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
