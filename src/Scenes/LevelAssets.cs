/*
 * Load builds every level asset the first time Tracks, Items or Coin is read. It builds them again
 * once the coin prefab has been destroyed. It makes the coin and nitro prefabs and five ground
 * segment prefabs, which the two tracks share. It then makes one ragdoll driver and particle
 * prefab, shared by three car prefabs. Each car prefab is registered under Cars/Track/<type>.
 * Segment and Box create the ground, and Car wires physics, upgrade bounds, pickups and the driver
 * seat on each car. The constants tie this layout to LevelSceneBuilder's spawn points and death
 * zone.
 */
using System.Collections.Generic;
using NWH.VehiclePhysics;
using NWH.WheelController3D;
using ScriptableObjects;
using UnityEngine;
using Preset = NWH.WheelController3D.WheelController.FrictionPreset.FrictionPresetEnum;

// The level's assets: the tracks' segment prefabs, the track car prefabs (Resources
// "Cars/Track/<CarsEnum name>"), the item prefabs and their container. Built on first use and again
// after the player's reset.
public static class LevelAssets
{
    /// <summary>
    /// Car root and body use layer 8. The roof's ScanLayers value of 1 is the mask 1 &lt;&lt; 0,
    /// meaning layer 0 only.
    /// </summary>
    public const int CarLayer = 8;
    // Along z each segment starts this far after the previous one; its ground runs from -20 to 150.
    public const float SegmentLength = 170;
    /// <summary>
    /// Every segment after the start sits 20 lower. Segments tile with no gap: segment k covers
    /// world z 170k - 20 to 170k + 150. So the step down falls at z 150. On track 1 the pit is
    /// segment 6, starting at 1020. Its gap, local z 80 to 110, lies at world 1100 to 1130, which
    /// is PitStart to PitEnd.
    /// </summary>
    public const float DropHeight = 20;
    // Track 1: the pit's gap (world z) and the death zone under it
    public const float PitStart = 6 * SegmentLength + 80, PitEnd = PitStart + 30;

    static TracksSegmentsScriptableObject tracks;
    static ConsumableItemsContainerScriptableObj items;
    static GameObject coin;

    /// <summary>
    /// Each getter calls Load first, so any of them builds the whole set.
    /// </summary>
    public static TracksSegmentsScriptableObject Tracks { get { Load(); return tracks; } }
    public static ConsumableItemsContainerScriptableObj Items { get { Load(); return items; } }
    public static GameObject Coin { get { Load(); return coin; } }

    static void Load()
    {
        // Unity's bool conversion is false for a null or destroyed object. A missing coin prefab
        // therefore triggers a full rebuild, and coin must be the first field set.
        if (coin)
        {
            return;
        }
        // Coin carries value 10 and nitro 5; the items list holds them in that order.
        coin = Item("Coin", ConsumableItemsEnum.Coin, 10);
        items = ScriptableObject.CreateInstance<ConsumableItemsContainerScriptableObj>();
        items.ItemsPerfab = new List<GameObject> { coin, Item("Nitro", ConsumableItemsEnum.Nitro, 5) };

        // Only the start segment has its top at y 0 on track 1.
        GameObject start = Segment("Start", 0, Preset.Generic, false);
        GameObject dirt = Segment("Dirt", -DropHeight, Preset.Dirt, false);
        GameObject sand = Segment("Sand", -DropHeight, Preset.Sand, false);
        GameObject road = Segment("Road", -DropHeight, Preset.Generic, false);
        GameObject pit = Segment("Pit", -DropHeight, Preset.Dirt, true);
        // Track 0 is start, flat sand, then a flat pit, all at y 0. Track 1 is the eight-segment
        // track. It reuses the same dirt, sand and road prefab objects twice.
        tracks = ScriptableObject.CreateInstance<TracksSegmentsScriptableObject>();
        tracks.trackSegmentsLoaderProps = new TrackSegmentsLoaderProps { segmentLength = SegmentLength };
        tracks.tracksProps = new List<TrackProps>
        {
            new TrackProps { segments = new List<GameObject> { start, Segment("Flat", 0, Preset.Sand, false), Segment("FlatPit", 0, Preset.Dirt, true) } },
            new TrackProps { segments = new List<GameObject> { start, dirt, sand, road, dirt, sand, pit, road } }
        };

        // One debris prefab for every wheel of every car, and one driver prefab for all three
        // cars.
        GameObject particles = Assets.Prefab("DebrisParticles", g => g.AddComponent<ParticleSystem>());
        Transform driver = Driver();
        // Mass, maximum engine power and fuel capacity. For example, Jeep is 1200, 120, 30.
        Car(CarsEnum.Jeep, 1200, 120, 30, particles, driver);
        Car(CarsEnum.Truck, 1800, 170, 40, particles, driver);
        Car(CarsEnum.Buggy, 900, 100, 25, particles, driver);
    }

    /// <summary>
    /// A unit BoxCollider, sized by the transform's scale, with an empty mesh for its renderer.
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject box = Scenery.Child(name, parent, position);
        box.transform.localScale = scale;
        box.AddComponent<BoxCollider>();
        box.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        box.AddComponent<MeshRenderer>();
        return box;
    }

    // Ground from local z -20 to 150 with its top at y; a pit leaves out z 80..110.
    static GameObject Segment(string name, float y, Preset preset, bool pit)
    {
        // The plain ground is centred at local z 65, 170 long, so it spans -20 to 150. With a pit,
        // the near part is centred at 30 and 100 long, spanning -20 to 80. The far part is centred
        // at 130 and 40 long, spanning 110 to 150. Each box is 1 thick, centred at y - 0.5, so its
        // top is at y.
        return Assets.Prefab(name, g =>
        {
            if (pit)
            {
                // GroundType carries the friction preset of this ground.
                Box("Ground", g.transform, new Vector3(0, y - 0.5f, 30), new Vector3(20, 1, 100)).AddComponent<GroundType>().groundType = preset;
                Box("FarGround", g.transform, new Vector3(0, y - 0.5f, 130), new Vector3(20, 1, 40)).AddComponent<GroundType>().groundType = preset;
            }
            else
            {
                Box("Ground", g.transform, new Vector3(0, y - 0.5f, 65), new Vector3(20, 1, 170)).AddComponent<GroundType>().groundType = preset;
            }
        });
    }

    static GameObject Item(string name, ConsumableItemsEnum type, int value)
    {
        return Assets.Prefab(name, g =>
        {
            ItemType item = g.AddComponent<ItemType>();
            item.ItemTypeEnum = type;
            item.Value = value;
            item.Mesh = g.AddComponent<MeshFilter>();
            item.Mesh.sharedMesh = new Mesh();
            g.AddComponent<MeshRenderer>();
            // A trigger collider, so the car's ItemsDetector receives OnTriggerEnter instead of a
            // collision.
            g.AddComponent<BoxCollider>().isTrigger = true;
        });
    }

    // The driver's ragdoll: parts held to the car by FixedJoint and SpringJoint (set by ManSpawner),
    // the rest to the torso by CharacterJoint.
    static Transform Driver()
    {
        return Assets.Prefab("Driver", g =>
        {
            g.AddComponent<HumanJointsStabilization>();
            g.AddComponent<Animation>();
            g.AddComponent<ManStartPose>();
            // The torso and every other part get mass 10, so the six parts weigh 60 in total.
            Rigidbody torso = Part("torso", g.transform, new Vector3(0, 0.3f, 0)).GetComponent<Rigidbody>();
            torso.gameObject.AddComponent<FixedJoint>();
            // The head has both a SpringJoint and a CharacterJoint to the torso.
            GameObject head = Part("head", g.transform, new Vector3(0, 0.8f, 0));
            head.AddComponent<SpringJoint>();
            head.AddComponent<CharacterJoint>().connectedBody = torso;
            // All four limbs start at the same local point, (0, 0.3, 0.3).
            foreach (string limb in new[] { "arm", "thigh", "shin", "foot" })
            {
                Part(limb, g.transform, new Vector3(0, 0.3f, 0.3f)).AddComponent<CharacterJoint>().connectedBody = torso;
            }
        }).transform;
    }

    static GameObject Part(string name, Transform parent, Vector3 position)
    {
        GameObject part = Scenery.Child(name, parent, position);
        part.AddComponent<Rigidbody>().mass = 10;
        return part;
    }

    static void Car(CarsEnum type, float mass, float power, float fuel, GameObject particles, Transform driver)
    {
        GameObject car = Assets.Prefab(type.ToString(), g =>
        {
            // The root and the Body box are both put on CarLayer.
            g.layer = CarLayer;
            Rigidbody rb = g.AddComponent<Rigidbody>();
            rb.mass = mass;
            // Side-on: the car stays in its lane and only pitches
            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            VehicleController vc = g.AddComponent<VehicleController>();
            vc.engine.maxPower = power;
            vc.fuel.MaxAmount = fuel;
            // Centre of mass is moved 0.6 up from the root.
            g.AddComponent<CenterOfMass>().centerOfMassOffset = new Vector3(0, 0.6f, 0);
            // The body box is 1.8 wide, 1 high and 4 long, centred 0.9 up.
            GameObject body = Box("Body", g.transform, new Vector3(0, 0.9f, 0), new Vector3(1.8f, 1, 4));
            body.layer = CarLayer;
            GameObject roof = Scenery.Child("Roof", g.transform, new Vector3(0, 0.8f, 0));
            // The roof sits 0.8 up and scans only layer 0.
            roof.AddComponent<GameOverDetector>().ScanLayers = 1;
            foreach (string wheel in new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" })
            {
                // Left wheels go to x -0.9 and right ones to 0.9. Front wheels go to z 1.3 and
                // rear ones to -1.3. RearLeft, for example, sits at (-0.9, 0.4, -1.3).
                GameObject w = Scenery.Child("Wheel" + wheel, g.transform, new Vector3(wheel.Contains("Left") ? -0.9f : 0.9f, 0.4f, wheel.StartsWith("Front") ? 1.3f : -1.3f));
                WheelController wc = w.AddComponent<WheelController>();
                w.AddComponent<GroundTypeDetector>();
                Scenery.Child("Debris", w.transform, Vector3.zero).AddComponent<WheelDebris>().debrisParticlesPrefab = particles;
                if (wheel.Contains("Right"))
                {
                    vc.axles.Add(new Axle { rightWheel = new Wheel { wheelController = wc } });
                }
            }
            CarUpgrade upgrade = g.AddComponent<CarUpgrade>();
            // A straight 0 to 1 curve.
            upgrade.progressCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // Upgrade limits follow the car's base values. For Jeep: power up to 240, fuel up to
            // 90, mass down to 960.
            UpgradeTreshold bounds = upgrade.Bounds;
            bounds.engineGroup.MaxEnginePower = power * 2;
            bounds.engineGroup.MaxEngineRpm = 8000;
            bounds.engineGroup.FuelEfficiency = 2;
            bounds.engineGroup.GearMultiplier = 1.2f;
            bounds.engineGroup.ThrottleSmoothing = 0.1f;
            bounds.wheelGroup.FrictionForce = 2;
            bounds.fuelGroup.MaxFuelAmount = fuel * 3;
            bounds.flipForceGroup.FlipForce = 400;
            bounds.massGroup.Mass = mass * 0.8f;
            bounds.centerOfMassGroup.CenterOfMassOffset = new Vector3(0, 0.4f, -0.2f);
            bounds.bodyGroup.WindResist = new Vector3(0, 0.1f, 0.1f);
            g.AddComponent<WindageResistance>().DragMultiplier = new Vector3(0, 0.2f, 0.2f);
            g.AddComponent<CarGravity>().UseGravity = true;
            VehicleFuelNitro fuelNitro = g.AddComponent<VehicleFuelNitro>();
            // The fuel and nitro component gets the car's own VehicleController.
            Inspector.Set(fuelNitro, "vehicleController", vc);
            // ItemsDetector sits on the root, which carries the Rigidbody that item triggers
            // report to.
            g.AddComponent<ItemsDetector>();
            g.AddComponent<CarType>().type = type;
            g.AddComponent<Drive>();
            // Presses the water and the plants
            MeshDeformer deformer = g.AddComponent<MeshDeformer>();
            Inspector.Set(deformer, "rb", rb);
            // Bit shifts turn the two layer numbers into one mask covering both.
            deformer.ScanLayer = (1 << Scenery.WaterLayer) | (1 << Scenery.PlantsLayer);
            // The seat is 1 up and 0.3 back from the root.
            GameObject seat = Scenery.Child("ManSpawner", g.transform, new Vector3(0, 1, -0.3f));
            ManSpawner man = seat.AddComponent<ManSpawner>();
            Inspector.Set(man, "manPrefab", driver);
            Inspector.Set(man, "hideLegs", true);
            Inspector.Set(man, "detachFromCarAfterGameOver", true);
            // The pose saved in the editor: every part by name, the arm reaching for the wheel
            man.humanPose = new Dictionary<string, Quaternion>();
            foreach (string part in new[] { "ManSpawner", "Driver(Clone)", "torso", "head", "thigh", "shin", "foot" })
            {
                man.humanPose.Add(part, Quaternion.identity);
            }
            man.humanPose.Add("arm", Quaternion.Euler(-60, 0, 0));
        });
        // Registered as Cars/Track/<type>, for example Cars/Track/Buggy.
        Assets.Register("Cars/Track/" + type, car);
    }
}
