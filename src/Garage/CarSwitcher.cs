/*
 * Shows one vehicle at a time in the garage and steps through the vehicle list. Start, NextCar and
 * PrevCar all go through InstantiateVehicle, which runs DelayedSpawn as the single pending spawn
 * coroutine. DelayedSpawn picks the index and skips hidden vehicles by calling the stepping method
 * again. Otherwise it reuses or creates the vehicle object, saves it as the active vehicle and
 * raises CarSpawnEvent. Vehicles created once stay in InstantiatedVehicles keyed by index and are
 * re-parented under RotatingCarPlace when shown again, while CarUpgraded and CarStateUpdate only
 * relay events to subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ScriptableObjects;
using Sirenix.OdinInspector;
using UI.Garage;
using UnityEngine;
using UnityEngine.UI;

namespace Garage
{
    public class CarSwitcher : MonoBehaviour
    {

        [BoxGroup("Transform", true, false, 0)]
        public Vector3 SpawnPosition;
        [BoxGroup("Transform", true, false, 0)]
        public Vector3 SpawnRotation;
        public bool ShowCarSpawnPoint;
        /// <summary>
        /// Index of the vehicle currently chosen. DelayedSpawn sets it even when that vehicle turns
        /// out hidden, so the next step counts from it.
        /// </summary>
        public int VehicleNum { get; private set; }

        public event Action<CarProperties> CarSpawnEvent;
        public event Action CarUpgradedEvent;
        public event Action BeforeCarSpawnEvent;
        public event Action CarStateUpdateEvent;

        
        public Transform RotatingCarPlace;
        public GameObject CurrentVehicle;

        /// <summary>
        /// Handle to the pending DelayedSpawn, kept so that a new request can stop it first.
        /// </summary>
        IEnumerator spawnCorounite;

        public CarsEnum carType { get; private set; }

        void Start()
        {
            
            int vehicleIndex = DataController.Instance.GetVehicleIndex();           
            
            // Start passes no fallback action, so a hidden saved index shows no vehicle at
            // startup.
            InstantiateVehicle(vehicleIndex, null);
        }

        private void InstantiateVehicle(int vehicleNumber, Action action)
        {
            float delay = 0;
            // Only a swap away from an existing vehicle raises the event and waits 0.8 s; the
            // first spawn shows at once. The event fires before the vehicle is unparented, so
            // handlers still find it in place.
            if (CurrentVehicle != null)
            {
                if (BeforeCarSpawnEvent != null)
                    BeforeCarSpawnEvent();
                delay = 0.8f;
                CurrentVehicle.transform.parent = null;
            }

            // Stopping the pending spawn means rapid clicks only spawn the last requested index.
            if (spawnCorounite != null)
                StopCoroutine(spawnCorounite);
            spawnCorounite = DelayedSpawn(delay, vehicleNumber, action);
            StartCoroutine(spawnCorounite);
        }
      
        IEnumerator DelayedSpawn(float delay, int vehicleNumber, Action action)
        {         
            int carCount = DataController.Instance.VehiclesCount;         
            // Defined Modulo Function in .Extensions
            VehicleNum = vehicleNumber.Mod(carCount);

            // Hidden vehicles are skipped before any wait: the fallback action (NextCar or
            // PrevCar) steps again from VehicleNum. For example, with VehicleNum 2 and index 3
            // hidden, NextCar sets VehicleNum to 3 and then asks for 4.
            if (DataController.Instance.GameData.VehiclesData[VehicleNum].Access != VehicleAccess.Hidden)
            {
                if (delay > 0)
                    yield return new WaitForSeconds(delay);
                
                
                CarProperties carProps = DataController.Instance.СarProps.carProperties[VehicleNum];
                // A vehicle seen before is taken from the cache instead of being instantiated
                // again.
                if (InstantiatedVehicles.ContainsKey(VehicleNum))
                {
                    InstantiatedVehicles.TryGetValue(VehicleNum, out CurrentVehicle);
                    CurrentVehicle.transform.parent = RotatingCarPlace;
                }
                else
                {
                    CurrentVehicle = Instantiate(carProps.garagePrefab, RotatingCarPlace, false);
                    // Position is set in world space while rotation is local to RotatingCarPlace.
                    CurrentVehicle.transform.position = SpawnPosition;
                    CurrentVehicle.transform.localEulerAngles = SpawnRotation;

                    InstantiatedVehicles.Add(VehicleNum, CurrentVehicle);
                }

                carType = carProps.type;
                // The choice is written and saved before CarSpawnEvent, so handlers reading the
                // active vehicle see the new one.
                DataController.Instance.GameData.ActiveVehicle = carType;
                DataController.Instance.SaveGameData();
                if (CarSpawnEvent != null)
                    CarSpawnEvent(carProps);
            }
            else
            {
                if (action != null)
                    action();
            }
        }
        public void NextCar()
        {
            InstantiateVehicle(VehicleNum + 1, NextCar);
        }
        public void PrevCar()
        {
            InstantiateVehicle(VehicleNum - 1, PrevCar);
        }
        void OnDrawGizmos()
        {
            if (ShowCarSpawnPoint)
            {
                float spawnSize = 0.1f;
                float spawnLineLength = 0.5f;
                try
                {
                    // The sphere radius is a tenth of this object's mesh depth, e.g. depth 4 gives
                    // 0.4. Without a MeshFilter or mesh the exception is swallowed and 0.1 stays.
                    spawnSize = GetComponent<MeshFilter>().sharedMesh.bounds.size.z / 10;
                }
                catch
                {
                    // ignored
                }

                Gizmos.color = Color.green;
                Gizmos.DrawSphere(SpawnPosition, spawnSize);

                // Draws axis lines of 0.5 units from the spawn point: blue forward, red left and
                // right, green up.
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(SpawnPosition, SpawnPosition + transform.forward * spawnLineLength);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(SpawnPosition, SpawnPosition - transform.right * spawnLineLength);
                Gizmos.DrawLine(SpawnPosition, SpawnPosition + transform.right * spawnLineLength);
                Gizmos.color = Color.green;
                Gizmos.DrawLine(SpawnPosition, SpawnPosition + Vector3.up * spawnLineLength);
            }
        }

        /// <summary>
        /// Spawned vehicle objects by wrapped index. Entries are never removed here, so each
        /// vehicle is instantiated at most once per CarSwitcher.
        /// </summary>
        Dictionary<int, GameObject> InstantiatedVehicles = new Dictionary<int, GameObject>();

        public void CarUpgraded()
        {
            if (CarUpgradedEvent != null)
            {
                CarUpgradedEvent();
            }
        }
        public void CarStateUpdate()
        {
            if (CarStateUpdateEvent != null)
            {
                CarStateUpdateEvent();
            }
        }
    }
}
