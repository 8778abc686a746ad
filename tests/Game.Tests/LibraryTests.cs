/*
 * Calls the game's helper code directly, without loading any scene. The tests cover integer modulo
 * and Euler angle conversion, Polybrush direction and layout types, volume equality, camera
 * visibility, and coin reward arithmetic. They also check a mesh weld that merges duplicate
 * vertices and smooths normals, and a save file written to disk and read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Polybrush;
using SimpleLightProbePlacer;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers the game calls as a library, the mesh weld with its normals, and the save file.
/// </summary>
public class LibraryTests : GameTest
{
    [Fact]
    public void ModTakesTheSignOfTheDivisorAndRefusesZero()
    {
        // The result takes the sign of the divisor: -1 mod 4 is 3, while 1 mod -4 is -3.
        Assert.Equal(3, (-1).Mod(4));
        Assert.Equal(-3, Extensions.Mod(1, -4));
        Assert.Throws<ArgumentOutOfRangeException>(() => 5.Mod(0));
    }

    [Fact]
    public void NegativeEulerAnglesStartAbove180()
    {
        // Angles above 180 move down by 360, so 270 becomes -90; 180 itself is not changed.
        Assert.Equal(-90f, Extensions.GetNegativeEulerAngles(270));
        Assert.Equal(180f, Extensions.GetNegativeEulerAngles(180));
    }

    [Fact]
    public void PolybrushDirectionsBecomeVectors()
    {
        // Mirroring X and Z flips those axes to -1 and leaves Y at 1; None gives all ones.
        Assert.Equal(new Vector3(-1, 1, -1), (z_BrushMirror.X | z_BrushMirror.Z).ToVector3());
        Assert.Equal(Vector3.one, z_BrushMirror.None.ToVector3());
        Assert.Equal(Vector3.right, z_Direction.Right.ToVector3());
        // Casting 7 to z_Direction yields the zero vector.
        Assert.Equal(Vector3.zero, ((z_Direction)7).ToVector3());
    }

    [Fact]
    public void AttributeLayoutContainersCompareShaderAndAttributes()
    {
        Shader shader = Shader.Find("Polybrush/Standard");
        var layout = new z_AttributeLayout();
        var withNull = z_AttributeLayoutContainer.Create(shader, null);

        // A null attribute array compares equal to an empty one, but not to an array holding a
        // layout, or to a different shader.
        Assert.True(withNull.Equals(z_AttributeLayoutContainer.Create(shader, new z_AttributeLayout[0])));
        Assert.False(withNull.Equals(z_AttributeLayoutContainer.Create(shader, new[] { layout })));
        Assert.False(withNull.Equals(z_AttributeLayoutContainer.Create(Shader.Find("Other"), null)));
        Assert.True(z_AttributeLayoutContainer.Create(shader, new[] { layout }).Equals(z_AttributeLayoutContainer.Create(shader, new[] { layout })));
    }

    [Fact]
    public void VolumesAreEqualWhenTheirVectorsNearlyAre()
    {
        var volume = new Volume(new Vector3(1, 2, 3), Vector3.one);

        // A difference of 0.000001 in z still counts as equal; a whole unit does not. Equals(null)
        // is false rather than throwing.
        Assert.True(volume == new Volume(new Vector3(1, 2, 3.000001f), Vector3.one));
        Assert.True(volume != new Volume(new Vector3(1, 2, 4), Vector3.one));
        Assert.False(volume.Equals(null));
    }

    [Fact]
    public void ARendererIsVisibleOnlyInsideTheCameraFrustum()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        var mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
        GameObject box = new GameObject("Box");
        box.AddComponent<MeshFilter>().sharedMesh = mesh;
        Renderer renderer = box.AddComponent<MeshRenderer>();

        // A new camera sits at the origin and looks along +z, so the box is visible at z 10. It is
        // hidden behind the camera at z -10, and hidden at x 40, which is beyond the side of the
        // frustum.
        box.transform.position = new Vector3(0, 0, 10);
        Assert.True(renderer.IsVisibleFrom(camera));
        box.transform.position = new Vector3(0, 0, -10);
        Assert.False(renderer.IsVisibleFrom(camera));
        box.transform.position = new Vector3(40, 0, 10);
        Assert.False(renderer.IsVisibleFrom(camera));
    }

    [Fact]
    public void CoinAmountsComeFromTheRewardAndEachShare()
    {
        var economics = new GameObject("Economics").AddComponent<EconomicsManager>();
        economics.Reward = 100000;
        economics.DenominationList = new List<Denomination>
        {
            new Denomination { denomination = ConsumableItemsEnum.Coin, Value = 100, Percent = 0.3f },
            new Denomination { denomination = ConsumableItemsEnum.Coin, Value = 1000, Percent = 0.25f },
        };

        var list = economics.CalculateCoinsAmount(out float sum, out float coinsSum);

        Assert.Same(economics.DenominationList, list);
        // 30 percent of 100000 is 30000, or 300 coins worth 100. 25 percent is 25000, or 25 coins
        // worth 1000.
        Assert.Equal(300, list[0].Amount);
        Assert.Equal(25, list[1].Amount);
        // The sum adds the values, 30000 + 25000, while the coin sum adds the counts, 300 + 25.
        // The returned list is the same instance as DenominationList, with its amounts filled in.
        Assert.Equal(55000, sum);
        Assert.Equal(325, coinsSum);
    }

    [Fact]
    public void RewardsFallWithDistanceAndLeaveOutThePreviousBest()
    {
        var dispenser = new GameObject("Dispenser").AddComponent<CoinDispenser>();

        // With the third argument at 30 the rewards come back as 15 and then 10, falling. With it
        // equal to the fourth argument, at 10, the list is empty.
        Assert.Equal(new List<float> { 15, 10 }, dispenser.CalcualteRewards(100, 10, 30, 10, 10));
        Assert.Empty(dispenser.CalcualteRewards(100, 10, 10, 10, 10));
    }

    [Fact]
    public void AutoWeldMergesTheSharedEdgeAndSmoothsItsNormals()
    {
        var mesh = new Mesh();
        // Two triangles of a quad, each with its own copy of the shared edge, folded 20 degrees.
        float fold = Mathf.Sin(20 * Mathf.Deg2Rad);
        mesh.vertices = new[]
        {
            new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 0),
            new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, fold, 1),
        };
        mesh.triangles = new[] { 0, 1, 2, 3, 4, 5 };

        MeshOptimizer.AutoWeld(mesh, 0.0001f, 1f);

        // Vertices 2 and 3 share (1,0,0), and vertices 1 and 4 share (0,0,1). Welding leaves four
        // vertices, and the second triangle is remapped from 3,4,5 to 2,1,3.
        Assert.Equal(4, mesh.vertices.Length);
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
        Vector3[] normals = mesh.normals;
        Assert.Equal(4, normals.Length);
        // The edge within 30 degrees is shared: its two ends get one averaged normal between the faces.
        Assert.Equal(normals[1], normals[2]);
        // The unshared corners keep their own face's normal, more than 5 degrees from the averaged
        // edge normal; the flat triangle's corner points up.
        Assert.True(Vector3.Angle(normals[0], normals[1]) > 5 && Vector3.Angle(normals[3], normals[1]) > 5);
        Assert.True(normals[0].y > 0.99f);
    }

    [Fact]
    public void TheSaveFileRoundTripsAndIsNullWhenMissing()
    {
        string path = Path.Combine(DataPath, "save.json");
        var saved = new DataContainer { Coins = 42, ActiveVehicle = CarsEnum.Truck };
        saved.VehiclesData.Add(new CarsData { CarType = CarsEnum.Truck, Access = VehicleAccess.Rented, EngineGrade = 3, color = 2 });
        saved.TrackSaves.Add(new TrackSave { maxDistance = 120, lastDistance = 80 });

        // With no file at the path, Load returns null instead of throwing.
        Assert.Null(SaveData.Load(path));
        SaveData.Save(path, saved);
        DataContainer loaded = SaveData.Load(path);

        Assert.Equal(42, loaded.Coins);
        Assert.Equal(CarsEnum.Truck, loaded.ActiveVehicle);
        CarsData car = Assert.Single(loaded.VehiclesData);
        Assert.Equal((CarsEnum.Truck, VehicleAccess.Rented, 3, 2), (car.CarType, car.Access, car.EngineGrade, car.color));
        Assert.Equal(120, Assert.Single(loaded.TrackSaves).maxDistance);
    }
}
