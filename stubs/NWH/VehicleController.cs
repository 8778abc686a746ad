// Stand-in for NWH Vehicle Physics' VehicleController: plain, enough for the game's code to run.
using System.Collections.Generic;
using NWH.WheelController3D;
using UnityEngine;

namespace NWH.VehiclePhysics
{
    public delegate void FuelRanOutHandler(Engine engine, ref bool vehicleActive);

    // A plain car: the engine pushes it along its forward axis through the grounded axles, and it
    // rests on its wheels' ground rays (or on its roof).
    public class VehicleController : MonoBehaviour
    {
        // Push (N) per unit of engine power, gear multiplier and axle power coefficient
        const float ForcePerPower = 20f;
        // Engine rpm per m/s of forward speed
        const float RpmPerSpeed = 200f;
        // Fuel burnt a second at full throttle and efficiency 1
        const float FuelPerSecond = 1f;
        // Slowing (m/s²) while the car touches the ground
        const float RollingResistance = 1f;
        const float GroundMargin = 0.05f;
        // Pitch inertia is mass * Gyration²
        const float Gyration = 1f;
        // Upside down the centre of mass stays this share of its height on the wheels
        const float RoofHeight = 0.6f;
        // Friction of the body sliding on the ground
        const float BodyFriction = 0.8f;

        public List<Axle> axles = new List<Axle>();
        public Engine engine = new Engine();
        public Transmission transmission = new Transmission();
        public Fuel fuel = new Fuel();
        public FlipControl flipControl = new FlipControl();
        public Rigidbody vehicleRigidbody;

        // Raised each physics step while the tank is empty and the vehicle active
        public event FuelRanOutHandler FuelRanOut;

        bool active = true;
        float throttle;
        // Lowest wheel bottom, local y
        float wheelsBottom;
        Collider[] ownColliders;

        public List<Wheel> Wheels
        {
            get
            {
                List<Wheel> wheels = new List<Wheel>();
                for (int i = 0; i < axles.Count; i++)
                    wheels.Add(axles[i].rightWheel);
                return wheels;
            }
        }

        // Forward speed (m/s)
        public float Speed => Vector3.Dot(vehicleRigidbody.velocity, transform.forward);

        void Awake()
        {
            vehicleRigidbody = GetComponent<Rigidbody>();
        }

        void Start()
        {
            engine.IsRunning = true;
            fuel.Reset();
            flipControl.Initialize(this);
            ownColliders = GetComponentsInChildren<Collider>();
            wheelsBottom = float.MaxValue;
            foreach (Wheel wheel in Wheels)
            {
                float bottom = transform.InverseTransformPoint(wheel.wheelController.transform.position).y - wheel.wheelController.radius;
                wheelsBottom = Mathf.Min(wheelsBottom, bottom);
            }
        }

        void FixedUpdate()
        {
            if (active && fuel.Amount <= 0 && FuelRanOut != null)
                FuelRanOut(engine, ref active);

            float dt = Time.fixedDeltaTime;
            float input = active ? Input.GetAxis("Vertical") : 0;
            throttle = Mathf.MoveTowards(throttle, input, dt / Mathf.Max(engine.throttleSmoothing, dt));

            // The rays must not hit the car itself
            List<Collider> off = new List<Collider>();
            foreach (Collider c in ownColliders)
            {
                if (c && c.enabled)
                    off.Add(c);
            }
            foreach (Collider c in off)
                c.enabled = false;
            List<RaycastHit> contacts = new List<RaycastHit>();
            float lift = 0;
            foreach (Wheel wheel in Wheels)
            {
                WheelController wc = wheel.wheelController;
                // Cast along the car's down from the wheel's top, so a wheel sunk into a step still
                // finds its surface and a wheel of a car on its roof finds none
                wc.isGrounded = Physics.Raycast(wc.transform.position + transform.up * wc.radius, -transform.up, out RaycastHit hit, 2 * wc.radius + GroundMargin);
                wc.wheelHit.collider = hit.collider;
                Touch(hit, wc.isGrounded, 2 * wc.radius - hit.distance, contacts, ref lift);
            }
            Vector3 com = vehicleRigidbody.worldCenterOfMass;
            float roof = RoofHeight * (vehicleRigidbody.centerOfMass.y - wheelsBottom);
            bool onRoof = Physics.Raycast(com + Vector3.up * roof, Vector3.down, out RaycastHit roofHit, 2 * roof);
            bool roofTouch = Touch(roofHit, onRoof, 2 * roof - roofHit.distance, contacts, ref lift);
            foreach (Collider c in off)
                c.enabled = true;

            flipControl.Update();
            Drive(dt, contacts.Count > 0);
            Rest(com, contacts, lift, roofTouch);
        }

        static bool Touch(RaycastHit hit, bool hitting, float sink, List<RaycastHit> contacts, ref float lift)
        {
            if (hitting && sink >= 0)
            {
                contacts.Add(hit);
                lift = Mathf.Max(lift, sink);
            }
            return hitting && sink >= 0;
        }

        void Drive(float dt, bool touching)
        {
            bool running = engine.IsRunning && fuel.Amount > 0;
            float speed = Speed;
            // The push fades as the revs near maxRPM
            float rpm = Mathf.Max(0, speed * Mathf.Sign(throttle)) * RpmPerSpeed;
            float push = running ? engine.maxPower * transmission.gearMultiplier * ForcePerPower * throttle * Mathf.Clamp01(1 - rpm / engine.maxRPM) : 0;
            float load = vehicleRigidbody.mass * -Physics.gravity.y / Mathf.Max(axles.Count, 1);
            float total = 0;
            foreach (Axle axle in axles)
            {
                WheelController wc = axle.rightWheel.wheelController;
                float wanted = wc.isGrounded ? push * axle.powerCoefficient : 0;
                // A wheel passes on no more than its grip; the rest spins it
                float grip = wc.forwardFriction.forceCoefficient * load;
                float passed = Mathf.Clamp(wanted, -grip, grip);
                wc.forwardFriction.force = Mathf.Abs(passed);
                wc.forwardFriction.slip = wanted == 0 ? 0 : 1 - passed / wanted;
                total += passed;
            }
            vehicleRigidbody.AddForce(transform.forward * total);

            if (touching)
                vehicleRigidbody.velocity -= transform.forward * Mathf.Sign(speed) * Mathf.Min(Mathf.Abs(speed), RollingResistance * dt);
            if (running)
                fuel.Amount = Mathf.Max(0, fuel.Amount - Mathf.Abs(throttle) * FuelPerSecond / fuel.efficiency * dt);
        }

        // Keeps the body out of the ground: no contact point keeps moving into its surface, the body
        // rubs on it (the last contact when roofTouch), and the car is lifted back onto it.
        void Rest(Vector3 com, List<RaycastHit> contacts, float lift, bool roofTouch)
        {
            float pressed = 0;
            for (int n = 0; n < 4; n++)
            {
                for (int i = 0; i < contacts.Count; i++)
                {
                    Vector3 r = contacts[i].point - com;
                    float j = Push(r, contacts[i].normal, Vector3.Dot(PointVelocity(r), contacts[i].normal), float.MaxValue);
                    if (roofTouch && i == contacts.Count - 1)
                        pressed += j;
                }
            }
            if (roofTouch)
            {
                RaycastHit hit = contacts[contacts.Count - 1];
                Vector3 v = PointVelocity(hit.point - com);
                Vector3 slide = v - hit.normal * Vector3.Dot(v, hit.normal);
                if (slide.magnitude > 0)
                    Push(hit.point - com, -slide.normalized, -slide.magnitude, BodyFriction * pressed);
            }
            if (lift > 0)
                transform.position += Vector3.up * lift;
        }

        Vector3 PointVelocity(Vector3 r)
        {
            return vehicleRigidbody.velocity + Vector3.Cross(vehicleRigidbody.angularVelocity, r);
        }

        // Stops the point at r from moving against dir (its speed along dir is into), with a velocity
        // change per unit mass of at most max; returns the change given.
        float Push(Vector3 r, Vector3 dir, float into, float max)
        {
            if (into >= 0)
                return 0;
            Vector3 turn = Vector3.Cross(r, dir) / (Gyration * Gyration);
            float j = Mathf.Min(-into / (1 + Vector3.Dot(Vector3.Cross(turn, r), dir)), max);
            vehicleRigidbody.velocity += dir * j;
            vehicleRigidbody.angularVelocity += turn * j;
            return j;
        }
    }
}
