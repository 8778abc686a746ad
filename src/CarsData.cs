/*
 * Holds one car's saved type, access, level and upgrade grades. Compare makes cars with the same
 * CarType count as duplicates.
 */
using System.Collections.Generic;

[System.Serializable]
public class CarsData
{
    public int VehicleLevel;
    public CarsEnum CarType;
    public VehicleAccess Access;
    public int EngineGrade;
    public int AwdGrade;
    public int SuspensionGrade;
    public int WheelsGrade;
    public int BodyGrade;
    public int FuelGrade;
    public int MassGrade;
    public int COMGrade;
    public int FlipGrade;
    public int color;
}

/// <summary>
/// Because equality and hash both use only CarType, two records of one car with different grades
/// count as the same entry.
/// </summary>
class Compare : IEqualityComparer<CarsData>
{
    public bool Equals(CarsData x, CarsData y)
    {
        return x.CarType == y.CarType;
    }

    public int GetHashCode(CarsData obj)
    {
        return obj.CarType.GetHashCode();
    }
}
