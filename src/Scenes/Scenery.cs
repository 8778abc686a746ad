/*
 * Builds, in code, the objects each scene adds last: AddToMain makes the app-wide helpers and
 * analytics objects, AddToGarage makes a gyro camera, and AddToLevel makes a strip of
 * car-triggered scenery. Level pieces wake in a chain of activations: the gate trigger at z = 0
 * turns on the proximity trigger at z = 60, which then turns on the random objects. The small
 * helpers at the end make the shared building blocks: bare children, mesh objects, box triggers,
 * runtime UnityEvents and procedural cube and grid meshes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

// Scenery that reacts to the car, the app's helpers and the gyro cameras, added at the
// end of each scene's builder. Level scenery stands beside the road at x = 0, z 20..140.
public static class Scenery
{
    /// <summary>
    /// Layer 4 is Unity's built-in Water layer, while 9 is in the user range 8..31, so the
    /// project's layer settings must define it.
    /// </summary>
    public const int WaterLayer = 4, PlantsLayer = 9;

    public static void AddToMain()
    {
        new GameObject("AppQuite").AddComponent<AppQuite>();
        GameObject stats = new GameObject("PerformanceStats");
        stats.AddComponent<Canvas>();
        stats.AddComponent<PerformanceStats>().fpsText = Child("FpsText", stats.transform, Vector3.zero).AddComponent<TextMeshProUGUI>();
        new GameObject("GuiDepth").AddComponent<GuiDepth>().Depth = 1;
        new GameObject("FirebaseAnalyticsInit").AddComponent<FirebaseAnalyticsInit>().debug = true;
        new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
    }

    public static void AddToGarage()
    {
        new GameObject("GyroCameraGarage").AddComponent<GyroCameraGarage>();
    }

    public static void AddToLevel()
    {
        // This one material is assigned as sharedMaterial to most pieces, so changing it at
        // runtime changes all of them.
        Material plain = new Material(Shader.Find("Standard")) { name = "Scenery" };

        // Wakes once the car is in: RandomObject and ProximityTrigger read the spawned car when enabled.
        GameObject proximity = Solid("ProximityTrigger", null, new Vector3(0f, 1f, 60f), Cube(1f), plain);
        // The object is deactivated before its ProximityTrigger is added further down, because a
        // component added to an inactive object gets no Awake or OnEnable until the object is
        // activated.
        proximity.SetActive(false);
        GameObject gate = new GameObject("SceneryGate");
        gate.transform.position = new Vector3(0f, 1f, 0f);
        // The 20 x 6 x 6 trigger spans x from -10 to 10 at z = 0, so a car driving along z passes
        // through it.
        Trigger(gate, new Vector3(20f, 6f, 6f));
        OnCarEnters(gate, () => proximity.SetActive(true));

        GameObject randoms = new GameObject("RandomObjects");
        randoms.transform.position = new Vector3(0f, 0f, 60f);
        // RandomObjects sits at z = 60, so its children land at world z 57 and 63, and it stays
        // off until the proximity trigger fires.
        randoms.SetActive(false);
        RandomObject high = Solid("RandomObjectHigh", randoms.transform, new Vector3(0f, 1f, -3f), Cube(1f), plain).AddComponent<RandomObject>();
        Inspector.Set(high, "chanceToBeHidden", 0f);
        // The two objects differ only in VehicleLevelToVisible (20 and 0), and both have
        // chanceToBeHidden 0.
        Inspector.Set(high, "VehicleLevelToVisible", 20);
        RandomObject low = Solid("RandomObjectLow", randoms.transform, new Vector3(0f, 1f, 3f), Cube(1f), plain).AddComponent<RandomObject>();
        Inspector.Set(low, "chanceToBeHidden", 0f);
        Inspector.Set(low, "VehicleLevelToVisible", 0);
        ProximityTrigger near = proximity.AddComponent<ProximityTrigger>();
        Inspector.Set(near, "WhenVehicleIsNear", Event(() => randoms.SetActive(true)));

        AddBreakable(plain);

        // Water at z = 50 and plants at z = 75 are 10 x 10 grids reaching ±5 m from their centres,
        // and their 8 x 8 deformation trigger covers only the inner part.
        GameObject water = Solid("Water", null, new Vector3(0f, 0f, 50f), Grid(10), plain);
        water.layer = WaterLayer;
        water.AddComponent<LPWWaterChunk>();
        Deformable(water.AddComponent<MeshDeformableWater>(), 1f);
        GameObject plants = Solid("Plants", null, new Vector3(0f, 0f, 75f), Grid(10), plain);
        plants.layer = PlantsLayer;
        Deformable(plants.AddComponent<MeshDeformablePlants>(), 0.5f);
        Material glass = new Material(Shader.Find("Semitransparent")) { name = "Glass" };
        glass.SetFloat("_Opacity", 1f);
        Semitransparent see = Solid("Semitransparent", null, new Vector3(0f, 2f, 95f), Cube(2f), glass).AddComponent<Semitransparent>();
        Inspector.Set(see, "materials", new[] { glass });
        Inspector.Set(see, "transparanceRange", new Vector2(0.2f, 1f));

        Rotator rotator = Solid("Windmill", null, new Vector3(0f, 6f, 110f), Cube(1f), plain).AddComponent<Rotator>();
        rotator.AlwaysRotate = true;
        // A speed of (0, 0, 45) turns the windmill about its local z axis only.
        rotator.speed = new Vector3(0f, 0f, 45f);

        TrackStyle style = new GameObject("TrackStyle").AddComponent<TrackStyle>();
        style.fogColorNear = new Color(0.8f, 0.9f, 1f);
        style.fogColorFar = new Color(0.5f, 0.7f, 0.9f);
        style.colorTop = new Color(1f, 0.95f, 0.8f);

        // The Ruler is a 2 m cube at x = 2, z = 130, beside the PositionOnTrack object at x = 0,
        // and its MeshRenderer also serves as the positioner's track mesh.
        Ruler ruler = Solid("Ruler", null, new Vector3(2f, 3f, 130f), Cube(2f), plain).AddComponent<Ruler>();
        PositionOnTrack onTrack = Child("PositionOnTrack", null, new Vector3(0f, 0f, 130f)).AddComponent<PositionOnTrack>();
        onTrack.trackMeshRenderer = ruler.GetComponent<MeshRenderer>();
        onTrack.ruler = ruler;
        onTrack.positionOnTrack = 0.5f;
        onTrack.distance = 2f;
        // DefaultRaycastLayers hits every layer except Ignore Raycast.
        onTrack.layerMask = Physics.DefaultRaycastLayers;

        new GameObject("GyroCameraLevels").AddComponent<GyroCameraLevels>();
        // FindObjectOfType returns null when no UIManager is loaded, and reading InGame then
        // throws, so the level's UI must exist before AddToLevel runs.
        Child("AnalogGauge", UnityEngine.Object.FindObjectOfType<UIManager>().InGame, Vector3.zero).AddComponent<AutoAnalogGauge>();
    }

    // A fence of planks that breaks as a whole when the car hits it fast enough.
    static void AddBreakable(Material plain)
    {
        GameObject fence = new GameObject("Breakable");
        fence.transform.position = new Vector3(0f, 1f, 35f);
        // The fence carries two BoxColliders on one object, a solid 4 x 2 x 0.5 body and a larger
        // 6 x 3 x 2 trigger around it, and both go into the colliders array set below.
        fence.AddComponent<BoxCollider>().size = new Vector3(4f, 2f, 0.5f);
        Trigger(fence, new Vector3(6f, 3f, 2f));
        SleepyRidgidbodyParent parent = fence.AddComponent<SleepyRidgidbodyParent>();
        Inspector.Set(parent, "velosityThreshold", 3f);
        // Shifting 1 by CarLayer turns the layer index into a LayerMask that holds the car layer
        // alone.
        Inspector.Set(parent, "collisionMask", (LayerMask)(1 << LevelAssets.CarLayer));

        // The replacement mesh is a half-size cube named Broken, unlike the 1 m pieces whose
        // meshes are named Cube.
        Mesh broken = Cube(0.5f);
        broken.name = "Broken";
        // The planks sit at local x = -1 and 1, and the sign sits 1.5 m above the fence origin, at
        // world (0, 2.5, 35).
        Inspector.Set(Piece("PlankReplace", fence.transform, -1f, plain).AddComponent<CollisionReplaceMesh>(), "mesh", broken);
        Piece("PlankHide", fence.transform, 1f, plain).AddComponent<CollisionHideMesh>();
        Solid("FenceSign", fence.transform, new Vector3(0f, 1.5f, 0f), Cube(1f), plain).AddComponent<CollisionDisable>();
        GameObject dust = Child("FenceDust", fence.transform, Vector3.zero);
        dust.AddComponent<ParticleSystem>();
        dust.AddComponent<CollisionParticles>();

        // These arrays are gathered last because they are snapshots, so a piece added after these
        // lines would be missing from them; passing true also includes inactive children.
        Inspector.Set(parent, "meshRenderers", fence.GetComponentsInChildren<MeshRenderer>(true));
        Inspector.Set(parent, "colliders", fence.GetComponents<Collider>());
        Inspector.Set(parent, "speepyChilds", fence.GetComponentsInChildren<SleepyRigidbody>(true));
    }

    static GameObject Piece(string name, Transform fence, float x, Material material)
    {
        // Solid runs first so the mesh is in place when the BoxCollider is added, which lets Unity
        // fit the collider to the mesh's 1 m bounds.
        GameObject piece = Solid(name, fence, new Vector3(x, 0f, 0f), Cube(1f), material);
        piece.AddComponent<BoxCollider>();
        // The BoxCollider and the Rigidbody must exist before FindRigidbody runs below, or it has
        // nothing to find.
        piece.AddComponent<Rigidbody>();
        // The editor's FindRigidbody button fills rb and colliders and puts the piece to sleep.
        piece.AddComponent<SleepyRigidbody>().FindRigidbody();
        return piece;
    }

    /// <summary>
    /// The object needs its MeshFilter before this call, as Solid gives it, and it also gains an 8
    /// x 8 x 2 trigger; water gets density 1 and plants 0.5.
    /// </summary>
    static void Deformable(MeshDeformable deformable, float density)
    {
        deformable.density = density;
        Inspector.Set(deformable, "meshFilter", deformable.GetComponent<MeshFilter>());
        Inspector.Set(deformable, "collider", Trigger(deformable.gameObject, new Vector3(8f, 2f, 8f)));
    }

    static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        // Each call adds a new collider, so one object can carry several, as the fence does.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    // An EventOnTrigger on go that runs action when the car drives into its trigger.
    internal static void OnCarEnters(GameObject go, UnityAction action)
    {
        EventOnTrigger onTrigger = go.AddComponent<EventOnTrigger>();
        Inspector.Set(onTrigger, "triggerMask", (LayerMask)(1 << LevelAssets.CarLayer));
        Inspector.Set(onTrigger, "events", Event(action));
    }

    /// <summary>
    /// AddListener registers a runtime listener, not a persistent call, so it is not serialized or
    /// shown in the Inspector.
    /// </summary>
    static UnityEvent Event(UnityAction action)
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(action);
        return e;
    }

    internal static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local values, and with a null parent the localPosition becomes
        // the world position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    internal static GameObject Solid(string name, Transform parent, Vector3 localPosition, Mesh mesh, Material material)
    {
        GameObject go = Child(name, parent, localPosition);
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return go;
    }

    internal static Mesh Cube(float size)
    {
        Vector3[] v = new Vector3[8];
        for (int i = 0; i < 8; i++)
            v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f) * size;
        // The 36 indices make twelve triangles, two per face, over the eight corners.
        return new Mesh
        {
            name = "Cube", vertices = v,
            triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 }
        };
    }

    // A flat n x n grid of unit cells centred on the origin, y = 0.
    internal static Mesh Grid(int n)
    {
        // With n = 10 the grid gets 11 x 11 = 121 vertices and 10 * 10 * 6 = 600 indices, two
        // triangles per cell.
        Vector3[] v = new Vector3[(n + 1) * (n + 1)];
        int[] t = new int[n * n * 6];
        for (int z = 0, i = 0; z <= n; z++)
            for (int x = 0; x <= n; x++, i++)
                v[i] = new Vector3(x - n / 2f, 0f, z - n / 2f);
        for (int z = 0, k = 0; z < n; z++)
            for (int x = 0; x < n; x++, k += 6)
            {
                // i is the cell's corner vertex, so for z = 0 and x = 0 the cell gets triangles
                // (0, 11, 1) and (1, 11, 12), and Array.Copy writes them into t[k..k+5].
                int i = z * (n + 1) + x;
                Array.Copy(new[] { i, i + n + 1, i + 1, i + 1, i + n + 1, i + n + 2 }, 0, t, k, 6);
            }
        return new Mesh { name = "Grid", vertices = v, triangles = t };
    }
}
