/*
 * Drives the level's editor tools in a running LevelScene and checks their effects. Commands of
 * the form "invoke Object Method" call a tool's method. The tests then read back the meshes,
 * renderers, transforms or the returned text. Scene objects are looked up by name through
 * Player.Find.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The editor tools, run through the level's objects with invoke, as the editor's buttons do.
public class ToolsTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every Fact, so each test begins with the scene freshly
    /// started and half a second elapsed.
    /// </summary>
    public ToolsTests()
    {
        Start("LevelScene");
        Do("wait 0.5");
    }

    static T Get<T>(string name) => Player.Find(name).GetComponent<T>();

    /// <summary>
    /// Passes when the vectors are less than 1e-4 apart, so float error from transforms does not
    /// fail a test; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);

    [Fact]
    public void MeshOptimizerCombinesItsMaterialAndSwapsMeshes()
    {
        // Before any tool runs, the combined mesh has 16 vertices and its renderer is on.
        // OptimizedA and OptimizedB are not found, while OptimizedWood is.
        Assert.Equal(16, Get<MeshFilter>("MeshOptimizer").sharedMesh.vertices.Length);
        Assert.Null(Player.Find("OptimizedA"));
        Assert.Null(Player.Find("OptimizedB"));
        Assert.NotNull(Player.Find("OptimizedWood"));
        MeshRenderer combined = Get<MeshRenderer>("MeshOptimizer");
        Assert.True(combined.enabled);

        // The parts that Start merged and deactivated come back
        Assert.Contains("invoked", Do("invoke MeshOptimizer ShowMeshes"));
        MeshRenderer part = Get<MeshRenderer>("OptimizedA");
        Assert.True(part.enabled);
        Assert.NotNull(Player.Find("OptimizedB"));
        Assert.False(combined.enabled);
        // HideMeshes undoes ShowMeshes: the part's renderer turns off and the combined one back
        // on. OptimizedWood stays enabled through both calls.
        Do("invoke MeshOptimizer HideMeshes");
        Assert.False(part.enabled);
        Assert.True(combined.enabled);
        Assert.True(Get<MeshRenderer>("OptimizedWood").enabled);
    }

    [Fact]
    public void RecalcNormalsIsSmoothWithinTheAngleAndHardBeyond()
    {
        // The same Mesh object is read again after each recalculation, so its normals reflect the
        // latest call.
        Mesh fold = Get<MeshFilter>("MeshTools").sharedMesh;
        Do("invoke MeshTools RecalcNormals");
        Vector3[] smooth = fold.normals;
        Assert.Equal(smooth[0], smooth[4]);
        // At the default angle, vertices 0 and 4 share a normal 15 degrees from up. That is
        // halfway between the 0 and 30 degree normals the hard case shows.
        Assert.Equal(15f, Vector3.Angle(smooth[0], Vector3.up), 2);

        // A 20 degree limit is below the fold's 30 degree spread, so the normals split: vertex 0
        // points straight up and vertex 4 tilts 30 degrees.
        Get<MeshTools>("MeshTools").smoothingAngle = 20;
        Do("invoke MeshTools RecalcNormals");
        Vector3[] hard = fold.normals;
        Assert.Equal(0f, Vector3.Angle(hard[0], Vector3.up), 2);
        Assert.Equal(30f, Vector3.Angle(hard[4], Vector3.up), 2);
    }

    [Fact]
    public void RandomizeScaleIsUniformWithinTheLimits()
    {
        Transform t = Player.Find("MeshRandomizer").transform;
        // Twenty draws sample the random scale; each must stay within 0.5 to 2 and be equal on all
        // three axes.
        for (int i = 0; i < 20; i++)
        {
            Do("invoke MeshRandomizer RandomizeScale");
            Assert.InRange(t.localScale.x, 0.5f, 2f);
            Assert.Equal(t.localScale.x, t.localScale.y);
            Assert.Equal(t.localScale.x, t.localScale.z);
        }
    }

    [Fact]
    public void DropToTheGroundLeavesChildrenOneUnitAboveIt()
    {
        Do("invoke CollectableObjectsTools DropToTheGround");
        Near(new Vector3(0f, 1f, 132f), Player.Find("Collectable1").transform.position);
        Near(new Vector3(3f, 1f, 134f), Player.Find("Collectable2").transform.position);
        // CollectableOffGround keeps y 5 rather than landing one unit above a surface.
        Near(new Vector3(40f, 5f, 132f), Player.Find("CollectableOffGround").transform.position);
    }

    [Fact]
    public void SpawnAllItemsPlacesEachItemAndDestroyAllItemsRemovesIt()
    {
        Transform items = Player.Find("ConsumableItemsSystem").transform;
        // Each child of the system is a spawn point, and all start with no children.
        Transform[] points = Enumerable.Range(0, items.childCount).Select(items.GetChild).ToArray();
        Assert.All(points, p => Assert.Equal(0, p.childCount));
        Do("invoke ConsumableItemsSystem SpawnAllItems");
        // Every spawned item carries the item type set on its point, and point 3's item sits
        // exactly on it.
        Assert.All(points, p => Assert.Equal(p.GetComponent<SetItemType>().ItemTypeEnum, p.GetChild(0).GetComponent<ItemType>().ItemTypeEnum));
        Assert.Equal(points[3].position, points[3].GetChild(0).position);
        Do("invoke ConsumableItemsSystem DestroyAllItems");
        Assert.All(points, p => Assert.Equal(0, p.childCount));
    }

    [Fact]
    public void LoadPoseRestoresTheSavedPose()
    {
        Transform arm = Player.Find("arm").transform, head = Player.Find("head").transform;
        Quaternion armWas = arm.localRotation, headWas = head.localRotation;
        Do("invoke ManSpawner SavePose");
        arm.localRotation = Quaternion.Euler(0f, 90f, 0f);
        head.localRotation = Quaternion.Euler(45f, 0f, 0f);
        Do("invoke ManSpawner LoadPose");
        Assert.Equal(armWas, arm.localRotation);
        Assert.Equal(headWas, head.localRotation);
    }

    [Fact]
    public void ASleepyRigidbodyAddedBeforeFindRigidbodyFindsItsBody()
    {
        GameObject piece = new GameObject("Plank");
        piece.AddComponent<BoxCollider>();
        Rigidbody body = piece.AddComponent<Rigidbody>();
        // The object is built outside the scene and Wakeup gets null, yet the Rigidbody added
        // earlier ends up with gravity on.
        piece.AddComponent<SleepyRigidbody>().Wakeup(null);
        Assert.True(body.useGravity);
    }

    [Fact]
    public void RulerCalculateMirrorsBAcrossX()
    {
        // Calculate reports both points to two decimals: A at x 1 and B at x -3.
        Assert.Contains("(1.00, 24.00, 129.00) (-3.00, 24.00, 131.00)", Do("invoke Ruler Calculate"));
        Ruler ruler = Get<Ruler>("Ruler");
        Near(new Vector3(1f, 24f, 129f), ruler.A);
        Near(new Vector3(-3f, 24f, 131f), ruler.B);
    }

    [Fact]
    public void BridgeEndPointsRoundTripBetweenWorldAndLocal()
    {
        SuspensionBridge bridge = Get<SuspensionBridge>("SuspensionBridge");
        Near(new Vector3(-4f, 2f, 123f), bridge.startPosition);
        bridge.endPosition = new Vector3(5f, 3f, 125f);
        // Setting the world end point stores m_End as (0, 0.5, 2.5), and reading endPosition back
        // yields the same world point.
        Assert.Contains("m_End = (0, 0.5, 2.5)", Do("inspect SuspensionBridge"));
        Near(new Vector3(5f, 3f, 125f), bridge.endPosition);
    }
}
