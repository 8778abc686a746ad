/*
 * When the application is paused, logs a Firebase Analytics event that records the current scene,
 * the active vehicle and its access, the coin count, the car level, and the max and last distance
 * from the second track save.
 */
using Firebase.Analytics;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    private void OnApplicationPause(bool value) 
    {
        // Only the change into pause logs an event; resuming passes false and does nothing.
        if(value == true)
        {
            Debug.Log("app pause");
            
            Parameter sceneName = new Parameter("Scene name",  SceneController.Instance.CurrentScene.ToString());
            Parameter currentAuto = new Parameter("Current Auto", $"{DataController.Instance.GameData.ActiveVehicle.ToString()} Access:{DataController.Instance.GetCarData().Access}");
            Parameter coins =  new Parameter("Coins Count", EconomicsManager.Instance.CoinsCount);
            Parameter carLvl =  new Parameter("Car level", DataController.Instance.GetCarData().VehicleLevel);

            // Index 1 is read directly, so TrackSaves must hold at least two entries or this line
            // throws.
            Parameter maxDistance =  new Parameter("Max Distance", DataController.Instance.GameData.TrackSaves[1].maxDistance);
            Parameter lastDistance =  new Parameter("Last Distance", DataController.Instance.GameData.TrackSaves[1].lastDistance);
            
            Parameter[] param = {
                sceneName, currentAuto, coins, carLvl, maxDistance, lastDistance
            };
            
            FirebaseAnalytics.LogEvent("App close", param);
        }
    }
}
