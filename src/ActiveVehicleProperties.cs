/*
 * Holds references to the active vehicle's controller, properties, game object and upgrade
 * component.
 */
using ScriptableObjects;
using UnityEngine;

public class ActiveVehicleProperties
{
    
    public NWH.VehiclePhysics.VehicleController ActiveVehicleController { get; set; }
    public CarProperties VehicleProperties { get; set; }
    public GameObject CurrentCar { get; set; }
    public CarUpgrade Upgrades;
}
