/*
 * Scene-wide singleton that ties the track, spawner, camera and saved data together. When enabled,
 * it loads the configured track, caches the camera manager and listens for vehicle spawns. On
 * spawn it stores the vehicle, hooks its fuel-out callback and points the camera at the car.
 * GameOver raises GameOverEvent, relocks a rented vehicle, saves, and detaches the camera;
 * GameOverOn can turn all of that off.
 */
using System;
using System.Collections.Generic;
using NWH.VehiclePhysics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    CameraManager cameraManager;

    [SerializeField] public int trackIndex = 1;
    public LevelScene.CarSpawner Spawner;
    /// <summary>
    /// The first instance to wake keeps this slot; later ones destroy their GameObject.
    /// </summary>
    public static GameManager Instance;

    [SerializeField] TrackRoot trackRoot;
    public StuntDetector StuntsDetector;
    public ActiveVehicleProperties CurrentVehicleProperties { get; set; }

    /// <summary>
    /// Counts the current vehicle's grounded wheels, or returns 0 while no vehicle has spawned.
    /// </summary>
    public int WheelsGroundedCount
    {
        get
        {
            if (CurrentVehicleProperties == null)
            {
                return 0;
            }

            List<Wheel> wheels = CurrentVehicleProperties.ActiveVehicleController.Wheels;
            int result = 0;
            for (int i = 0; i < wheels.Count; i++)
            {
                if (wheels[i].IsGrounded)
                {
                    result += 1;
                }
            }

            return result;
        }
    }

    public event GameOverDelegate GameOverEvent;
    public event Action RestartEvent;
    /// <summary>
    /// When false, GameOver does nothing and returns false, so no game-over path can end the run.
    /// </summary>
    public bool GameOverOn = true;
    public delegate void GameOverDelegate(GameOverCasesEnum gameOverCase);
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Runs in OnEnable, before Start, so trackRoot and Spawner must be assigned in the
        // inspector.
        trackRoot.LoadTrack(trackIndex);
        cameraManager = Camera.main.GetComponent<CameraManager>();
        Spawner.VehicleInstantiatedEvent += OnCarSpawn;
    }

    private void OnCarSpawn(ActiveVehicleProperties props)
    {
        CurrentVehicleProperties = props;
        props.ActiveVehicleController.FuelRanOut += OnFuelRanOut;
        cameraManager.ConnectWithTarget(props.CurrentCar.transform);
    }

    /// <summary>
    /// Ends the game only when the engine is still running and forward speed is below 0.5. For
    /// example, z velocity 0.3 ends it as OutOfFuel and clears vehicleActive through the ref, while
    /// 2.0 leaves the car coasting.
    /// </summary>
    public void OnFuelRanOut(Engine engine, ref bool vehicleActive)
    {
        if (engine.IsRunning && CurrentVehicleProperties.ActiveVehicleController.vehicleRigidbody.velocity.z < 0.5f)
        {
            if(GameOver(GameOverCasesEnum.OutOfFuel))
            {
                vehicleActive = false;
            }
        }
    }

    /// <summary>
    /// Subscribers are notified first; then the rental check runs before the save call, and the
    /// camera is detached last. Returns true only when the game actually ended.
    /// </summary>
    public bool GameOver(GameOverCasesEnum state)
    {
        if (!GameOverOn)
        {
            return false;
        }

        if (GameOverEvent != null)
        {
            GameOverEvent.Invoke(state);
        }
        if (DataController.Instance != null)
        {
            CheckForRentedVehicle();// если арендованная, то блочим

            DataController.Instance.SaveGameData();
        }

        cameraManager.DisconnectFromTarget();
        
        return true;
    }

    public void GameOverFromTrigger()
    {
        GameOver(GameOverCasesEnum.Trigerred);
    }

    private void OnDisable()
    {
        Spawner.VehicleInstantiatedEvent -= OnCarSpawn;
    }

    void CheckForRentedVehicle()
    {
        var data = DataController.Instance.GetCarData();
        if (data.Access == VehicleAccess.Rented)
        {
            data.Access = VehicleAccess.Locked;
        }
    }

    /// <summary>
    /// Stores the run's distance under this scene's trackIndex and saves; does nothing without a
    /// DataController.
    /// </summary>
    public void UpdateDistanceData(int lastResult)
    {
        if (DataController.Instance != null)
        {
            DataController.Instance.UpdateDistanceData(trackIndex, lastResult);
            DataController.Instance.SaveGameData();
        }
    }

    /// <summary>
    /// Without a SceneController, reloads the active scene by name directly.
    /// </summary>
    public void Restart()
    {
        if (SceneController.Instance == null)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            SceneController.Instance.RestartScene();
        }
    }
}
