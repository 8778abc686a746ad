/*
 * Maps integer upgrade grades from 0 to Max for nine car components onto vehicle physics settings.
 * Start first captures the car's base physics values into basicParams, then loads the saved grades
 * from DataController, then computes the car level. That order matters because each grade setter
 * interpolates from those base values and overwrites the live values the capture reads. Each
 * setter ignores out-of-range grades, stores the grade, raises CarUpgradeEvent, passes the grade
 * through progressCurve and lerps between the base value and the matching target in Bounds. The
 * classes below hold the serialized targets and the captured base values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CarUpgrade : MonoBehaviour
{
    private NWH.VehiclePhysics.VehicleController vehicleController;
    /// <summary>
    /// Current grade for each component; only the matching properties below assign them, so the
    /// stored grade and the applied physics change together.
    /// </summary>
    private int engineGrade, wheelGrade, suspensionGrade, awdGrade, bodyGrade, massGrade, comGrade, fuelGrade, flipGrade;
    /// <summary>
    /// Assigned in Start from GetCurrentLevel; the grade setters do not refresh it when a single
    /// grade changes later.
    /// </summary>
    public int
        CurrentCarLevel;

    /// <summary>
    /// Upper grade bound and the divisor in GetGradeValue, so grade Max maps to curve input 1.
    /// </summary>
    public int Max = 20;
    private WindageResistance streamlining;
    private Rigidbody rb;

    /// <summary>
    /// Base physics values read from the live vehicle in InitBasicParams; the lower end of every
    /// lerp.
    /// </summary>
    private BasicParams basicParams = new BasicParams();
    /// <summary>
    /// Values reached when the curve output is 1; the upper end of every lerp.
    /// </summary>
    public UpgradeTreshold Bounds = new UpgradeTreshold();
    /// <summary>
    /// Turns a normalized grade into a lerp factor; Mathf.Lerp and Vector3.Lerp clamp that factor
    /// to 0..1, so curve output outside that range has no extra effect.
    /// </summary>
    public AnimationCurve progressCurve; 
    /// <summary>
    /// Raised with the component and its new grade after each accepted grade change, before the new
    /// physics values are applied.
    /// </summary>
    public event Action<CarComponentsEnum, int> CarUpgradeEvent;

    private void Awake()
    {
        vehicleController = GetComponent<NWH.VehiclePhysics.VehicleController>();
        rb = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // Must run before any grade setter, because the setters overwrite the same live values
        // this captures as the base.
        InitBasicParams();
        SetVehicleUpgrades();
        CurrentCarLevel = GetCurrentLevel();
    }

    private void SetVehicleUpgrades()
    {
        // Without a DataController the grades stay at zero and the physics keeps its captured base
        // values.
        if (DataController.Instance != null)
        {
            CarsData carData = DataController.Instance.GetCarData(DataController.Instance.GameData.ActiveVehicle);
            SetCarData(carData);
        }
    }

    /// <summary>
    /// Sums the grades of the components listed in the spawned vehicle's properties and divides by
    /// four. A component that is missing from the list adds nothing; one listed twice is counted
    /// twice.
    /// </summary>
    public int GetCurrentLevel()
    {
        var list = GameManager.Instance.Spawner.GetVehicleProps().GetComponentList();

        int levelSum = 0;
        foreach (CarComponentsEnum value in Enum.GetValues(typeof(CarComponentsEnum)))
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == value)
                {
                    levelSum += GetGradeByEnum(value);
                }
            }
        }

        // Integer division truncates: engine 8, wheels 6, suspension 4 and fuel 3 give 21 / 4 = 5.
        levelSum /= 4;
        return levelSum;
    }

    /// <summary>
    /// Returns the stored grade for a component; any enum value the switch does not cover returns
    /// 0. The cases that read properties get the same fields the getters return.
    /// </summary>
    public int GetGradeByEnum(CarComponentsEnum component)
    {
        int grade = 0;
        switch (component)
        {
            case CarComponentsEnum.Engine: grade = engineGrade; 
                break;
            case CarComponentsEnum.Awd: grade = awdGrade;
                break;
            case CarComponentsEnum.Suspension: grade = SuspensionGrade; 
                break;
            case CarComponentsEnum.Wheels: grade = wheelGrade; 
                break;
            case CarComponentsEnum.Body: grade = BodyGrade; 
                break;
            case CarComponentsEnum.Fuel: grade = FuelGrade; 
                break;
            case CarComponentsEnum.Mass: grade = MassGrade; 
                break;
            case CarComponentsEnum.FlipForce: grade = flipGrade; 
                break;
            case CarComponentsEnum.CenterOfMass: grade = comGrade; 
                break;
        }

        return grade;
    }
    
    /// <summary>
    /// Assigns through the properties, so each saved grade is range-checked, raises CarUpgradeEvent
    /// and reapplies its physics. An out-of-range saved grade is ignored and the previous grade
    /// stays. InitBasicParams must already have run.
    /// </summary>
    public void SetCarData(CarsData data)
    {
        EngineGrade = data.EngineGrade;
        WheelGrade = data.WheelsGrade;
        SuspensionGrade = data.SuspensionGrade;
        AwdGrade = data.AwdGrade;
        BodyGrade = data.BodyGrade;
        MassGrade = data.MassGrade;
        CenterOfMassGrade = data.COMGrade;
        FuelGrade = data.FuelGrade;
        FlipGrade = data.FlipGrade;
    }
    
    private void InitBasicParams()
    {
        NWH.WheelController3D.WheelController frontWheels = vehicleController.Wheels[0].WheelController;
        // One bump and rebound pair per wheel, in wheel order, so SuspensionGrade can lerp each
        // wheel from its own base values by index.
        basicParams.Suspension = new List<SupensionParams>();
        for (int i = 0; i < vehicleController.Wheels.Count; i++)
        {
            basicParams.Suspension.Add(new SupensionParams()
            {
                Bump = vehicleController.Wheels[i].wheelController.damperUnitBumpForce,
                Rebound = vehicleController.Wheels[i].wheelController.damperUnitReboundForce,
            });
        }

        basicParams.MaxEnginePower = vehicleController.engine.maxPower;
        basicParams.MaxEngineRPM = vehicleController.engine.maxRPM;
            
        basicParams.Nitro.SpoolUpTime = vehicleController.engine.forcedInduction.spoolUpTime;
        basicParams.Nitro.MaxPowerGainMultiplier = vehicleController.engine.forcedInduction.maxPowerGainMultiplier;
            
        // Axles are classified by the local Z of their right wheel: positive is front and negative
        // is rear. An axle at exactly zero is skipped. If there are several front or rear axles,
        // the last one's coefficient is kept.
        for (int i = 0; i < vehicleController.axles.Count; i++)
        {
            float localPosZ = vehicleController.axles[i].rightWheel.WheelController.transform.localPosition.z;
            if (localPosZ > 0)
            {
                basicParams.Awd.AwdFrontPowerCoeff = vehicleController.axles[i].powerCoefficient;
            }
            else if(localPosZ < 0)
            {
                basicParams.Awd.AwdRearPowerCoeff = vehicleController.axles[i].powerCoefficient;
            }
        }
            
        // Only the first wheel's friction is captured, and WheelGrade uses it as the base for
        // every wheel.
        basicParams.FrictionForce = vehicleController.Wheels[0].WheelController.forwardFriction.forceCoefficient;
        basicParams.CenterOfMassOffset = GetComponent<NWH.VehiclePhysics.CenterOfMass>().centerOfMassOffset;
        basicParams.Mass = rb.mass;
        basicParams.FlipForce = vehicleController.flipControl.FlipForce;
        basicParams.ThrottleSmuthing = vehicleController.engine.throttleSmoothing;
        basicParams.GearMultiplier = vehicleController.transmission.gearMultiplier;
        basicParams.FuelAmount = vehicleController.fuel.MaxAmount;
        basicParams.FuelEfficiency = vehicleController.fuel.efficiency;
        // Vector3 is a struct, so this stores a copy rather than a link to the live multiplier.
        basicParams.WindResist = GetComponent<WindageResistance>().DragMultiplier;
    }
    
    public int EngineGrade
    {
        get => engineGrade;
        set
        {
            // Out-of-range values return silently, with no grade change and no event; every grade
            // setter below follows the same rule.
            if (value < 0 || value > Max) return;
            
            engineGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Engine, engineGrade);
            
            // With Max 20 and a linear 0..1 curve, grade 10 gives 0.5, so maxPower lands halfway
            // between the captured base and Bounds.engineGroup.MaxEnginePower.
            var grade = GetGradeValue(engineGrade); 
                
            vehicleController.engine.maxPower = Mathf.Lerp(basicParams.MaxEnginePower,Bounds.engineGroup.MaxEnginePower, grade);
            vehicleController.engine.throttleSmoothing = Mathf.Lerp(basicParams.ThrottleSmuthing,Bounds.engineGroup.ThrottleSmoothing, grade);
            vehicleController.engine.maxRPM = Mathf.Lerp(basicParams.MaxEngineRPM,Bounds.engineGroup.MaxEngineRpm, grade);
            vehicleController.transmission.gearMultiplier = Mathf.Lerp(basicParams.GearMultiplier,Bounds.engineGroup.GearMultiplier, grade);
            vehicleController.fuel.efficiency = Mathf.Lerp(basicParams.FuelEfficiency,Bounds.engineGroup.FuelEfficiency, grade);
                
            vehicleController.engine.forcedInduction.maxPowerGainMultiplier = Mathf.Lerp(basicParams.Nitro.MaxPowerGainMultiplier,Bounds.engineGroup.Nitro.MaxPowerGainMultiplier, grade);
            vehicleController.engine.forcedInduction.spoolUpTime = Mathf.Lerp(basicParams.Nitro.SpoolUpTime,Bounds.engineGroup.Nitro.SpoolUpTime, grade);
        }
    }

    /// <summary>
    /// Uses float division, so 5 / 20 gives 0.25 and not 0, then evaluates progressCurve at that
    /// point.
    /// </summary>
    private float GetGradeValue(int grade)
    {
        float result = grade * 1.0f / Max; 
        result = progressCurve.Evaluate(result);
        return result;
    }
    
    public int WheelGrade
    {
        get => wheelGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            wheelGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Wheels, wheelGrade);
            
            var grade = GetGradeValue(wheelGrade);
            
            for (int i = 0; i < vehicleController.Wheels.Count; i++)
            {
                // Every wheel gets the same value, lerped from the first wheel's captured
                // friction.
                vehicleController.Wheels[i].WheelController.forwardFriction.forceCoefficient = Mathf.Lerp(basicParams.FrictionForce,Bounds.wheelGroup.FrictionForce, grade);
            }
        }
    }
    
    public int SuspensionGrade
    {
        get => suspensionGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            suspensionGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Suspension, suspensionGrade);
            
            var grade = GetGradeValue(suspensionGrade);
            
            for (int i = 0; i < vehicleController.Wheels.Count; i++)
            {
                // Index i relies on Suspension holding one entry per wheel, as built in
                // InitBasicParams; a wheel count that grows after Start would go past the list.
                vehicleController.Wheels[i].WheelController.damperUnitBumpForce = Mathf.Lerp(basicParams.Suspension[i].Bump,Bounds.suspensionGroup.Bump, grade);
                vehicleController.Wheels[i].WheelController.damperUnitReboundForce = Mathf.Lerp(basicParams.Suspension[i].Rebound,Bounds.suspensionGroup.Rebound, grade);
            }
        }
    }

    public int AwdGrade
    {
        get => awdGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            awdGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Awd, awdGrade);
            
            var grade = GetGradeValue(awdGrade);
            
            // Uses the same Z-sign rule as InitBasicParams, so an axle at Z 0 is left unchanged.
            for (int i = 0; i < vehicleController.axles.Count; i++)
            {
                float localPosZ = vehicleController.axles[i].rightWheel.WheelController.transform.localPosition.z;
                if (localPosZ > 0)
                {
                    vehicleController.axles[i].powerCoefficient = Mathf.Lerp(basicParams.Awd.AwdFrontPowerCoeff,Bounds.awdGroup.AwdFrontPowerCoeff, grade);
                }
                if (localPosZ < 0)
                {
                    vehicleController.axles[i].powerCoefficient = Mathf.Lerp(basicParams.Awd.AwdRearPowerCoeff, Bounds.awdGroup.AwdRearPowerCoeff, grade);
                }
            }
        }
    }
    
    public int BodyGrade
    {
        get => bodyGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            bodyGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Body, bodyGrade);
            
            var grade = GetGradeValue(bodyGrade);
            
            // Only Y and Z are upgraded and X keeps its value. DragMultiplier is a field, not a
            // property, so its components can be written in place.
            GetComponent<WindageResistance>().DragMultiplier.y = Mathf.Lerp(basicParams.WindResist.y,Bounds.bodyGroup.WindResist.y, grade);
            GetComponent<WindageResistance>().DragMultiplier.z = Mathf.Lerp(basicParams.WindResist.z,Bounds.bodyGroup.WindResist.z, grade);
        }
    }
    
    public int CenterOfMassGrade
    {
        get => comGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            comGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.CenterOfMass, comGrade);
            
            var grade = GetGradeValue(comGrade);
            
            // Vector3.Lerp moves all three offset axes by the same factor.
            GetComponent<NWH.VehiclePhysics.CenterOfMass>().centerOfMassOffset = Vector3.Lerp(basicParams.CenterOfMassOffset,Bounds.centerOfMassGroup.CenterOfMassOffset, grade);
        }
    }
    
    public int FuelGrade
    {
        get => fuelGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            fuelGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Fuel, fuelGrade);
            
            var grade = GetGradeValue(fuelGrade);
            
            vehicleController.fuel.MaxAmount = Mathf.Lerp(basicParams.FuelAmount, Bounds.fuelGroup.MaxFuelAmount, grade);
            // Runs after MaxAmount is set, so it acts on the new capacity.
            vehicleController.fuel.Reset();
        }
    }
    
    public int FlipGrade
    {
        get => flipGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            flipGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.FlipForce, flipGrade);
            
            var grade = GetGradeValue(flipGrade);
            
            vehicleController.flipControl.FlipForce = Mathf.Lerp(basicParams.FlipForce, Bounds.flipForceGroup.FlipForce, grade);
        }
    }

    public int MassGrade
    {
        get => massGrade;
        set
        {
            if (value < 0 || value > Max) return;
            
            massGrade = value;
            
            if (CarUpgradeEvent != null) CarUpgradeEvent(CarComponentsEnum.Mass, massGrade);
            
            var grade = GetGradeValue(massGrade);
            
            // CarGravity and WindageResistance multiply their forces by rb.mass, so the
            // accelerations they produce do not change with this grade.
            rb.mass = Mathf.Lerp(basicParams.Mass, Bounds.massGroup.Mass, grade);
        }
    }
}

/// <summary>
/// Marked Serializable so Unity stores these nested groups as part of CarUpgrade's Bounds field.
/// </summary>
[Serializable]
public class UpgradeTreshold
{
    public EngineGroup engineGroup = new EngineGroup();
    public SuspensionGroup suspensionGroup = new SuspensionGroup();
    public WheelGroup wheelGroup = new WheelGroup();
    public FuelGroup fuelGroup = new FuelGroup();
    public BodyGroup bodyGroup = new BodyGroup();
    public MassGroup massGroup = new MassGroup();
    public FlipForceGroup flipForceGroup = new FlipForceGroup();
    public CenterOfMassGroup centerOfMassGroup = new CenterOfMassGroup();
    public AwdGroup awdGroup = new AwdGroup();
}

[Serializable]
public class EngineGroup
{
    /// <summary>
    /// Initializers apply only when the group is first created; values serialized in the Inspector
    /// replace them.
    /// </summary>
    public float MaxEnginePower = 3000;
    /// <summary>
    /// Fields that default to zero make a full grade lerp toward 0 unless a value is set in the
    /// Inspector.
    /// </summary>
    public float MaxEngineRpm;
    public ForceInduction Nitro = new ForceInduction();
    public float FuelEfficiency;
    public float GearMultiplier;
    public float ThrottleSmoothing;
}

[Serializable]
public class ForceInduction
{
    public float SpoolUpTime = 1;
    public float MaxPowerGainMultiplier = 5;
}

[Serializable]
public class SuspensionGroup
{
    public float Bump = 600;
    public float Rebound = 500;
}

[Serializable]
public class WheelGroup
{
    public float FrictionForce = 2;
}

[Serializable]
public class FuelGroup
{
    public float MaxFuelAmount;
}

[Serializable]
public class BodyGroup
{
    public Vector3 WindResist = new Vector3(0,0.5f ,0.5f);
}

[Serializable]
public class MassGroup
{
    public float Mass = 1500;
}

[Serializable]
public class FlipForceGroup
{
    public float FlipForce;
}

[Serializable]
public class CenterOfMassGroup
{
    public Vector3 CenterOfMassOffset = new Vector3(0, 0, -0.2f);
}

[Serializable]
public class AwdGroup
{
    public float AwdFrontPowerCoeff = 1;
    public float AwdRearPowerCoeff = 1;
}

/// <summary>
/// InitBasicParams overwrites these values from the live vehicle, except that the Awd coefficients
/// keep their default of 1 on any side with no axle of nonzero Z.
/// </summary>
public class BasicParams
{
    public AwdGroup Awd = new AwdGroup();
    public List<SupensionParams> Suspension; 
    public float FrictionForce = 1.8f;
    public Vector3 CenterOfMassOffset;
    public float Mass;
    public float ThrottleSmuthing = 0.3f;
    public float FlipForce;
    public float FuelAmount = 30;
    public float FuelEfficiency = 3;
    public float GearMultiplier = 1;
    public float MaxEnginePower;
    public float MaxEngineRPM = 6000;
    public ForceInduction Nitro = new ForceInduction();
    public Vector3 WindResist;
}

/// <summary>
/// Base bump and rebound damper forces for one wheel, captured in InitBasicParams.
/// </summary>
public class SupensionParams
{
    public float Bump;
    public float Rebound;
}
