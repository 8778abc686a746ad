/*
 * Spawns the selected car prefab at this object's position, settles it onto the ground below,
 * parents it here and publishes an ActiveVehicleProperties bundle through
 * VehicleInstantiatedEvent. When a SceneController exists, spawning waits for its AfterSceneLoad
 * callback and takes the car type from DataController's game data. Otherwise Start spawns with the
 * inspector carType. Each spawn destroys the previous car first.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using NWH.VehiclePhysics;

namespace LevelScene
{
    public class CarSpawner : MonoBehaviour
    {
        public CarsEnum       carType;
        public GameObject     currentCar;

        /// <summary>
        /// Euler angles for the spawned car; nothing here changes it, so the car spawns unrotated
        /// in world space.
        /// </summary>
        private Vector3 spawnRotation = Vector3.zero;

        [SerializeField] private ScriptableObjects.CarsPropertiesScriptableObject carProps;

        /// <summary>
        /// Raised after each spawn with the same bundle that SpawnVehicle returns.
        /// </summary>
        public event Action<ActiveVehicleProperties> VehicleInstantiatedEvent;

        public float FaderDelay = 1f;

        private void OnEnable()
        {
            // OnDisable uses the same guard to unsubscribe, so subscriptions stay paired; with no
            // SceneController, neither method does anything.
            if (SceneController.Instance == null)
                return;
            
            SceneController.Instance.AfterSceneLoad += OnAfterSceneLoad;
            SceneController.Instance.SceneDelayEvent += OnSceneDelay;
        }

        /// <summary>
        /// Coroutine given to SceneDelayEvent that only waits FaderDelay seconds, for example 1
        /// second by default.
        /// </summary>
        private IEnumerator OnSceneDelay(SceneNamesEnum name)
        {
            yield return new WaitForSeconds(FaderDelay);
        }

        void Start()
        {
            
            // With no SceneController, no AfterSceneLoad call will arrive, so the car is spawned
            // here.
            if (SceneController.Instance == null)
                SpawnVehicle();
        }

        private void OnDisable()
        {
            if (SceneController.Instance == null)
                return;
            
            SceneController.Instance.AfterSceneLoad -= OnAfterSceneLoad;
            SceneController.Instance.SceneDelayEvent -= OnSceneDelay;
        }


        private void OnAfterSceneLoad(SceneNamesEnum name)
        {
            // Replaces the inspector carType with the saved active vehicle before spawning.
            carType = DataController.Instance.GameData.ActiveVehicle;
            SpawnVehicle();
        }

        public ActiveVehicleProperties SpawnVehicle()
        {
            var car = GetVehicleProps();

            if (currentCar != null)
            {
                // The old car is removed at once rather than at frame end, so it never overlaps
                // the new one.
                DestroyImmediate(currentCar);
            }

            currentCar           = Instantiate(car.trackPrefab, transform.position, Quaternion.Euler(spawnRotation));
            // Casts down up to 1000 units. On a hit, the car keeps the spawner's x and z but takes
            // the ground point's y; on a miss it stays at spawner height.
            var   isHitting      = Physics.Raycast(transform.position, Vector3.down, out var hit, 1000);
            var   spawnPos       = transform.position;
            if (isHitting)
            {
                spawnPos = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
            currentCar.transform.position = spawnPos;
            currentCar.transform.parent = transform;
            VehicleController vehicleController = currentCar.GetComponent<VehicleController>();
            ActiveVehicleProperties properties = new ActiveVehicleProperties();
            properties.ActiveVehicleController = vehicleController;
            properties.CurrentCar = currentCar;
            properties.VehicleProperties = car;
            // GetComponent gives null here if the prefab has no CarUpgrade.
            properties.Upgrades = currentCar.GetComponent<CarUpgrade>();
            if (VehicleInstantiatedEvent != null)
            {
                VehicleInstantiatedEvent(properties);
            }

            return properties;
        }

        public ScriptableObjects.CarProperties GetVehicleProps()
        {
            // Returns the first entry whose type matches carType, or the default when none
            // matches.
            return carProps.carProperties.FirstOrDefault(c => c.type == carType);
        }

        private void OnDrawGizmos()
        {
            if (currentCar == null)
            {
                // Draws this editor-only marker only while no car has been spawned.
                Gizmos.color = new Color32(255, 180, 20, 170);
                Gizmos.DrawSphere(transform.position, 1.0f);
            }
        }
    }
}
