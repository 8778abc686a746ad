// Stand-in for Unity's Bounds, Plane, GeometryUtility and Rect: plain, enough for the game's code to run.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5f;
            center = min + extents;
        }

        public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }

        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }

        public Vector3 ClosestPoint(Vector3 point) => Vector3.Min(Vector3.Max(point, min), max);

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }

    [Serializable]
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    }

    public static class GeometryUtility
    {
        // Planes in Unity's order (left, right, bottom, top, near, far), normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // The planes come only from the camera's transform, field of view, aspect and clip
            // distances; Unity builds them from the camera's projection and world-to-camera
            // matrices, so a custom projection matrix has no effect here.
            Transform t = camera.transform;
            Vector3 p = t.position;
            Quaternion q = t.rotation;
            Vector3 f = q * Vector3.forward, u = q * Vector3.up, r = q * Vector3.right;
            Vector3 near = p + f * camera.nearClipPlane;
            if (camera.orthographic)
            {
                Vector3 h = u * camera.orthographicSize, w = r * (camera.orthographicSize * camera.aspect);
                return new[]
                {
                    new Plane(r, near - w), new Plane(-r, near + w), new Plane(u, near - h), new Plane(-u, near + h),
                    new Plane(f, near), new Plane(-f, p + f * camera.farClipPlane)
                };
            }
            float tanV = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), tanH = tanV * camera.aspect;
            return new[]
            {
                new Plane(r + f * tanH, p),
                new Plane(-r + f * tanH, p),
                new Plane(u + f * tanV, p),
                new Plane(-u + f * tanV, p),
                new Plane(f, near),
                new Plane(-f, p + f * camera.farClipPlane)
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal, e = bounds.extents;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (plane.GetDistanceToPoint(bounds.center) + reach < 0f)
                    return false;
            }
            return true;
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
