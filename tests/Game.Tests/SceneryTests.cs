/*
 * Drives the car through level scenery and checks how it reacts: proximity spawns, a breakable
 * fence, water that dents, glass whose opacity changes with distance, and objects chosen by car
 * level. Other tests check the garage camera's gyro motion, Escape fading out and quitting, and
 * the analytics event logged on pause. Each test loads a scene, waits, then steers the car by
 * holding the gas axis or by moving its transform directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scenery that reacts to the car, the app's quit and analytics.
public class SceneryTests : GameTest
{
    static Transform Car => GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform;

    // Holds the gas until the car passes z, within a minute of game time.
    void DriveTo(float z, float gas = 1f)
    {
        Do("axis Vertical " + gas);
        // The loop is capped at 3000 frames, and the assert reports where the car stopped if it
        // never reached z.
        for (int i = 0; i < 3000 && Car.position.z < z; i++)
            Player.Frame();
        Assert.True(Car.position.z >= z, "car stuck at " + Car.position);
    }

    [Fact]
    public void ProximityEventFiresNearAndNotFar()
    {
        Start("LevelScene");
        Do("wait 2");
        Assert.NotNull(Player.Find("ProximityTrigger"));
        // RandomObjects appear only once the car comes near the proximity trigger.
        Assert.Null(Player.Find("RandomObjects"));
        DriveTo(35f);
        Do("wait 1.1");
        Assert.NotNull(Player.Find("RandomObjects"));
    }

    [Fact]
    public void FastHitWakesThePiecesAndRunsEachActionOnce()
    {
        Start("LevelScene");
        Do("wait 1");
        DriveTo(38f);
        GameObject fence = Player.Find("Breakable");
        Assert.Equal("Broken", Player.Find("PlankReplace").GetComponent<MeshFilter>().sharedMesh.name);
        MeshRenderer hidden = Player.Find("PlankHide").GetComponent<MeshRenderer>();
        Assert.False(hidden.enabled);
        Assert.Null(Player.Find("FenceSign"));
        Assert.True(Player.Find("FenceDust").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Player.Find("PlankHide").GetComponent<Rigidbody>().useGravity);
        // After the hit the fence's first box collider is off and the second is on.
        Assert.Equal(new[] { false, true }, fence.GetComponents<BoxCollider>().Select(c => c.enabled));

        hidden.enabled = true;
        // A second trigger enter must not hide the plank again, so each break action runs only
        // once.
        fence.SendMessage("OnTriggerEnter", Car.GetComponentInChildren<Collider>(), SendMessageOptions.DontRequireReceiver);
        Assert.True(hidden.enabled);
    }

    [Fact]
    public void SlowHitDoesNothing()
    {
        Start("LevelScene");
        Do("wait 1");
        Car.position = new Vector3(0f, Car.position.y, 30f);
        // Starting at z 30 with 0.4 gas keeps the hit between 0.5 and 3 m/s, too slow to break the
        // fence.
        DriveTo(35f, 0.4f);
        Assert.InRange(Car.GetComponent<Rigidbody>().velocity.magnitude, 0.5f, 3f);
        Assert.NotEqual("Broken", Player.Find("PlankReplace").GetComponent<MeshFilter>().sharedMesh.name);
        Assert.True(Player.Find("PlankHide").GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(Player.Find("FenceSign"));
        Assert.False(Player.Find("PlankHide").GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void WaterGivesWayUnderTheCarAndSpringsBack()
    {
        Start("LevelScene");
        Do("wait 1");
        Mesh water = Player.Find("Water").GetComponent<MeshFilter>().sharedMesh;
        Vector3[] rest = water.vertices;
        // Mesh.vertices returns a copy, so rest keeps the undisturbed shape. Moved gives the
        // largest distance any vertex has left it.
        float Moved() => water.vertices.Zip(rest, (a, b) => (a - b).magnitude).Max();
        DriveTo(50f);
        Assert.True(Moved() > 0.01f);
        DriveTo(70f);
        Do("axis Vertical 0");
        Do("wait 4");
        // Four seconds after the car has passed, every vertex is back within 0.01 of rest.
        Assert.True(Moved() < 0.01f, "still moved " + Moved());
    }

    [Fact]
    public void OpacityFollowsTheDistance()
    {
        Start("LevelScene");
        Do("wait 1");
        Transform glass = Player.Find("Semitransparent").transform;
        Material material = glass.GetComponent<MeshRenderer>().sharedMaterial;
        Car.position = new Vector3(0f, Car.position.y, 80f);
        Do("wait 0.1");
        Assert.Equal(1f, material.GetFloat("_Opacity"));
        Car.position = new Vector3(0f, Car.position.y, 89f);
        Do("wait 0.1");
        float distance = Vector3.Distance(glass.position, Car.position);
        Assert.InRange(distance, 1f, 9.9f);
        // Opacity is 0.2 + 0.08 × distance; for example, 5 m gives 0.6. At 10 m and beyond it
        // reaches 1, which is why the distance must be under 9.9.
        Assert.Equal(0.2f + 0.08f * distance, material.GetFloat("_Opacity"), 3);
    }

    [Fact]
    public void RandomObjectUnderTheCarsLevelHides()
    {
        Start();
        Do("wait 3");
        Do("click Play");
        Do("wait 4");
        // Below level 20 the low object stays and the high one is removed.
        Assert.True(GameManager.Instance.CurrentVehicleProperties.Upgrades.CurrentCarLevel < 20);
        Car.position = new Vector3(0f, Car.position.y, 50f);
        Do("wait 1.5");
        Assert.NotNull(Player.Find("RandomObjectLow"));
        Assert.Null(Player.Find("RandomObjectHigh"));
    }

    [Fact]
    public void GyroTurnsTheGarageCameraWithinItsLimits()
    {
        Start();
        Do("wait 3");
        Transform camera = Player.Find("MainCamera").transform;
        Vector3 position = camera.position, angles = camera.eulerAngles;
        Do("gyro 0 1 0");
        Do("wait 6");
        // Holding the gyro on y for six seconds moves the camera 5 forward and turns it 2 degrees.
        // After the gyro is released, the camera's z settles between the start and 4 ahead.
        Assert.Equal(position.z + 5f, camera.position.z, 1);
        Assert.Equal(angles.y - 2f, camera.eulerAngles.y, 1);
        Do("gyro 0 0 0");
        Do("wait 3");
        Assert.InRange(camera.position.z, position.z, position.z + 4f);
    }

    [Fact]
    public void EscapeFadesOutAndQuits()
    {
        Start();
        Do("wait 3");
        Do("key Escape");
        // Quitting waits for the fade: nothing has quit right after the key press, and after three
        // seconds the fader is fully opaque.
        Assert.False(Player.Quit);
        Do("wait 3");
        Assert.True(Player.Quit);
        Assert.Equal(1f, Player.Find("Fader").GetComponent<CanvasGroup>().alpha, 3);
    }

    [Fact]
    public void PauseLogsAppClose()
    {
        Start();
        Do("wait 3");
        string log = Do("pause");
        // Pausing in the garage logs the close event with the scene, car access, coins, car level
        // and zero distances. Resuming logs nothing of it.
        Assert.Contains("Firebase event App close: Scene name=Garage, Current Auto=", log);
        Assert.Contains("Access:Unlocked, Coins Count=", log);
        Assert.Contains(", Car level=", log);
        Assert.Contains(", Max Distance=0, Last Distance=0", log);
        Assert.DoesNotContain("App close", Do("resume"));
    }
}
