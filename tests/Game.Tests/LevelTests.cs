/*
 * Exercises the level scene through a player driver, either loaded directly with its default
 * grades or reached from the main scene's Play button over a save file that StartFromMain writes
 * first. Helpers place the car on the track, hold the gas axis, or watch the stunt caption. Each
 * test then reads components, UI texts and the save file back. The static shortcuts look
 * everything up through GameManager.Instance on every call, so they keep working after a restart
 * replaces the manager and the car.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NWH.VehiclePhysics;
using NWH.WheelController3D;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The level as the program builds it, played alone or from Main's Play.
public class LevelTests : GameTest
{
    /// <summary>
    /// StartFromMain writes the save here before Main loads it, and several tests reload it after
    /// game over to see what the level stored.
    /// </summary>
    string SavePath => Path.Combine(DataPath, "data.json");

    static GameObject Car => GameManager.Instance.CurrentVehicleProperties.CurrentCar;
    static VehicleController Vehicle => GameManager.Instance.CurrentVehicleProperties.ActiveVehicleController;
    static Rigidbody Body => Car.GetComponent<Rigidbody>();
    static string Text(string name) => Player.Find(name).GetComponent<TextMeshProUGUI>().text;
    static float BarScale(string name) => Player.Find(name).GetComponent<Image>().rectTransform.localScale.x;
    /// <summary>
    /// The tests use fixed indexes into this list, such as 1, 6 and 30, so they depend on the order
    /// in which the spawn points are listed.
    /// </summary>
    static List<SetItemType> SpawnPoints => Object.FindObjectOfType<ConsumableItemsSystem>().SetTypeList;

    // The level on its own, the car spawned and the grades applied.
    void StartAlone()
    {
        // Loading LevelScene alone skips Main; the half second gives the spawner time to place the
        // car and apply its grades.
        Start("LevelScene");
        Player.Wait(0.5f);
    }

    // A save as earlier runs leave it: the Jeep active with this access, grade and best distance.
    void StartFromMain(VehicleAccess access = VehicleAccess.Unlocked, int best = 0, int engineGrade = 0)
    {
        // Every car in the garage assets gets an entry, but only the Jeep takes the access passed
        // in; the others keep their asset default.
        DataContainer data = new DataContainer { ActiveVehicle = CarsEnum.Jeep };
        foreach (ScriptableObjects.CarProperties car in GarageAssets.Cars.carProperties)
        {
            data.VehiclesData.Add(new CarsData { CarType = car.type, Access = car.type == CarsEnum.Jeep ? access : car.access });
        }
        // Index 0 is the Jeep, the same asset the grade test reads as carProperties[0].
        data.VehiclesData[0].EngineGrade = engineGrade;
        // The level reads track 1, so the best distance goes in the second entry; the first stays
        // empty.
        data.TrackSaves = new List<TrackSave> { new TrackSave(), new TrackSave { maxDistance = best } };
        SaveData.Save(SavePath, data);
        Start();
        // The waits give Main time to load the save before Play is clicked, and then give the
        // level time to spawn the car.
        Player.Wait(3);
        Do("click Play");
        Player.Wait(3);
    }

    // Moves the car upright onto track 1 at z, height y, going forward at speed.
    static void Place(float z, float y, float speed)
    {
        Car.transform.position = new Vector3(0, y, z);
        // Clearing the rotation and angular velocity stops a spin from an earlier jump from
        // carrying into the next placement.
        Car.transform.rotation = Quaternion.identity;
        Body.velocity = new Vector3(0, 0, speed);
        Body.angularVelocity = Vector3.zero;
    }

    // Runs frames until the caption shows a new flip (the last one stays until another text
    // replaces it), and returns it.
    static string NextFlipCaption()
    {
        // The flag stays false until a caption without "Flip" has been seen, so an old flip
        // caption left over from an earlier jump is not returned. After 300 frames with no new
        // flip the method gives null.
        bool cleared = false;
        for (int i = 0; i < 300; i++)
        {
            Player.Frame();
            string caption = Text("StuntText");
            cleared |= !caption.Contains("Flip");
            if (cleared && caption.Contains("Flip"))
            {
                return caption;
            }
        }
        return null;
    }

    // Off the drop at full gas until the car has landed again.
    static void JumpOffTheDrop()
    {
        // Starting at z 135 with speed 15 sends the car over the drop; the four-second wait covers
        // the flight and the landing.
        Place(135, 0, 15);
        Player.Wait(4);
    }

    [Fact]
    public void PlayFromMainSpawnsTheSavedCarOnTrackOneWithItsGradesAndItsDriver()
    {
        StartFromMain(best: 250, engineGrade: 4);
        // Track 1 is expected to load eight segments under the loader.
        Assert.Equal(8, Player.Find("TrackSegmentsLoader").transform.childCount);
        Assert.Equal(CarsEnum.Jeep, Car.GetComponent<CarType>().type);
        Assert.Same(Player.Find("CarSpawner").transform, Car.transform.parent);
        // The spawn point is the origin: within 5 cm in height and 10 cm along the track.
        Assert.InRange(Car.transform.position.y, -0.05f, 0.05f);
        Assert.InRange(Car.transform.position.z, -0.1f, 0.1f);
        Assert.Equal(CameraStateEnum.FollowTheTarget, Camera.main.GetComponent<CameraManager>().CameraState);
        // Engine grade 4 of 20 on a linear curve: a fifth of the way from 120 to 240
        Assert.Equal(144f, Vehicle.engine.maxPower, 3);
        // The driver's torso is jointed to the car's body; the thigh is not present, and the arm
        // is posed at 300 degrees.
        Assert.Same(Body, Player.Find("torso").GetComponent<FixedJoint>().connectedBody);
        Assert.Null(Player.Find("thigh"));
        Assert.Equal(300f, Player.Find("arm").transform.localEulerAngles.x, 1);
        Assert.Contains("text BestDistance: 250", Do("show"));
    }

    [Fact]
    public void GasDrivesTheCarTheCameraFollowsAndZoomsOutAndDirtSetsTheWheelsPreset()
    {
        StartAlone();
        Transform camera = Camera.main.transform;
        float cameraX = camera.position.x;
        Do("axis Vertical 1");
        Player.Wait(3);
        Assert.Equal(1f, InputManager.Instance.VerticalInput);
        // Three seconds of full gas take both the car and the camera past z 8, and the camera's x
        // increases as it follows.
        Assert.True(Car.transform.position.z > 8);
        Assert.True(camera.position.z > 8);
        Assert.True(camera.position.x > cameraX);

        // At z 200 and height -20 the car is on ground that should switch the front wheel to the
        // Dirt friction preset and start its particle emission.
        Place(200, -20, 10);
        Player.Wait(0.5f);
        WheelController wheel = Player.Find("WheelFrontRight").GetComponent<WheelController>();
        Assert.Equal(WheelController.FrictionPreset.FrictionPresetEnum.Dirt, wheel.activeFrictionPresetEnum);
        Assert.True(wheel.GetComponentInChildren<ParticleSystem>().emission.rateOverTimeMultiplier > 0);
    }

    [Fact]
    public void TheFuelBarShrinksWithTheTankAndANitroPickupRunsItsCountdown()
    {
        StartAlone();
        Do("axis Vertical 1");
        Player.Wait(2);
        VehicleFuelNitro fuelNitro = Car.GetComponent<VehicleFuelNitro>();
        // Two seconds at full gas leave between 80 and 99 percent of the tank. The fuel bar's x
        // scale matches that fraction to two decimals.
        Assert.InRange(fuelNitro.GetFuelAmount(), 0.8f, 0.99f);
        Assert.Equal(fuelNitro.GetFuelAmount(), BarScale("FuelBar"), 2);
        Assert.Equal(0f, BarScale("NitroBar"));

        // The nitro spawn point is at z 75
        Place(65, 0, 15);
        Player.Wait(1.5f);
        // Slot 6 is the nitro slot listed in the dispenser test.
        Assert.True(SpawnPoints[6].SpawnedObjDetails.IsPickedUp);
        // Just after pickup the nitro bar is partly full; five seconds later the countdown has
        // emptied it.
        Assert.InRange(BarScale("NitroBar"), 0.5f, 0.99f);
        Player.Wait(5);
        Assert.Equal(0f, BarScale("NitroBar"));
    }

    [Fact]
    public void DrivingThroughVisibleCoinsAddsTheirValuesToTheSavedCoins()
    {
        StartFromMain();
        // At the start the near slot 1 is spawned and the far slot 30 is not; items farther ahead
        // only appear as the car nears them.
        Assert.True(SpawnPoints[1].SpawnedObjDetails.IsSpawned);
        Assert.False(SpawnPoints[30].SpawnedObjDetails.IsSpawned);
        Do("axis Vertical 1");
        Player.Wait(4.5f);
        // Adds up the Value of every picked-up point, so the saved coins and the Coins text must
        // both equal this sum.
        int picked = SpawnPoints.Where(p => p.SpawnedObjDetails.IsPickedUp).Sum(p => p.Value);
        Assert.True(picked >= 20);
        Assert.Equal(picked, DataController.Instance.GameData.Coins);
        Assert.Contains("text Coins: " + picked, Do("show"));
    }

    [Fact]
    public void CoinDispenserSpreadsTheCalculatedAmountsAroundTheFixedNitroSlots()
    {
        StartAlone();
        // These are the denomination amounts worked out for this level: 15, 3, 2 and 0.
        Assert.Equal(new[] { 15f, 3f, 2f, 0f }, EconomicsManager.Instance.DenominationList.Select(d => d.Amount));
        // The nitro sits at slots 6 and 20, and the coins around each nitro slot share a value: 10
        // around slot 6, and 100 around slot 20.
        var expected = new Dictionary<int, (ConsumableItemsEnum, int)>
        {
            { 5, (ConsumableItemsEnum.Coin, 10) }, { 6, (ConsumableItemsEnum.Nitro, 5) }, { 7, (ConsumableItemsEnum.Coin, 10) },
            { 15, (ConsumableItemsEnum.Coin, 10) }, { 16, (ConsumableItemsEnum.Coin, 50) }, { 18, (ConsumableItemsEnum.Coin, 50) },
            { 19, (ConsumableItemsEnum.Coin, 100) }, { 20, (ConsumableItemsEnum.Nitro, 5) }, { 21, (ConsumableItemsEnum.Coin, 100) }
        };
        foreach (var slot in expected)
        {
            Assert.Equal(slot.Value, (SpawnPoints[slot.Key].ItemTypeEnum, SpawnPoints[slot.Key].Value));
        }
    }

    [Fact]
    public void AFlipOverTheDropShowsInTheCaptionAndIsStoredOnLanding()
    {
        StartAlone();
        Do("axis Vertical 1");
        Place(135, 0, 15);
        // The caption reads like "Jump 23m + BackFlip". A negative x angular velocity is the
        // backward rotation, and "in" shows that the stunt display animation started.
        Assert.Matches(@"^Jump \d+m \+ BackFlip$", NextFlipCaption());
        Assert.True(Body.angularVelocity.x < 0);
        Assert.Equal("in", Player.Find("StuntDisplay").GetComponent<Animator>().triggers.Last());
        Player.Wait(2);
        StuntDetector stunts = GameManager.Instance.StuntsDetector;
        // After landing exactly one flip is saved, the jump is over 20 m long, and the display
        // gets its "out" trigger.
        Assert.Equal(StuntEnum.BackFlip, stunts.SavedFlips.Single().StuntName);
        Assert.True(stunts.JumpProps.MaxJumpDistance > 20);
        Assert.Equal("out", Player.Find("StuntDisplay").GetComponent<Animator>().triggers.Last());
    }

    [Fact]
    public void AfterARespawnOneFlipCountsOnce()
    {
        StartAlone();
        // The extra respawn must not make the detector count the next flip twice.
        Do("invoke CarSpawner SpawnVehicle");
        Do("axis Vertical 1");
        JumpOffTheDrop();
        Assert.Equal(1, GameManager.Instance.StuntsDetector.SavedFlips.Single().Count);
    }

    [Fact]
    public void ASecondBackFlipKeepsItsNameAndSettingsAndTheBonusPaysBothJumps()
    {
        StartFromMain();
        Do("axis Vertical 1");
        JumpOffTheDrop();
        Place(135, 0, 15);
        Assert.EndsWith("+ BackFlip", NextFlipCaption());
        Player.Wait(2);
        StuntDetector stunts = GameManager.Instance.StuntsDetector;
        Assert.Equal(new[] { StuntEnum.BackFlip, StuntEnum.BackFlip }, stunts.SavedFlips.Select(f => f.StuntName));
        // The second BackFlip keeps the same name and a 300-degree threshold.
        Assert.Equal(300f, stunts.SavedFlips[1].AngleThreshold);

        // Pays 100 for each of the two saved flips plus half the total jump distance, cut to an
        // integer. For example, a total of 61 m gives 200 + 30 = 230.
        int bonus = 2 * 100 + (int)(stunts.JumpProps.TotalJumpDistance * 0.5f);
        Do("invoke GameManager GameOverFromTrigger");
        Assert.Equal(bonus.ToString(), Text("GameOverBonus"));
    }

    [Fact]
    public void TheDistanceIsShownSavedAtGameOverAndTheBestIsShown()
    {
        StartFromMain(best: 20);
        string show = Do("show");
        // Both the highscore label and the best-distance text show the best from the save before
        // driving.
        Assert.Contains("text Highscore: 20 m", show);
        Assert.Contains("text BestDistance: 20", show);
        Do("axis Vertical 1");
        Player.Wait(5);
        int distance = Player.Find("Distance").GetComponent<Distance>().distance;
        Assert.True(distance > 20);
        Assert.Equal(distance + " m", Text("Distance"));
        Do("invoke GameManager GameOverFromTrigger");
        TrackSave saved = SaveData.Load(SavePath).TrackSaves[1];
        // The run beats the saved best of 20, so the game-over save sets both the last distance
        // and the best distance to it.
        Assert.Equal(distance, (int)saved.lastDistance);
        Assert.Equal(distance, (int)saved.maxDistance);
    }

    [Fact]
    public void TheDistanceBehindTheStartIsZero()
    {
        StartAlone();
        // A position behind the start shows as 0 m, never as a negative number.
        Place(-10, 0, 0);
        Player.Wait(0.1f);
        Assert.Equal("0 m", Text("Distance"));
    }

    [Fact]
    public void TheDeathZoneEndsTheRunWithItsTitleAndFiguresAndFreesTheDriver()
    {
        StartFromMain();
        Do("axis Vertical 1");
        Player.Wait(3.5f);
        // The first 3.5 seconds of driving collect coins. The car is then dropped just before the
        // pit at height -20, so the death zone ends the run.
        Place(LevelAssets.PitStart - 5, -20, 15);
        Player.Wait(3);
        int coins = DataController.Instance.GameData.Coins;
        Assert.True(coins > 0);
        Assert.Equal("He's Dead, Jim", Text("GameOverTitle"));
        Assert.Null(Player.Find("Distance"));
        // The regex requires four digits beginning with 1, so the reported distance is between
        // 1000 and 1999 m.
        Assert.Matches(@"^1\d\d\d m$", Text("GameOverDistance"));
        Assert.Equal(coins.ToString(), Text("GameOverCoins"));
        // No flips were made, so the bonus is 0 and the total equals the coins.
        Assert.Equal("0", Text("GameOverBonus"));
        Assert.Equal(coins.ToString(), Text("GameOverTotal"));
        // The driver's joint is removed, leaving the torso free.
        Assert.Null(Player.Find("torso").GetComponent<FixedJoint>());
    }

    [Fact]
    public void AnEmptyTankEndsTheRunOnlyWhenSlowAndWhileGameOverIsOn()
    {
        StartAlone();
        Do("axis Vertical 1");
        Player.Wait(2);
        // An empty tank alone does not end the run while the car is still moving.
        Vehicle.fuel.Amount = 0;
        Player.Wait(0.5f);
        Assert.Null(Player.Find("GameOverTitle"));

        // Even when the car is stopped, the run does not end while GameOverOn is false; turning it
        // back on ends the run within 0.1 s.
        GameManager.Instance.GameOverOn = false;
        Body.velocity = Vector3.zero;
        Player.Wait(0.5f);
        Assert.Null(Player.Find("GameOverTitle"));

        GameManager.Instance.GameOverOn = true;
        Player.Wait(0.1f);
        Assert.Equal("Run Out of Fuel", Text("GameOverTitle"));
    }

    [Fact]
    public void LandingOnTheRoofEndsTheRunAsRolledOver()
    {
        StartAlone();
        // The car is dropped upside down onto the track. Within a second the run ends as Rolled
        // Over and the engine stops.
        Car.transform.position = new Vector3(0, 1.5f, 10);
        Car.transform.rotation = Quaternion.Euler(180, 0, 0);
        Player.Wait(1);
        Assert.Equal("Rolled Over", Text("GameOverTitle"));
        Assert.False(Vehicle.engine.IsRunning);
    }

    [Fact]
    public void ARentedCarIsLockedAgainAtGameOver()
    {
        StartFromMain(VehicleAccess.Rented);
        Assert.Equal(VehicleAccess.Rented, DataController.Instance.GetCarData().Access);
        Do("invoke GameManager GameOverFromTrigger");
        // The level writes Locked back into the save file for the rented Jeep.
        Assert.Equal(VehicleAccess.Locked, SaveData.Load(SavePath).VehiclesData[0].Access);
    }

    [Fact]
    public void RestartPlaysTheLevelAgain()
    {
        StartFromMain();
        Do("axis Vertical 1");
        Player.Wait(2);
        GameManager first = GameManager.Instance;
        Do("invoke GameManager GameOverFromTrigger");
        Assert.Contains("clicked Restart", Do("click Restart"));
        Player.Wait(4);
        // Unity's overloaded bool reports the first manager as destroyed by the reload, and a new
        // instance has taken its place.
        Assert.False(first);
        Assert.True(GameManager.Instance);
        Assert.Equal("LevelScene", SceneManager.GetActiveScene().name);
        Assert.Null(Player.Find("GameOverTitle"));
        Assert.True(Car.transform.position.z > 1);
        Assert.Contains("text Distance: ", Do("show"));
    }

    [Fact]
    public void PlayedAloneInitialGradeAppliesAndThePlusAndMinusButtonsChangeAGrade()
    {
        StartAlone();
        CarUpgrade upgrade = Car.GetComponent<CarUpgrade>();
        // Played alone, the car starts with engine, wheel, fuel and flip at grade 3 and AWD at
        // grade 0.
        Assert.Equal(new[] { 3, 3, 3, 3, 0 }, new[] { upgrade.EngineGrade, upgrade.WheelGrade, upgrade.FuelGrade, upgrade.FlipGrade, upgrade.AwdGrade });
        Assert.Equal(3, upgrade.CurrentCarLevel);
        Assert.Contains("text EngineGrade: Engine 3", Do("show"));

        Do("click EnginePlus");
        Assert.Equal(144f, Vehicle.engine.maxPower, 3);
        Assert.Contains("text EngineGrade: Engine 4", Do("show"));
        Do("click EngineMinus");
        // Grade 3 gives 120 + 3/20 × 120 = 138.
        Assert.Equal(138f, Vehicle.engine.maxPower, 3);
        Assert.Contains("text EngineGrade: Engine 3", Do("show"));

        // A car with no upgrade prices spawns at grade 0 and the texts follow it
        ScriptableObjects.CarProperties jeep = GarageAssets.Cars.carProperties[0];
        var prices = jeep.ComponentsPrices;
        // The Jeep asset is shared in memory, so the price list is put back in finally; otherwise
        // later tests would see a car with no prices.
        jeep.ComponentsPrices = new List<VehicleUpgradePrices>();
        try
        {
            Do("invoke CarSpawner SpawnVehicle");
            Player.Wait(0.5f);
            Assert.Contains("text EngineGrade: Engine 0", Do("show"));
        }
        finally
        {
            jeep.ComponentsPrices = prices;
        }
    }

    [Fact]
    public void AGradeAboveMaxIsIgnored()
    {
        StartAlone();
        // Starting from grade 3, seventeen clicks reach grade 20; the eighteenth click must leave
        // the grade at 20.
        for (int i = 0; i < 18; i++)
        {
            Do("click FuelPlus");
        }
        Assert.Contains("text FuelGrade: Fuel 20", Do("show"));
        // At grade 20 the tank holds 90.
        Assert.Equal(90f, Vehicle.fuel.MaxAmount, 3);
    }
}
