/*
 * Controls a play button: it follows the car switcher's spawn and state-update events and enables
 * the button only while the current car is unlocked or rented. On a press it saves game data and
 * asks the scene controller to fade into SceneName. PlayButton checks access again, so a locked
 * car never starts the load even if the button was left interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public SceneNamesEnum SceneName;

    [SerializeField]
    private Garage.CarSwitcher carSwitcher;
    
    private void OnEnable()
    {
        // The switcher is optional; without it the button's interactable state is never updated
        // here.
        if (carSwitcher != null)
        {
            carSwitcher.CarSpawnEvent += OnCarSpawn;
            carSwitcher.CarStateUpdateEvent += CarStateUpdate;
        }
        
    }

    private void OnDisable() {
        if (carSwitcher != null)
        {
            carSwitcher.CarSpawnEvent -= OnCarSpawn;
            carSwitcher.CarStateUpdateEvent -= CarStateUpdate;
        }
    }

    private void CarStateUpdate() {
        UpdateButton();
    }

    private void OnCarSpawn(ScriptableObjects.CarProperties obj) {
        UpdateButton();
    }

    private void UpdateButton()
    {
        var dc = DataController.Instance;
        // A missing DataController counts as no access, so the button is disabled.
        bool drive = dc != null && (dc.GetCarData().Access == VehicleAccess.Unlocked || dc.GetCarData().Access == VehicleAccess.Rented);
        GetComponent<Button>().interactable = drive;
    }

    private void LoadScene()
    {
        var sceneController = SceneController.Instance;
        
        // Throwing here stops the method before SaveGameData, so nothing is saved when there is no
        // scene controller.
        if (sceneController == null)
            throw new System.Exception("SceneController == null");

        DataController.Instance.SaveGameData();
        
        sceneController.FadeAndLoadScene(SceneName);
    }

    public void PlayButton()
    {
        var dc = DataController.Instance;
        
        if (dc != null)
        {
            if (dc.GetCarData().Access == VehicleAccess.Unlocked || dc.GetCarData().Access == VehicleAccess.Rented)
            {
                LoadScene();
            }
            
        }
    }
    
}
