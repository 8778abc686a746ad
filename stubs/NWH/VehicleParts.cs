// Stand-in for NWH Vehicle Physics' Wheel, Axle, Engine, ForcedInduction, Transmission, Fuel and CenterOfMass: plain, enough for the game's code to run.
using System;
using NWH.WheelController3D;
using UnityEngine;

namespace NWH.VehiclePhysics
{
    [Serializable]
    public class Wheel
    {
        public WheelController wheelController;

        public WheelController WheelController => wheelController;
        public bool IsGrounded => wheelController.isGrounded;
    }

    [Serializable]
    public class Axle
    {
        public Wheel rightWheel;
        // Share of the engine's push that goes through this axle
        public float powerCoefficient = 1f;
    }

    [Serializable]
    public class Engine
    {
        public float maxPower = 300f;
        // The push fades to nothing at this rpm
        public float maxRPM = 6000f;
        // Seconds the throttle takes from 0 to full
        public float throttleSmoothing = 0.2f;
        public ForcedInduction forcedInduction = new ForcedInduction();

        public bool IsRunning { get; internal set; }

        public void Stop()
        {
            IsRunning = false;
        }
    }

    // Values only: the game tunes them, this stand-in adds no boost.
    [Serializable]
    public class ForcedInduction
    {
        public float spoolUpTime = 1f;
        public float maxPowerGainMultiplier = 1.5f;
    }

    [Serializable]
    public class Transmission
    {
        public float gearMultiplier = 1f;
    }

    [Serializable]
    public class Fuel
    {
        public float MaxAmount = 30f;
        public float Amount;
        // Higher burns less: at 1 a full throttle burns 1 unit a second
        public float efficiency = 1f;

        public void Reset()
        {
            Amount = MaxAmount;
        }
    }

    // Moves the rigidbody's centre of mass to the offset, every physics step.
    public class CenterOfMass : MonoBehaviour
    {
        public Vector3 centerOfMassOffset;

        void FixedUpdate()
        {
            GetComponent<Rigidbody>().centerOfMass = centerOfMassOffset;
        }
    }
}
