// Stand-in for Unity's Rigidbody, ForceMode and RigidbodyConstraints: plain, enough for the game's code to run.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 centerOfMass;
        public float maxAngularVelocity = 7f;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] Vector3 m_Velocity, m_AngularVelocity;
        [SerializeField] bool sleeping;
        // Pending forces as velocity change per second.
        internal Vector3 force, torque;
        // Pose after the last step, so a parent's motion does not drag a free body along.
        internal bool simInit;
        internal Vector3 simLocalPos, simWorldPos;
        internal Quaternion simLocalRot, simWorldRot;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; sleeping = false; } }
        /// <summary>
        /// isKinematic has no setter here, unlike Unity, where it can be changed at run time.
        /// </summary>
        public bool isKinematic => m_IsKinematic;
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; sleeping = false; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; sleeping = false; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; sleeping = false; } }
        public Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;

        /// <summary>
        /// A body sleeps here only through Sleep or after resting slowly on scenery; Unity also
        /// puts any slow body to sleep by its own energy threshold.
        /// </summary>
        public void Sleep()
        {
            sleeping = true;
            m_Velocity = m_AngularVelocity = Vector3.zero;
        }

        public void AddForce(Vector3 f)
        {
            sleeping = false;
            force += f / mass;
        }

        // The game only gives torque as an acceleration.
        public void AddTorque(Vector3 t, ForceMode mode)
        {
            sleeping = false;
            torque += t;
        }

        internal void Integrate(float dt)
        {
            Transform t = transform;
            if (simInit && t.localPosition == simLocalPos && t.localRotation == simLocalRot)
            {
                t.position = simWorldPos;
                t.rotation = simWorldRot;
            }
            if (!sleeping)
            {
                Vector3 v = m_Velocity + (force + (m_UseGravity ? Physics.gravity : Vector3.zero)) * dt;
                Vector3 w = m_AngularVelocity + torque * dt;
                v *= Mathf.Clamp01(1f - drag * dt);
                w *= Mathf.Clamp01(1f - angularDrag * dt);
                RigidbodyConstraints c = m_Constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
                if (w.magnitude > maxAngularVelocity)
                    w = w.normalized * maxAngularVelocity;
                m_Velocity = v;
                m_AngularVelocity = w;
                Vector3 com = worldCenterOfMass + v * dt;
                float angle = w.magnitude * dt * Mathf.Rad2Deg;
                if (angle > 0f)
                    t.rotation = (Quaternion.AngleAxis(angle, w.normalized) * t.rotation).normalized;
                t.position = com - t.rotation * centerOfMass;
            }
            force = torque = Vector3.zero;
        }

        // A body held by a joint moves rigidly with the body it is connected to.
        internal void Follow(Joint joint)
        {
            Rigidbody other = joint.connectedBody;
            Transform t = transform, o = other.transform;
            if (!joint.followInit)
            {
                joint.followPos = Quaternion.Inverse(o.rotation) * (t.position - o.position);
                joint.followRot = Quaternion.Inverse(o.rotation) * t.rotation;
                joint.followInit = true;
            }
            t.position = o.position + o.rotation * joint.followPos;
            t.rotation = o.rotation * joint.followRot;
            m_Velocity = other.m_Velocity + Vector3.Cross(other.m_AngularVelocity, t.position - other.worldCenterOfMass);
            m_AngularVelocity = other.m_AngularVelocity;
            sleeping = other.sleeping;
            force = torque = Vector3.zero;
        }

        internal void Rest()
        {
            if (m_Velocity.y < 0f)
                m_Velocity.y = 0f;
            m_Velocity *= 0.9f;
            m_AngularVelocity *= 0.9f;
            if (m_Velocity.sqrMagnitude + m_AngularVelocity.sqrMagnitude < 0.01f)
                Sleep();
        }

        internal void RecordPose()
        {
            Transform t = transform;
            simLocalPos = t.localPosition;
            simLocalRot = t.localRotation;
            simWorldPos = t.position;
            simWorldRot = t.rotation;
            simInit = true;
        }
    }
}
