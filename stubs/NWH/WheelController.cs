// Stand-in for NWH Wheel Controller 3D's WheelController: plain, enough for the game's code to run.
using System;
using UnityEngine;

namespace NWH.WheelController3D
{
    // A wheel's state; the VehicleController grounds it and fills its friction each physics step.
    public class WheelController : MonoBehaviour
    {
        [Serializable]
        public class Friction
        {
            // Grip: the most push the wheel passes on, per newton of load on it
            public float forceCoefficient = 1f;
            public float slip;
            public float force;
        }

        [Serializable]
        public class WheelHit
        {
            public Collider collider;
        }

        public class FrictionPreset
        {
            public enum FrictionPresetEnum
            {
                Generic,
                Dirt,
                Sand
            }
        }

        public float radius = 0.4f;
        public float damperUnitBumpForce = 500f;
        public float damperUnitReboundForce = 400f;
        public Friction forwardFriction = new Friction();
        public FrictionPreset.FrictionPresetEnum activeFrictionPresetEnum;
        public bool isGrounded;
        public WheelHit wheelHit = new WheelHit();

        public void SetActiveFrictionPreset(FrictionPreset.FrictionPresetEnum preset)
        {
            activeFrictionPresetEnum = preset;
        }
    }
}
