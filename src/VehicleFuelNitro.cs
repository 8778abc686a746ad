using NWH.VehiclePhysics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleFuelNitro : MonoBehaviour
{
    [SerializeField] private VehicleController vehicleController = null;
    [SerializeField] private ItemsDetector itemsDetector = null; // references interface for detecting dropped items by vehicle
    private float nitroAmount = 0; // nitro storage level(interval 0-1)
    private IEnumerator nitro; // link variable to nitro countdown coroutine

    private void Start()
    {
        if (vehicleController == null)
            vehicleController = GetComponent<VehicleController>();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the detector is looked up here
        if (itemsDetector == null)
            itemsDetector = GetComponent<ItemsDetector>();
        // subscribe to event when item is dropped by the vehicle
        if (itemsDetector != null)
        {
            itemsDetector.EnableNitroEvent += StartNitroCountdown;
        }
    }

    private void OnDisable()
    {
        // unsubsribe
        if (itemsDetector != null)
        {
            itemsDetector.EnableNitroEvent -= StartNitroCountdown;
        }
    }

    /// <summary>
    /// Gets vehicle fuel amount in interval 0-1
    /// </summary>
    public float GetFuelAmount()
    {
        // The ratio of current to max fuel, e.g. 30 of 60 gives 0.5.
        return vehicleController.fuel.Amount / vehicleController.fuel.MaxAmount;
    }

    /// <summary>
    /// Gets vehicle nitro amount in interval 0-1
    /// </summary>
    public float GetNitroAmount()
    {
        return nitroAmount;
    }

    /// <summary>
    /// Initializes nitro countdown coroutine
    /// </summary>
    private void StartNitroCountdown(float duration)
    {
        // Stopping the running countdown first makes a new pickup restart the bar from full, so
        // two coroutines never write nitroAmount at once.
        if (nitro != null)
        {
            StopCoroutine(nitro);
        }
        nitro = NitroCountdown(duration);
        StartCoroutine(nitro);
    }

    /// <summary>
    /// Counts nitro time+boosts vehicle
    /// </summary>
    private IEnumerator NitroCountdown(float duration)
    {
        float countDown = duration;
        // The do-while makes the first frame read 1. Example: duration 2 s at 0.5 s frames gives
        // 1, 0.75, 0.5, 0.25 and then 0.
        do
        {
            nitroAmount = countDown / duration;
            countDown -= Time.deltaTime;
            yield return null;
        } while (countDown > 0);

        // The loop exits after writing its last positive value, so this write is what brings the
        // level to zero.
        nitroAmount = 0;
    }
}
