/*
 * Keeps the game's save state in a scene singleton: it loads the state from data.json in the
 * persistent data folder on Start, reconciles the stored car list with the car properties asset,
 * and writes it back on request. Callers read and change per-car upgrade grades through lookups
 * keyed on the active vehicle. UpdateCarDataGrade adds to a grade, recomputes the vehicle level
 * and saves, in that order. OnLoaded fires after each load, and OnBeforeSave and OnAfterSave
 * bracket every save.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using ScriptableObjects;

public class DataController : MonoBehaviour
{
    public delegate void SerializeAction();
    public event SerializeAction OnLoaded, OnBeforeSave, OnAfterSave;

    public static DataController Instance;

    public CarsPropertiesScriptableObject СarProps;
    public TracksSegmentsScriptableObject TrackSegments;
    public DataContainer GameData = new DataContainer();
    string gameDataFileName = "data.json";


    /// <summary>
    /// A second instance destroys its whole game object, so only the first one stays reachable
    /// through Instance.
    /// </summary>
    void Awake()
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
        LoadGameData();
    }

    public void LoadGameData()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, gameDataFileName);
        filePath = Path.Combine(Application.persistentDataPath, gameDataFileName);

        // A null result yields a fresh container with one default entry per car in the properties
        // asset.
        GameData = SaveData.Load(filePath);

        if (GameData == null)
        {
            GameData = new DataContainer();
            FillVehcleContainer(GameData.VehiclesData);
        }
        else if (GameData.VehiclesData.Count != СarProps.carProperties.Count)
        {
            List<CarsData> newVehiclesData = new List<CarsData>();
            FillVehcleContainer(newVehiclesData);
            GameData.VehiclesData = GameData.VehiclesData.Union(newVehiclesData).Distinct(new Compare()).ToList();
        }



        if (GameData.TrackSaves.Count == 0 || GameData == null)
        {
            // An empty track list is filled with one default TrackSave per track in the segments
            // asset, so UpdateDistanceData can index any of them.
            GameData.TrackSaves = new List<TrackSave>(new TrackSave[TrackSegments.tracksProps.Count]);

        }

        if (OnLoaded != null)
        {
            OnLoaded();
        }
    }

    public void ResetData()
    {
        GameData = new DataContainer();
        FillVehcleContainer(GameData.VehiclesData);
        string filePath = Path.Combine(Application.persistentDataPath, gameDataFileName);
        SaveData.Save(filePath, GameData);
    }

    /// <summary>
    /// Appends and never clears: each call adds one entry per car, with type and access copied from
    /// the asset, and returns the same list.
    /// </summary>
    private List<CarsData> FillVehcleContainer(List<CarsData> vehiclesData)
    {
        List<CarProperties> vehicles = СarProps.carProperties;

        for (int i = 0; i < vehicles.Count; i++)
        {
            CarsData vehicle = new CarsData();

            vehicle.CarType = vehicles[i].type;
            vehicle.Access = vehicles[i].access;

            vehiclesData.Add(vehicle);
        }
        return vehiclesData;
    }

    public void SaveGameData()
    {
        if (OnBeforeSave != null)
        {
            OnBeforeSave();
        }
        string filePath = Path.Combine(Application.streamingAssetsPath, gameDataFileName);
        filePath = Path.Combine(Application.persistentDataPath, gameDataFileName);
        SaveData.Save(filePath, GameData);

        if (OnAfterSave != null)
        {
            OnAfterSave();
        }
    }

    /// <summary>
    /// Linear search that returns null when no entry has that type.
    /// </summary>
    public CarsData GetCarData(CarsEnum CarType)
    {
        for (int i = 0; i < GameData.VehiclesData.Count; i++)
        {
            if (GameData.VehiclesData[i].CarType == CarType)
            {
                return GameData.VehiclesData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to 0 when the active vehicle has no entry, which looks the same as a real match
    /// at index 0.
    /// </summary>
    public int GetVehicleIndex()
    {
        for (int i = 0; i < GameData.VehiclesData.Count; i++)
        {
            if (GameData.VehiclesData[i].CarType == GameData.ActiveVehicle)
            {
                return i;
            }
        }
        return 0;
    }


    public int VehiclesCount
    {
        get
        {
            return СarProps.carProperties.Count;
        }
    }


    /// <summary>
    /// The list indexer returns a copy when TrackSave is a struct, so the updated value is written
    /// back at the same index. maxDistance only ever rises.
    /// </summary>
    internal void UpdateDistanceData(int trackIndex, int lastResult)
    {
        TrackSave save = GameData.TrackSaves[trackIndex];
        save.lastDistance = lastResult;

        if (save.maxDistance < lastResult)
        {
            save.maxDistance = lastResult;
        }
        GameData.TrackSaves[trackIndex] = save;
    }

    /// <summary>
    /// Same search as GetCarData(CarsEnum), but keyed on the active vehicle.
    /// </summary>
    public CarsData GetCarData()
    {
        for (int i = 0; i < GameData.VehiclesData.Count; i++)
        {
            if (GameData.VehiclesData[i].CarType == GameData.ActiveVehicle)
            {
                return GameData.VehiclesData[i];
            }
        }
        return null;
    }

    public int GetCarComponentGrade(CarComponentsEnum component, CarsEnum CarType)
    {
        return GetGrade(component, GetCarData());
    }

    /// <summary>
    /// Components without a case give 0.
    /// </summary>
    private int GetGrade(CarComponentsEnum component, CarsData data)
    {
        int grade = 0;

        switch (component)
        {
            case CarComponentsEnum.Body:
                grade = data.BodyGrade;
                break;
            case CarComponentsEnum.Engine:
                grade = data.EngineGrade;
                break;
            case CarComponentsEnum.Suspension:
                grade = data.SuspensionGrade;
                break;
            case CarComponentsEnum.Awd:
                grade = data.AwdGrade;
                break;
            case CarComponentsEnum.Wheels:
                grade = data.WheelsGrade;
                break;
            case CarComponentsEnum.Fuel:
                grade = data.FuelGrade;
                break;
            case CarComponentsEnum.FlipForce:
                grade = data.FlipGrade;
                break;
            case CarComponentsEnum.CenterOfMass:
                grade = data.COMGrade;
                break;
            case CarComponentsEnum.Mass:
                grade = data.MassGrade;
                break;
        }
        return grade;
    }

    /// <summary>
    /// Adds the grade of each component the active car lists, once per listing, then divides by 4
    /// and truncates. For example, grades 3, 2, 4 and 1 sum to 10, which gives 2.5 and level 2.
    /// Needs an entry for the active vehicle, because a null one throws in GetGrade.
    /// </summary>
    public void SetCurrentVehicleLevel()
    {
        List<CarComponentsEnum> componentsdata = GetCurrentCarProperties().GetComponentList();
        CarsData data = GetCarData();

        float currentLevelValue = 0;
        CarComponentsEnum[] CarComponents = (CarComponentsEnum[])System.Enum.GetValues(typeof(CarComponentsEnum));

        foreach (CarComponentsEnum component in CarComponents)
        {
            for (int i = 0; i < componentsdata.Count; i++)
            {
                if (componentsdata[i] == component)
                {
                    currentLevelValue += GetGrade(component, data);
                }
            }
        }
        currentLevelValue /= 4;

        data.VehicleLevel = (int)currentLevelValue;
    }

    /// <summary>
    /// The level is recomputed from the already changed grade before the save writes both.
    /// </summary>
    public void UpdateCarDataGrade(CarsEnum CarType, CarComponentsEnum component, int grade)
    {
        ChangeCarData(GetCarData(), component, CarType, grade);
        SetCurrentVehicleLevel();
        SaveGameData();
    }

    public CarProperties GetCurrentCarProperties()
    {
        return СarProps.carProperties.Find(c => c.type == GameData.ActiveVehicle);
    }

    /// <summary>
    /// grade is added to the stored value rather than assigned, so a negative argument lowers it.
    /// </summary>
    private void ChangeCarData(CarsData data, CarComponentsEnum component, CarsEnum CarType, int grade)
    {
        data.CarType = CarType;

        switch (component)
        {
            case CarComponentsEnum.Body:
                data.BodyGrade += grade;
                break;
            case CarComponentsEnum.Engine:
                data.EngineGrade += grade;
                break;
            case CarComponentsEnum.Suspension:
                data.SuspensionGrade += grade;
                break;
            case CarComponentsEnum.Awd:
                data.AwdGrade += grade;
                break;
            case CarComponentsEnum.Wheels:
                data.WheelsGrade += grade;
                break;
            case CarComponentsEnum.Fuel:
                data.FuelGrade += grade;
                break;
            case CarComponentsEnum.FlipForce:
                data.FlipGrade += grade;
                break;
            case CarComponentsEnum.Mass:
                data.MassGrade += grade;
                break;
            case CarComponentsEnum.CenterOfMass:
                data.COMGrade += grade;
                break;
        }
    }
}
