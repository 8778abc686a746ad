// Stand-in for Unity's Physics: plain, enough for the game's code to run. Each step integrates the rigidbodies,
// rests falling scenery on the solid collider below it, and raises the trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<Pair> touching = new HashSet<Pair>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Rigidbody ignore, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Object.LiveComponents<Collider>())
            {
                // Triggers are always skipped here, unlike Unity, whose raycasts hit triggers by
                // default.
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.Cast(origin, dir, out float distance, out Vector3 normal) && distance <= best
                    && (ignore == null || c.attachedRigidbody != ignore))
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, m_Collider = c };
                }
            }
            return found;
        }

        internal static bool BodyBounds(Rigidbody body, out Bounds bounds)
        {
            bounds = new Bounds(body.transform.position, Vector3.zero);
            bool any = false;
            foreach (Collider c in body.GetComponentsInChildren<Collider>())
            {
                if (!c.enabled || c.isTrigger || c.attachedRigidbody != body)
                    continue;
                if (any)
                    bounds.Encapsulate(c.bounds);
                else
                    bounds = c.bounds;
                any = true;
            }
            return any;
        }

        public static void Simulate(float step)
        {
            Dictionary<Rigidbody, Joint> held = new Dictionary<Rigidbody, Joint>();
            foreach (Joint joint in Object.LiveComponents<Joint>())
            {
                // Any joint with a connected body pins its body rigidly to that body, whatever the
                // joint type, unlike Unity, where a hinge or spring joint still lets the body
                // move.
                Rigidbody body = joint.GetComponent<Rigidbody>();
                if (body && joint.connectedBody && !held.ContainsKey(body))
                    held.Add(body, joint);
            }
            List<Rigidbody> bodies = Object.LiveComponents<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic || held.ContainsKey(body))
                    continue;
                // Bodies never collide with each other here, unlike Unity: a body only rests on
                // solid colliders below it, and a body with a VehicleController is not rested at
                // all.
                bool rests = !body.GetComponent<NWH.VehiclePhysics.VehicleController>();
                BodyBounds(body, out Bounds before);
                body.Integrate(step);
                if (rests)
                    Rest(body, before.min.y);
                body.RecordPose();
            }
            HashSet<Rigidbody> done = new HashSet<Rigidbody>();
            foreach (Rigidbody body in bodies)
                Follow(body, held, done);
            Triggers();
        }

        static void Rest(Rigidbody body, float bottomBefore)
        {
            BodyBounds(body, out Bounds after);
            float bottom = after.min.y;
            if (bottom >= bottomBefore)
                return;
            Vector3 origin = new Vector3(after.center.x, bottomBefore + 0.05f, after.center.z);
            if (Cast(origin, Vector3.down, origin.y - bottom, DefaultRaycastLayers, body, out RaycastHit hit) && hit.point.y > bottom)
            {
                body.transform.position += new Vector3(0f, hit.point.y - bottom, 0f);
                body.Rest();
            }
        }

        static void Follow(Rigidbody body, Dictionary<Rigidbody, Joint> held, HashSet<Rigidbody> done)
        {
            if (body.isKinematic || !held.TryGetValue(body, out Joint joint) || !done.Add(body))
                return;
            Follow(joint.connectedBody, held, done);
            body.Follow(joint);
            body.RecordPose();
        }

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Triggers()
        {
            List<Collider> all = Object.LiveComponents<Collider>().FindAll(c => c.enabled);
            int n = all.Count;
            Bounds[] bounds = new Bounds[n];
            Rigidbody[] owners = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                bounds[i] = all[i].bounds;
                owners[i] = all[i].attachedRigidbody;
            }
            HashSet<Pair> now = new HashSet<Pair>();
            List<Pair> order = new List<Pair>();
            for (int i = 0; i < n; i++)
            {
                if (owners[i] == null)
                    continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || owners[j] == owners[i] || (owners[j] != null && j < i) || !(all[i].isTrigger || all[j].isTrigger))
                        continue;
                    Pair pair = new Pair(all[i], all[j]);
                    // Overlap is tested on axis-aligned boxes, not on collider shapes as in Unity,
                    // and no OnCollision messages are ever sent.
                    if (bounds[i].Intersects(bounds[j]) && now.Add(pair))
                        order.Add(pair);
                }
            }
            foreach (Pair pair in order)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (Pair pair in touching)
                if (!now.Contains(pair) && Live(pair.a) && Live(pair.b))
                    Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send(Pair pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!Live(to) || !other)
                return;
            GameObject target = to.gameObject;
            Rigidbody body = to.attachedRigidbody;
            target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (body && body.gameObject != target && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
