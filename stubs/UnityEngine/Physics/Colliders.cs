// Stand-in for Unity's Collider, BoxCollider and RaycastHit: plain, enough for the game's code to run.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>
        /// A collider type that does not override this reports a zero-size box at its transform's
        /// position; Unity reports the world box around the collider's actual shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        internal virtual bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    // A box turned with its transform; bounds is the world axis-aligned box around it.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        public override Bounds bounds
        {
            // The box is computed even when enabled is false; Unity gives an empty box for a
            // disabled collider or an inactive object.
            get
            {
                Quaternion q = transform.rotation;
                Vector3 h = HalfSize, a = q * new Vector3(h.x, 0f, 0f), b = q * new Vector3(0f, h.y, 0f), c = q * new Vector3(0f, 0f, h.z);
                Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x),
                    Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
                return new Bounds(transform.TransformPoint(center), e * 2f);
            }
        }

        // Slab test in the box's own frame; a ray starting inside does not hit it, as in Unity.
        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.TransformPoint(center)), d = inv * direction, h = HalfSize;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i])
                        return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                }
                tMax = Math.Min(tMax, t2);
            }
            if (axis < 0 || tMin > tMax || tMin < 0f)
                return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            distance = tMin;
            normal = transform.rotation * n;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        internal Collider m_Collider;

        public Collider collider => m_Collider;
    }
}
