using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used for fast prototype initial grade change - applied to vehicle can upgrade specific properties
/// </summary>
public class InitialGrade : MonoBehaviour
{
    /// <summary>
    /// Range only limits the inspector value.
    /// </summary>
    [SerializeField][Range(0,20)]private int initialGrade = 0; // initial grade for given component
    void Start()
    {
        // Grades are applied only when no SceneController instance exists.
        if(SceneController.Instance == null) // if gameplay scene is being debug, that means that the gamemanager is already initialized
        GameManager.Instance.Spawner.VehicleInstantiatedEvent += OnVehicleInstantiated; // gameplay scene is accessed from the main scene - delay for vehicle instantiation
    }
    private void OnDestroy()
    {
        if(SceneController.Instance == null)
        GameManager.Instance.Spawner.VehicleInstantiatedEvent -= OnVehicleInstantiated;
    }
    private void OnVehicleInstantiated(ActiveVehicleProperties obj)
    {
        // The payload is not used. The car is read from GameManager after a fixed 0.1 s wait for
        // the spawn to finish.
        StartCoroutine(ApplyGrade(0.1f));
    }
    IEnumerator ApplyGrade(float delay)
    {
        yield return new WaitForSeconds(delay);
        ActiveVehicleProperties activeCar = GameManager.Instance.CurrentVehicleProperties;
        CarUpgrade upgrade = activeCar.CurrentCar.GetComponent<CarUpgrade>();
        List<CarComponentsEnum> componentsList = activeCar.VehicleProperties.GetComponentList();
        // Only components listed for this car receive the grade. Other grades keep their values.
        for (int i = 0; i < componentsList.Count; i++) // upgrade all vehicle can upgrdae specific properties
        {
            switch (componentsList[i])
            {
                case CarComponentsEnum.Engine:
                    upgrade.EngineGrade = initialGrade;
                    break;
                case CarComponentsEnum.Awd:
                    upgrade.AwdGrade = initialGrade;                  
                    break;
                case CarComponentsEnum.Suspension:
                    upgrade.SuspensionGrade = initialGrade;                 
                    break;
                case CarComponentsEnum.Wheels:
                    upgrade.WheelGrade = initialGrade;                 
                    break;
                case CarComponentsEnum.Body:
                    upgrade.BodyGrade = initialGrade;
                    break;
                case CarComponentsEnum.Fuel:
                    upgrade.FuelGrade = initialGrade;
                    break;
                case CarComponentsEnum.Mass:
                    upgrade.MassGrade = initialGrade;
                    break;
                case CarComponentsEnum.FlipForce:
                    upgrade.FlipGrade = initialGrade;
                    break;
                case CarComponentsEnum.CenterOfMass:
                    upgrade.CenterOfMassGrade = initialGrade;
                    break;
                // Enum values not listed here are ignored.
                default:
                    break;
            }
        }
    }
}
