/*
 * Builds the persistent Main scene in code. It makes a fader canvas whose CanvasGroup goes to the
 * SceneController, which starts at the Garage. It then fills a DataController with car and track
 * assets, adds the EconomicsManager, the InputManager and the tagged main camera, and ends with
 * Scenery.AddToMain's app helpers. Economics, Child, Label and Button are shared helpers, and the
 * UI ones put each element on a new child at local zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The Main scene (build index 0, stays loaded): fader, scene flow, save data, coins, input and the
// main camera.
public static class MainScene
{
    public static void Build()
    {
        GameObject fader = new GameObject("Fader");
        fader.AddComponent<Canvas>();
        SceneController sceneController = new GameObject("SceneController").AddComponent<SceneController>();
        // The Canvas and the CanvasGroup share the Fader object, so the group's alpha and raycast
        // blocking apply to the whole fader canvas.
        sceneController.FaderCanvasGroup = fader.AddComponent<CanvasGroup>();
        sceneController.FirstScene = SceneNamesEnum.Garage;

        DataController data = new GameObject("DataController").AddComponent<DataController>();
        data.СarProps = GarageAssets.Cars;
        data.TrackSegments = LevelAssets.Tracks;

        Economics();

        new GameObject("InputManager").AddComponent<InputManager>();

        GameObject camera = new GameObject("MainCamera");
        // Camera.main looks up the camera by the MainCamera tag.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(20f, 3f, -2f);
        // Placed at (20, 3, -2) and turned -90° about y, the camera looks along world -x.
        camera.transform.eulerAngles = new Vector3(0f, -90f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>();
        camera.AddComponent<CameraAdjuster>();

        Scenery.AddToMain();
    }

    // Coins, their denominations and the stunt rewards; the level played alone holds one too.
    internal static EconomicsManager Economics()
    {
        EconomicsManager economics = new GameObject("EconomicsManager").AddComponent<EconomicsManager>();
        economics.Reward = 500;
        // The three coin Percents sum to 1 (0.3 + 0.3 + 0.4), and the nitro's 0 adds nothing to
        // that total.
        economics.DenominationList = new List<Denomination>
        {
            new Denomination { denomination = ConsumableItemsEnum.Coin, Percent = 0.3f, Value = 10 },
            new Denomination { denomination = ConsumableItemsEnum.Coin, Percent = 0.3f, Value = 50 },
            new Denomination { denomination = ConsumableItemsEnum.Coin, Percent = 0.4f, Value = 100 },
            // Only fixed spawn points take it: its Value is the nitro's seconds.
            new Denomination { denomination = ConsumableItemsEnum.Nitro, Percent = 0f, Value = 5 }
        };
        economics.Stunts = new StuntRewards();
        return economics;
    }

    internal static GameObject Child(string name, Transform parent)
    {
        // With a null parent the new object becomes a scene root.
        return Scenery.Child(name, parent, Vector3.zero);
    }

    internal static Text Label(string name, Transform parent, string text)
    {
        Text label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    internal static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Child(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
