/*
 * Tests drive the whole program through Player, one command at a time. A test may write a save
 * into the per-test data folder before starting the program, then waits for the garage to fade in.
 * It then types click, tap or show commands and checks four things: the printed text, the UI
 * widgets, the live DataController data and the save read back from disk. Without WriteSave the
 * game writes its own first-run save, which the first test inspects. Timing rests on Player.Wait:
 * three seconds cover the garage fade-in, and one or two seconds cover a car switch.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garage;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The Main and Garage scenes as the program builds them.
public class GarageTests : GameTest
{
    /// <summary>
    /// The game's save file in the per-test folder, read back with SaveData.Load to check what was
    /// really stored.
    /// </summary>
    string SavePath => Path.Combine(DataPath, "data.json");

    // A save as a first run leaves it, with these coins.
    void WriteSave(int coins)
    {
        // There is one CarsData per car in GarageAssets order, with the access its properties
        // declare, and TrackSaves holds two default entries.
        DataContainer data = new DataContainer { Coins = coins, ActiveVehicle = CarsEnum.Jeep };
        foreach (CarProperties car in GarageAssets.Cars.carProperties)
        {
            data.VehiclesData.Add(new CarsData { CarType = car.type, Access = car.access });
        }
        data.TrackSaves = new List<TrackSave>(new TrackSave[2]);
        SaveData.Save(SavePath, data);
    }

    // Main, then the garage loaded and faded in.
    void StartGarage(int? coins = null)
    {
        if (coins.HasValue)
        {
            WriteSave(coins.Value);
        }
        Start();
        // Three seconds cover the fade-in; the second test shows the fader fully clear by then.
        Player.Wait(3);
    }

    static string Text(string name) => Player.Find(name).GetComponent<Text>().text;
    static bool Interactable(string name) => Player.Find(name).GetComponent<Button>().interactable;
    static Color ImageColor(string name) => Player.Find(name).GetComponent<Image>().color;
    /// <summary>
    /// Reads what the running game holds in DataController.Instance, unlike SaveData.Load, which
    /// reads the file.
    /// </summary>
    static CarsData Car(CarsEnum type) => DataController.Instance.GetCarData(type);

    [Fact]
    public void SecondRunStartsFromTheFirstRunsSave()
    {
        StartGarage();
        DataContainer first = SaveData.Load(SavePath);
        Assert.Equal(new[] { VehicleAccess.Unlocked, VehicleAccess.Locked, VehicleAccess.Hidden }, first.VehiclesData.Select(d => d.Access));
        Assert.Equal(2, first.TrackSaves.Count);

        // Coins are set only in memory; they outlive the restart only because a later step saves
        // the game data, which the check after the restart shows.
        DataController.Instance.GameData.Coins = 1234;
        Do("tap Paint");
        Do("click NextCar");
        Player.Wait(1);

        // Reset and a fresh start with no WriteSave make the game load the file this run left
        // behind.
        Player.Reset();
        StartGarage();
        Assert.Contains("text Coins: 1234", Do("show"));
        Assert.Equal(CarsEnum.Truck, DataController.Instance.GameData.ActiveVehicle);
        Assert.Equal("1000", Text("Price"));
        Assert.Equal(1, Car(CarsEnum.Jeep).color);

        // ResetData writes the file at once: coins drop to 0 and the Truck is locked again.
        DataController.Instance.ResetData();
        DataContainer reset = SaveData.Load(SavePath);
        Assert.Equal(0, reset.Coins);
        Assert.Equal(VehicleAccess.Locked, reset.VehiclesData[1].Access);
    }

    [Fact]
    public void MainLoadsTheGarageBehindTheFaderAndPlaySwitchesScenesInOrder()
    {
        Start();
        // One frame in, the fader is opaque and the garage UI is not loaded yet.
        Player.Frame();
        CanvasGroup fader = Player.Find("Fader").GetComponent<CanvasGroup>();
        Assert.Equal(1f, fader.alpha);
        Assert.Null(Player.Find("NextCar"));
        Player.Wait(3);
        Assert.Equal(0f, fader.alpha);
        Assert.Null(Player.Find("GarageCamera"));
        // Once the garage has faded in, no GarageCamera exists and Camera.main is the MainCamera
        // object at (5, 2, -5).
        Assert.Equal(new Vector3(5f, 2f, -5f), Camera.main.transform.position);
        Assert.Equal("MainCamera", Camera.main.name);

        List<string> events = new List<string>();
        SceneController scenes = SceneController.Instance;
        scenes.BeforeSceneFade += n => events.Add("BeforeSceneFade " + n);
        scenes.BeforeSceneUnload += n => events.Add("BeforeSceneUnload " + n);
        scenes.SceneLoadingEvent += n => Note(events, "SceneLoadingEvent " + n);
        scenes.AfterSceneLoad += n => events.Add("AfterSceneLoad " + n);
        scenes.SceneDelayEvent += n => Note(events, "SceneDelayEvent " + n);
        // A second request while the level loads behind the fader is dropped
        scenes.AfterSceneLoad += n => scenes.FadeAndLoadScene(SceneNamesEnum.Garage);
        Assert.Equal("clicked Play\n", Do("click Play"));
        // About a second into the switch the fader blocks input.
        Player.Wait(1.1f);
        Assert.True(fader.blocksRaycasts);
        Player.Wait(3);

        // Each event fires once and in this order; the fade and unload events carry the scene
        // being left, and the later ones carry the scene being entered.
        Assert.Equal(new[]
        {
            "BeforeSceneFade Garage", "BeforeSceneUnload Garage", "SceneLoadingEvent LevelScene",
            "AfterSceneLoad LevelScene", "SceneDelayEvent LevelScene"
        }, events);
        Assert.Equal("LevelScene", SceneManager.GetActiveScene().name);
        Assert.Null(Player.Find("NextCar"));
        Assert.Equal(0f, fader.alpha);
    }

    // A handler of the scene events that return a coroutine: noted when raised.
    static IEnumerator Note(List<string> events, string name)
    {
        events.Add(name);
        // An empty enumerator, so the returned coroutine has no steps.
        return new object[0].GetEnumerator();
    }

    [Fact]
    public void NextAndPrevWrapSkipTheHiddenCarAndReuseCarsSeenBefore()
    {
        StartGarage();
        CarSwitcher switcher = Object.FindObjectOfType<CarSwitcher>();
        GameObject jeep = switcher.CurrentVehicle;
        Assert.Equal(new[] { "changeIn" }, jeep.GetComponent<Animator>().triggers);

        Do("click NextCar");
        Player.Wait(1);
        // Next from the Jeep gives the Truck; the outgoing car gets changeOut and the incoming one
        // changeIn.
        Assert.Equal(CarsEnum.Truck, switcher.carType);
        Assert.Equal("changeOut", jeep.GetComponent<Animator>().triggers.Last());
        Assert.Equal("changeIn", switcher.CurrentVehicle.GetComponent<Animator>().triggers.Last());

        Do("click NextCar");
        Player.Wait(2);
        // A second Next wraps past the third, hidden car back to the Jeep, reuses the object built
        // before and saves the choice.
        Assert.Equal(CarsEnum.Jeep, switcher.carType);
        Assert.Same(jeep, switcher.CurrentVehicle);
        Assert.Equal(CarsEnum.Jeep, SaveData.Load(SavePath).ActiveVehicle);

        Do("click PrevCar");
        Player.Wait(2);
        // Prev from the Jeep wraps backwards past the hidden car, and only one car sits under
        // RotatingCarPlace at a time.
        Assert.Equal(CarsEnum.Truck, switcher.carType);
        Assert.Equal(1, Object.FindObjectsOfType<Animator>().Count(a => a.transform.parent == switcher.RotatingCarPlace));
    }

    [Fact]
    public void BuyingWithTooFewCoinsChangesNothingAndRentingUnlocksPlay()
    {
        StartGarage(500);
        Do("click NextCar");
        Player.Wait(1);
        string shown = Do("show");
        // With 500 coins the Truck's 1000 price is grey because it cannot be paid, while the 300
        // rent stays white.
        Assert.Contains("text Price: 1000", shown);
        Assert.Contains("text RentPrice: 300", shown);
        Assert.Contains("button Play: not interactable", shown);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), ImageColor("PriceBackground"));
        Assert.Equal(new Color(1f, 1f, 1f, 1f), ImageColor("RentPriceBackground"));

        // A buy that cannot be paid leaves the coins, the access and the Play button unchanged.
        Do("click Buy");
        Assert.Equal(500, DataController.Instance.GameData.Coins);
        Assert.Equal(VehicleAccess.Locked, Car(CarsEnum.Truck).Access);
        Assert.False(Interactable("Play"));

        // Renting takes 300 of the 500 coins, leaving 200, and is saved as Rented.
        Do("click Rent");
        Assert.Equal(200, DataController.Instance.GameData.Coins);
        Assert.Equal("Rented", Text("RentPrice"));
        Assert.True(Interactable("Play"));
        Assert.False(Interactable("Rent"));
        Assert.Equal(VehicleAccess.Rented, SaveData.Load(SavePath).VehiclesData[1].Access);
    }

    [Fact]
    public void BuyingWithEnoughCoinsUnlocksTheCarAndSaves()
    {
        StartGarage(1200);
        Do("click NextCar");
        Player.Wait(1);
        // 1200 coins less the 1000 price leaves 200; the buy is saved at once and the unlock panel
        // goes away.
        Assert.Equal("clicked Buy\n", Do("click Buy"));
        Assert.Null(Player.Find("UnlockPanel"));
        Assert.True(Interactable("Play"));
        DataContainer saved = SaveData.Load(SavePath);
        Assert.Equal(200, saved.Coins);
        Assert.Equal(VehicleAccess.Unlocked, saved.VehiclesData[1].Access);
    }

    [Fact]
    public void AnUpgradeTakesThePriceOfTheGradeRaisesItAndRefreshesEveryButton()
    {
        StartGarage(400);
        string shown = Do("show");
        Assert.Contains("text Grade1: 0/ 20", shown);
        Assert.Contains("text Price4: 100", shown);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), ImageColor("PriceBackground4"));

        // The first step of grade 1 costs 100 of the 400 coins, leaving 300, and the next step
        // then shows 200.
        Do("click Upgrade1");
        Assert.Equal(300, DataController.Instance.GameData.Coins);
        Assert.Equal("1/ 20", Text("Grade1"));
        Assert.Equal("200", Text("Price1"));
        Do("click Upgrade2");
        Do("click Upgrade3");
        Do("click Upgrade4");
        Assert.Equal(0, DataController.Instance.GameData.Coins);
        // Every button shows it cannot be paid now, and the car's level follows the four grades.
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), ImageColor("PriceBackground" + i));
        }
        // With all four grades at 1, the car's level is 1.
        Assert.Equal(1, Car(CarsEnum.Jeep).VehicleLevel);
        Assert.Equal(1, SaveData.Load(SavePath).VehiclesData[0].EngineGrade);
        Assert.Equal("upgrade", Object.FindObjectOfType<CarSwitcher>().CurrentVehicle.GetComponent<Animator>().triggers.Last());

        // With 0 coins left the click changes nothing.
        Do("click Upgrade1");
        Assert.Equal("1/ 20", Text("Grade1"));
    }

    [Fact]
    public void TheLastGradeLeavesNothingToBuy()
    {
        StartGarage(100000);
        // Five steps cost 100, 200, 300, 400 and 500, which is 1500 in all, the price rising by
        // 100 a step.
        for (int i = 0; i < 5; i++)
        {
            Do("click Upgrade2");
        }
        Assert.Equal("5/ 20", Text("Grade2"));
        Assert.Equal("", Text("Price2"));
        // After the fifth step the price is blank and the button refuses the click, and the
        // command prints why.
        Assert.Equal("Upgrade2 not clicked: not interactable\n", Do("click Upgrade2"));
        Assert.Equal(100000 - 1500, DataController.Instance.GameData.Coins);
    }

    [Fact]
    public void DowngradesTogglesTheDowngradeButtons()
    {
        StartGarage();
        Assert.Null(Player.Find("Downgrade1"));
        Do("click Downgrades");
        Assert.All(new[] { "Downgrade1", "Downgrade2", "Downgrade3", "Downgrade4" }, n => Assert.NotNull(Player.Find(n)));
        Do("click Downgrades");
        Assert.Null(Player.Find("Downgrade4"));
    }

    [Fact]
    public void TappingTheCarFadesItToTheNextColourScheme()
    {
        StartGarage();
        CarProperties jeep = GarageAssets.Cars.carProperties[0];
        Material material = GarageAssets.Materials[0];
        Assert.Equal(jeep.colors[0].colorR, material.GetColor("_ColorR"));

        // The colour index moves on at once, while the materials fade over time.
        Assert.Equal("tapped Paint\n", Do("tap Paint"));
        Assert.Equal(1, Car(CarsEnum.Jeep).color);
        // At 0.2 s the R colour is still between the schemes; by 0.7 s the G and B colours have
        // arrived.
        Player.Wait(0.2f);
        Assert.NotEqual(jeep.colors[1].colorR, material.GetColor("_ColorR"));
        Player.Wait(0.5f);
        Assert.Equal(jeep.colors[1].colorG, material.GetColor("_ColorG"));
        Assert.Equal(jeep.colors[1].colorB, GarageAssets.Materials[2].GetColor("_ColorB"));
        // The Paint particles take the new R and G colours in child order and start playing.
        ParticleSystem[] particles = Player.Find("Paint").GetComponentsInChildren<ParticleSystem>();
        Assert.Equal(jeep.colors[1].colorR, particles[0].main.startColor.color);
        Assert.Equal(jeep.colors[1].colorG, particles[1].main.startColor.color);
        Assert.True(particles[0].isPlaying);

        Do("tap Paint");
        Do("tap Paint");
        Assert.Equal(0, Car(CarsEnum.Jeep).color);
    }

    [Fact]
    public void TheCoinsShowAtStartAndAfterEveryChange()
    {
        StartGarage(750);
        Assert.Contains("text Coins: 750", Do("show"));
        // A change made through EconomicsManager shows up without any command or wait.
        EconomicsManager.Instance.CoinsCount += 25;
        Assert.Contains("text Coins: 775", Do("show"));
    }
}
