/*
 * Build creates the level's objects in a set order. First come the camera, input and economics,
 * then the track root with its segment loader, and then GameManager with its stunt detector. The
 * UI, the grade helpers, the pickup spawn points and the death zone follow. The car spawner is
 * created last. GameManager is the shared hub: the UI, the death zone and the spawner all hold it
 * or call into it. Positions come from LevelAssets' constants, so the pickups and the death zone
 * line up with track 1's ground. Scenery and then EditorTools run at the very end; EditorTools
 * depends on the rows BuildUI made.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The level: camera, track, car spawner, stunts, pickups, death zone and its UI, as the scene holds
// them. The car drives along +z from the spawner at (0, 3, 0); the camera looks at it from +x.
public static class LevelSceneBuilder
{
    public static void Build()
    {
        GameObject cameraObject = new GameObject("LevelCamera");
        cameraObject.tag = "MainCamera";
        // At x 20, with yaw -90, the camera's forward (0, 0, 1) turns to (-1, 0, 0), pointing back
        // across the track.
        cameraObject.transform.position = new Vector3(20, 3, 4);
        cameraObject.transform.eulerAngles = new Vector3(0, -90, 0);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraManager>();

        // The InputManager singleton sets its Instance in Awake.
        new GameObject("InputManager").AddComponent<InputManager>();
        MainScene.Economics();

        GameObject track = new GameObject("TrackRoot");
        TrackRoot trackRoot = track.AddComponent<TrackRoot>();
        // The loader is a child of the track root. Reading LevelAssets.Tracks builds all level
        // assets if they are not built yet.
        Scenery.Child("TrackSegmentsLoader", track.transform, Vector3.zero).AddComponent<TrackSegmentsLoader>().TrackSegments = LevelAssets.Tracks;

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // Index 1 is the eight-segment track with the pit. The death zone and spawn point heights
        // assume that track.
        gameManager.trackIndex = 1;
        Inspector.Set(gameManager, "trackRoot", trackRoot);
        StuntDetector stunts = new GameObject("StuntDetector").AddComponent<StuntDetector>();
        // Both flips use an angle threshold of 300.
        stunts.FlipList = new List<StuntDetector.Flip>
        {
            new StuntDetector.Flip { StuntName = StuntEnum.FrontFlip, AngleThreshold = 300 },
            new StuntDetector.Flip { StuntName = StuntEnum.BackFlip, AngleThreshold = 300 }
        };
        gameManager.StuntsDetector = stunts;

        BuildUI(gameManager);

        // InitialGrade and DevSettingsHelper both start at grade 3.
        Inspector.Set(new GameObject("InitialGrade").AddComponent<InitialGrade>(), "initialGrade", 3);
        new GameObject("DevSettingsHelper").AddComponent<DevSettingsHelper>().initialGrade = 3;

        BuildItems();

        GameObject deathZone = new GameObject("DeathZone");
        // With PitStart 1100 and PitEnd 1130, the centre z is (1100 + 1130 + 20) / 2 = 1125 and
        // the length is 50. So the zone spans z 1100 to 1150. At y -32 and 16 high it covers -40
        // to -24, below the ground boxes, whose bottom is at -21. The BoxCollider has unit size,
        // so the scale sets its extents.
        deathZone.transform.position = new Vector3(0, -32, (LevelAssets.PitStart + LevelAssets.PitEnd + 20) / 2);
        deathZone.transform.localScale = new Vector3(20, 16, LevelAssets.PitEnd + 20 - LevelAssets.PitStart);
        deathZone.AddComponent<BoxCollider>().isTrigger = true;
        // A car entering the zone ends the game through GameManager.
        Scenery.OnCarEnters(deathZone, gameManager.GameOverFromTrigger);

        // Last, so the others' Start have subscribed to the spawn when it spawns the car played alone
        GameObject spawnerObject = new GameObject("CarSpawner");
        // The spawner is 3 above the start ground, whose top is at y 0.
        spawnerObject.transform.position = new Vector3(0, 3, 0);
        LevelScene.CarSpawner spawner = spawnerObject.AddComponent<LevelScene.CarSpawner>();
        // Entry 0, the Jeep, is the car spawned by default.
        spawner.carType = GarageAssets.Cars.carProperties[0].type;
        Inspector.Set(spawner, "carProps", GarageAssets.Cars);
        gameManager.Spawner = spawner;

        // Scenery and then the editor tools come last. The tools need the tuning rows made by
        // BuildUI.
        Scenery.AddToLevel();
        EditorTools.AddToLevel();
    }

    // Pickup spawn points every 10 m along track 1, two of them fixed for nitro.
    static void BuildItems()
    {
        // The system and its dispenser share this object, and the spawn points are its children.
        GameObject itemsObject = new GameObject("ConsumableItemsSystem");
        ConsumableItemsSystem items = itemsObject.AddComponent<ConsumableItemsSystem>();
        items.ItemsContainer = LevelAssets.Items;
        // A pool of 20 coin instances serves 40 spawn points.
        items.ItemsPool = new ConsumableItemsSystem.Pool { ItemPrefab = LevelAssets.Coin, size = 20 };
        itemsObject.AddComponent<CoinDispenser>().FixedItemList = new List<ConsumableItemsEnum> { ConsumableItemsEnum.Nitro };
        // Point i sits at z 15 + 10i, so z runs from 15 to 405. Below z 150 a point is 1 above the
        // start ground, otherwise 1 above the lower ground at -20. For example, i 13 gives z 145
        // at y 1, and i 14 gives z 155 at y -19.
        for (int i = 0; i < 40; i++)
        {
            float z = 15 + 10 * i;
            SetItemType point = Scenery.Child("SpawnPoint" + i, itemsObject.transform, new Vector3(0, z < LevelAssets.SegmentLength - 20 ? 1 : 1 - LevelAssets.DropHeight, z)).AddComponent<SetItemType>();
            // Each point starts as a coin worth 10.
            point.ItemTypeEnum = ConsumableItemsEnum.Coin;
            point.Value = 10;
            // Points 6 and 20, at z 75 and z 215, become fixed nitro points worth 5.
            if (i == 6 || i == 20)
            {
                point.ItemTypeEnum = ConsumableItemsEnum.Nitro;
                point.Value = 5;
                point.Fixed = true;
            }
        }
    }

    static void BuildUI(GameManager gameManager)
    {
        GameObject canvasObject = new GameObject("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        // The UI manager reaches the game through this reference.
        ui.GManager = gameManager;

        ui.InGame = Panel("InGame", canvasObject.transform);
        // The distance label doubles as the Distance component that the game over dialog reads.
        ui.distanceMeter = Label("Distance", ui.InGame, "0 m").gameObject.AddComponent<Distance>();
        ui.bestDistance = Label("BestDistance", ui.InGame, "0");
        Label("Highscore", ui.InGame, "0 m").gameObject.AddComponent<MapHighscore>();
        TextMeshProUGUI coins = Label("Coins", ui.InGame, "0");
        // CoinDisplay writes into the label on its own object.
        coins.gameObject.AddComponent<CoinDisplay>().CoinText = coins;
        UIFuelNitro fuelNitro = Panel("FuelNitro", ui.InGame).gameObject.AddComponent<UIFuelNitro>();
        // The fuel and nitro bars are plain Images under the FuelNitro panel.
        Inspector.Set(fuelNitro, "fuelProgressBar", Bar("FuelBar", fuelNitro.transform));
        Inspector.Set(fuelNitro, "nitroProgressBar", Bar("NitroBar", fuelNitro.transform));

        RectTransform stuntObject = Panel("StuntDisplay", ui.InGame);
        StuntDisplay stuntDisplay = stuntObject.gameObject.AddComponent<StuntDisplay>();
        // The stunt display gets an Animator on its own panel, its text label, and the root
        // canvas.
        Inspector.Set(stuntDisplay, "animator", stuntObject.gameObject.AddComponent<Animator>());
        Inspector.Set(stuntDisplay, "textMesh", Label("StuntText", stuntObject, ""));
        Inspector.Set(stuntDisplay, "canvas", canvas);

        RectTransform tuning = Panel("Tuning", ui.InGame);
        // One tuning row for each part listed by the first car. Each row shows its name and 0 in a
        // legacy Text, for example "Engine 0".
        foreach (CarComponentsEnum part in GarageAssets.Cars.carProperties[0].GetComponentList())
        {
            RectTransform row = Panel(part + "Grade", tuning);
            row.gameObject.AddComponent<Text>().text = part + " 0";
            SetTextValues values = row.gameObject.AddComponent<SetTextValues>();
            values.Component = part;
            // values is declared inside the loop, so each row's plus and minus buttons capture
            // their own row, with steps of 1 and -1.
            Button(part + "Plus", row).onClick.AddListener(() => values.ClickUpgrade(1));
            Button(part + "Minus", row).onClick.AddListener(() => values.ClickUpgrade(-1));
        }

        ui.PauseDialog = Panel("PauseDialog", canvasObject.transform);
        Label("PauseTitle", ui.PauseDialog, "Paused");
        Button("Resume", ui.PauseDialog).onClick.AddListener(ui.HidePauseDialog);
        GameObject pauseDialog = ui.PauseDialog.gameObject;
        // Pause shows the dialog directly, while Resume goes through the UI manager.
        Button("Pause", ui.InGame).onClick.AddListener(() => pauseDialog.SetActive(true));
        // The pause dialog starts hidden.
        pauseDialog.SetActive(false);

        ui.GameOverDialog = Panel("GameOverDialog", canvasObject.transform);
        GameOverDialog dialog = ui.GameOverDialog.gameObject.AddComponent<GameOverDialog>();
        // The dialog gets the UI manager, the distance meter and five labels filled at game over.
        Inspector.Set(dialog, "uiManager", ui);
        Inspector.Set(dialog, "distanceMeter", ui.distanceMeter);
        Inspector.Set(dialog, "title", Label("GameOverTitle", ui.GameOverDialog, ""));
        Inspector.Set(dialog, "distanceText", Label("GameOverDistance", ui.GameOverDialog, ""));
        Inspector.Set(dialog, "collectedCoinsText", Label("GameOverCoins", ui.GameOverDialog, ""));
        Inspector.Set(dialog, "stuntsBonusText", Label("GameOverBonus", ui.GameOverDialog, ""));
        Inspector.Set(dialog, "totalCoinsText", Label("GameOverTotal", ui.GameOverDialog, ""));
        // Restart and close call UI manager methods.
        Button("Restart", ui.GameOverDialog).onClick.AddListener(ui.OnClickRestartBtn);
        Button("CloseGameOver", ui.GameOverDialog).onClick.AddListener(ui.HideGameOverDialog);
    }

    static RectTransform Panel(string name, Transform parent)
    {
        GameObject panel = new GameObject(name);
        // Adding a RectTransform to a new GameObject replaces its Transform. SetParent with false
        // keeps local values rather than the world position.
        RectTransform rect = panel.AddComponent<RectTransform>();
        rect.SetParent(parent, false);
        return rect;
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text)
    {
        // Every label is a panel carrying a TextMeshProUGUI.
        TextMeshProUGUI label = Panel(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Bar(string name, Transform parent)
    {
        // Bars are plain Images on a panel.
        return Panel(name, parent).gameObject.AddComponent<Image>();
    }

    static Button Button(string name, Transform parent)
    {
        // Buttons have no graphic or label of their own; callers add the listener.
        return Panel(name, parent).gameObject.AddComponent<Button>();
    }
}
