/*
 * Used when a scene runs without a SceneController: once the spawner reports a new vehicle, it
 * waits briefly and then sets every upgrade grade that the vehicle lists to initialGrade.
 * Afterwards it recomputes the car's level from those grades. The wait lets the other handlers of
 * the same event, such as the one that stores CurrentVehicleProperties, run before this code reads
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DevSettingsHelper : MonoBehaviour
{
    /// <summary>
    /// Grade written to every listed component, limited to 0 to 20 in the inspector.
    /// </summary>
    [Range(0, 20)] [SerializeField] public int initialGrade;

    public int PositionOnTrack;

    public LayerMask ScanLayers;

    public Vector3 startSpawnPoint;

    public bool CheckPosition;

    /// <summary>
    /// GameManager.Instance and its Spawner must already exist at this point, because they are
    /// dereferenced without a check.
    /// </summary>
    private void OnEnable()
    {
        if (SceneController.Instance == null)
            GameManager.Instance.Spawner.VehicleInstantiatedEvent += OnVehicleInstantiated;
    }

    private void OnDisable()
    {
        if (SceneController.Instance == null)
            GameManager.Instance.Spawner.VehicleInstantiatedEvent -= OnVehicleInstantiated;
    }

    private void OnVehicleInstantiated(ActiveVehicleProperties obj)
    {
        StartCoroutine(ApplyGrade(.1f));
    }

    /// <summary>
    /// Reads CurrentVehicleProperties only after the delay, because the GameManager sets it in its
    /// own handler for the same spawn event.
    /// </summary>
    IEnumerator ApplyGrade(float delay)
    {
        yield return new WaitForSeconds(delay);
        ActiveVehicleProperties target = GameManager.Instance.CurrentVehicleProperties;
        var upgrade = target.CurrentCar.GetComponent<CarUpgrade>();
        var list = target.VehicleProperties.GetComponentList();
        int listCount = list.Count;
        for (int i = 0; i < listCount; i++)
        {
            // Only the components in the vehicle's list are changed; the other grades keep their
            // values, and unmatched enum values are ignored.
            switch (list[i])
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
            }
        }
        // Runs after all grades are written, so the stored level reflects the new grades.
        upgrade.CurrentCarLevel = upgrade.GetCurrentLevel();
    }
}
