// Stand-in for Unity's joints: plain, enough for the game's code to run (a jointed body follows its connectedBody).

namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        internal bool followInit;
        internal Vector3 followPos;
        internal Quaternion followRot;
    }

    public class FixedJoint : Joint
    {
    }

    public class SpringJoint : Joint
    {
    }

    public class CharacterJoint : Joint
    {
        public bool enableProjection;
    }
}
