/*
 * Serializable save state: coins, selected car, first-start flag, per-car upgrade data and
 * per-track distance records.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataContainer
{
    public int Coins;
    public CarsEnum ActiveVehicle;
    public bool FirstStart;
    [ArrayElementTitle("CarType")] public List<CarsData> VehiclesData = new List<CarsData>();
    public List<TrackSave> TrackSaves = new List<TrackSave>();
}
