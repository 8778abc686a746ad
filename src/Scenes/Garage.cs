/*
 * Build creates the garage camera and one CarSwitcher with its turntable. That single switcher is
 * handed to the recolor trigger, the upgrade panel, the unlock panel and the Play button's
 * LevelLoader. Cars, materials and upgrade icons come from GarageAssets, which builds them on
 * first access. The canvas buttons are wired straight to methods on these components. Price
 * backgrounds in both panels share the same normal and disabled colours. Scenery.AddToGarage runs
 * last, once every garage object exists.
 */
using Garage;
using TMPro;
using UI.Garage;
using UnityEngine;
using UnityEngine.UI;

// The Garage scene: its camera, the car on the turntable, repainting, upgrades, buying and renting,
// Play and the coins.
public static class GarageScene
{
    /// <summary>
    /// Opaque white for a price background in its normal state.
    /// </summary>
    static readonly Color normal = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Opaque mid grey for a price background in its disabled state, shared by the upgrade rows and
    /// the unlock panel.
    /// </summary>
    static readonly Color disabled = new Color(0.5f, 0.5f, 0.5f, 1f);

    public static void Build()
    {
        GameObject camera = new GameObject("GarageCamera");
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(5f, 2f, -5f);
        // From (5, 2, -5), the direction to the world origin is (-5, -2, 5). That is a yaw of -45
        // degrees and a downward pitch of about 16. So this rotation aims the camera at roughly
        // the origin.
        camera.transform.eulerAngles = new Vector3(15f, -45f, 0f);
        camera.AddComponent<Camera>().fieldOfView = 40f;

        GameObject switcherObject = new GameObject("CarSwitcher");
        CarSwitcher switcher = switcherObject.AddComponent<CarSwitcher>();
        switcherObject.AddComponent<VehicleAnimationHelper>();
        // The turntable is a child of the switcher object, and the switcher holds it as the place
        // where the car rotates.
        switcher.RotatingCarPlace = MainScene.Child("Turntable", switcherObject.transform).transform;

        GameObject paint = new GameObject("Paint");
        BoxCollider paintCollider = paint.AddComponent<BoxCollider>();
        paintCollider.size = new Vector3(2f, 1.5f, 4f);
        // The recolor component reads the current car from the same switcher.
        // GarageAssets.Materials holds one material per car, in carProperties order.
        GarageVehicleRecolor recolor = paint.AddComponent<GarageVehicleRecolor>();
        Inspector.Set(recolor, "carSwitcher", switcher);
        Inspector.Set(recolor, "vehicleMaterials", GarageAssets.Materials);
        // Two particle systems, sparks and smoke, sit under the paint object.
        Inspector.Set(recolor, "particleSystems", new[]
        {
            MainScene.Child("PaintSparks", paint.transform).AddComponent<ParticleSystem>(),
            MainScene.Child("PaintSmoke", paint.transform).AddComponent<ParticleSystem>()
        });

        Transform canvas = new GameObject("GarageCanvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        // Next and previous buttons call the switcher's methods directly.
        MainScene.Button("NextCar", canvas, switcher.NextCar);
        MainScene.Button("PrevCar", canvas, switcher.PrevCar);

        GameObject coins = MainScene.Child("Coins", canvas);
        // The coin text is a TextMeshProUGUI on the same object as its CoinDisplay.
        coins.AddComponent<CoinDisplay>().CoinText = coins.AddComponent<TextMeshProUGUI>();

        UpgradePanel panel = MainScene.Child("UpgradePanel", canvas).AddComponent<UpgradePanel>();
        panel.carSwitcher = switcher;
        // This is the shared preferences instance, with one icon entry for each CarComponentsEnum
        // value.
        panel.upgradeComponentsPreferences = GarageAssets.UpgradePreferences;
        // Four rows, Upgrade1 to Upgrade4, matching the four priced parts per car in GarageAssets.
        for (int i = 1; i <= 4; i++)
        {
            GameObject row = MainScene.Child("Upgrade" + i, panel.transform);
            UpgradeButton upgrade = row.AddComponent<UpgradeButton>();
            upgrade.icon = MainScene.Child("Icon" + i, row.transform).AddComponent<Image>();
            upgrade.gradeProgress = MainScene.Label("Grade" + i, row.transform, "");
            upgrade.priceBackground = MainScene.Child("PriceBackground" + i, row.transform).AddComponent<Image>();
            upgrade.price = MainScene.Label("Price" + i, upgrade.priceBackground.transform, "");
            upgrade.priceBackgroundNormal = normal;
            upgrade.priceBackgroundDisabled = disabled;
            upgrade.button = row.AddComponent<Button>();
            // upgrade is declared inside the loop body, so each lambda captures its own row's
            // button. Each click opens that row's dialog with argument 1.
            upgrade.button.onClick.AddListener(() => upgrade.OpenUpgradeDialog(1));
            // Shown by the Downgrades toggle.
            MainScene.Button("Downgrade" + i, row.transform, panel.VehicleDowngrade).gameObject.SetActive(false);
        }
        // The toggle sits on the canvas, outside the rows whose downgrade buttons it shows.
        MainScene.Button("Downgrades", canvas, panel.ToggleDowngradePanel);

        UnlockVehicle unlock = MainScene.Child("UnlockVehicle", canvas).AddComponent<UnlockVehicle>();
        unlock.carSwitcher = switcher;
        // UnlockPanel is a child of the UnlockVehicle object; the price labels and buttons below
        // live inside it.
        unlock.UnlockPanel = MainScene.Child("UnlockPanel", unlock.transform);
        Transform unlockPanel = unlock.UnlockPanel.transform;
        unlock.priceBackground = MainScene.Child("PriceBackground", unlockPanel).AddComponent<Image>();
        unlock.PriceTxt = MainScene.Label("Price", unlock.priceBackground.transform, "");
        unlock.priceBackgroundRent = MainScene.Child("RentPriceBackground", unlockPanel).AddComponent<Image>();
        unlock.RentTxt = MainScene.Label("RentPrice", unlock.priceBackgroundRent.transform, "");
        unlock.priceBackgroundNormal = normal;
        unlock.priceBackgroundDisabled = disabled;
        MainScene.Button("Buy", unlockPanel, unlock.BuyVehicle);
        // Only the rent button is kept on the component; the buy button is wired by its listener
        // alone.
        unlock.rentButton = MainScene.Button("Rent", unlockPanel, unlock.RentVehicle);
        // The panel starts hidden.
        unlock.UnlockPanel.SetActive(false);

        GameObject play = MainScene.Child("Play", canvas);
        // The Button is added first so GetComponent<Button> can find it once the loader is set up.
        play.AddComponent<Button>();
        LevelLoader loader = play.AddComponent<LevelLoader>();
        // Play loads the level by its SceneNamesEnum name and gets the switcher.
        loader.SceneName = SceneNamesEnum.LevelScene;
        Inspector.Set(loader, "carSwitcher", switcher);
        play.GetComponent<Button>().onClick.AddListener(loader.PlayButton);

        // Garage scenery comes last, after every garage object is in place.
        Scenery.AddToGarage();
    }
}
