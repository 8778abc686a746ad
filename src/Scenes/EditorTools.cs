/*
 * AddToLevel places one object for each tool along the end of the flat ground. It sets their
 * serialized fields through Inspector.Set, and uses reflection where a field's type is not public.
 * Fold supplies the small two-triangle mesh that several of the tools get. LevelSceneBuilder.Build
 * calls AddToLevel last. That order matters, because the final loop finds the SetTextValues rows
 * that BuildUI has already made.
 */
using System;
using System.Reflection;
using Polybrush;
using UnityEngine;

// The level's editor tools and debug helpers, reached with invoke, inspect and active. They
// stand at the end of the flat ground, z 130..150.
public static class EditorTools
{
    public static void AddToLevel()
    {
        // Two separate material instances on the same shader, so the optimizer can tell the stone
        // children from the wooden one.
        Material stone = new Material(Shader.Find("Standard")) { name = "Stone" };
        Material wood = new Material(Shader.Find("Standard")) { name = "Wood" };

        // Children with its material are merged into its own mesh at Start; the wooden one stays.
        GameObject optimizer = Scenery.Solid("MeshOptimizer", null, new Vector3(0f, 4f, 145f), null, stone);
        optimizer.AddComponent<MeshOptimizer>();
        // Two stone cubes at x -2 and 2 under the optimizer, marked static like the wooden cube.
        foreach (var (name, x) in new[] { ("OptimizedA", -2f), ("OptimizedB", 2f) })
            Scenery.Solid(name, optimizer.transform, new Vector3(x, 0f, 0f), Scenery.Cube(1f), stone).isStatic = true;
        Scenery.Solid("OptimizedWood", optimizer.transform, new Vector3(0f, 0f, 2f), Scenery.Cube(1f), wood).isStatic = true;

        // Its mesh is a fold bent 30 degrees.
        Scenery.Solid("MeshTools", null, new Vector3(0f, 4f, 140f), Fold(30f), stone).AddComponent<MeshTools>();

        MeshRandomizer randomizer = Scenery.Solid("MeshRandomizer", null, new Vector3(0f, 4f, 135f), Scenery.Cube(1f), wood)
            .AddComponent<MeshRandomizer>();
        // The randomizer gets a unit cube and a fold bent 45 degrees as its meshes.
        Inspector.Set(randomizer, "meshes", new[] { Scenery.Cube(1f), Fold(45f) });
        // Vector3Bool is a nested type that is not public, so it is found and created by
        // reflection. Only its y field is set true; the others keep their defaults.
        Type flags = typeof(MeshRandomizer).GetNestedType("Vector3Bool", BindingFlags.NonPublic);
        object rotation = Activator.CreateInstance(flags);
        flags.GetField("y").SetValue(rotation, true);
        Inspector.Set(randomizer, "rotation", rotation);
        // Scale limits run from half size to double size.
        Inspector.Set(randomizer, "scaleLimits", new Vector2(0.5f, 2f));

        // Two coins above the road and one beside the ground, with nothing under it.
        GameObject collectables = new GameObject("CollectableObjectsTools");
        collectables.transform.position = new Vector3(0f, 0f, 132f);
        collectables.AddComponent<CollectableObjectsTools>();
        // The first coin's transform is kept as the camera follower's target.
        Transform coin = Scenery.Child("Collectable1", collectables.transform, new Vector3(0f, 5f, 0f)).transform;
        Scenery.Child("Collectable2", collectables.transform, new Vector3(3f, 8f, 2f));
        Scenery.Child("CollectableOffGround", collectables.transform, new Vector3(40f, 5f, 0f));

        SuspensionBridge bridge = new GameObject("SuspensionBridge").AddComponent<SuspensionBridge>();
        bridge.transform.position = new Vector3(0f, 2f, 125f);
        // A 90 degree yaw turns the bridge across the track's z direction, and its scale doubles
        // every part.
        bridge.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        bridge.transform.localScale = new Vector3(2f, 2f, 2f);
        Inspector.Set(bridge, "bridgePartsPrefabs", Assets.Prefab("BridgePlank", null));
        Inspector.Set(bridge, "bridgeStartPartPrefab", Assets.Prefab("BridgeStart", null));
        Inspector.Set(bridge, "bridgeEndPartPrefab", Assets.Prefab("BridgeEnd", null));

        FenceBuilder fence = new GameObject("FenceBuilder").AddComponent<FenceBuilder>();
        fence.transform.position = new Vector3(0f, 0f, 122f);
        // Three points forming a shallow V, from x -3 through (0, 0, 1) to x 3.
        Inspector.Set(fence, "m_Points", new[] { new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(3f, 0f, 0f) });
        Inspector.Set(fence, "fencePartsPrefabs", Assets.Prefab("FencePart", null));

        Scenery.Solid("VertexStreams", null, new Vector3(0f, 4f, 128f), Scenery.Cube(1f), stone)
            .AddComponent<z_AdditionalVertexStreams>().m_AdditionalVertexStreamMesh = new Mesh { name = "VertexColors" };

        GameObject gizmo = new GameObject("DirectionGizmo");
        gizmo.transform.rotation = Quaternion.Euler(0f, 60f, 0f);
        gizmo.AddComponent<DirectionGizmo>();
        // The gizmo is turned 60 degrees about y, then deactivated so its component does not run
        // until the object is switched on.
        gizmo.SetActive(false);

        // The follower stands 10 along x and 2 up from the first coin's final position, and
        // follows that coin.
        GameObject follower = Scenery.Child("CameraController", null, coin.position + new Vector3(10f, 2f, 0f));
        follower.AddComponent<CameraController>().target = coin;

        // FindObjectsOfType returns only active objects, which here are the tuning rows built by
        // LevelSceneBuilder.BuildUI. The GetComponent check keeps a row from getting a second
        // ClickUpgrade.
        foreach (SetTextValues row in UnityEngine.Object.FindObjectsOfType<SetTextValues>())
            if (!row.GetComponent<ClickUpgrade>())
                row.gameObject.AddComponent<ClickUpgrade>().Component = row.Component;
    }

    // Two triangles folded along the z axis by angle degrees, each with its own three vertices.
    static Mesh Fold(float angle)
    {
        // The first triangle lies flat on the +x side of the z axis. The second rises on the -x
        // side by angle degrees. Each winding gives an upward-facing normal. At 30 degrees the
        // third point is (-0.866, 0.5, 0), and the two face normals are (0, 1, 0) and (0.5, 0.866,
        // 0), 30 degrees apart. The six vertices are separate, so the two faces share an edge
        // position but no vertex. No normals are set here.
        float a = angle * Mathf.Deg2Rad;
        Vector3 o = Vector3.zero, e = Vector3.forward;
        return new Mesh
        {
            name = "Fold",
            vertices = new[] { o, e, Vector3.right, e, o, new Vector3(-Mathf.Cos(a), Mathf.Sin(a), 0f) },
            triangles = new[] { 0, 1, 2, 3, 4, 5 }
        };
    }
}
