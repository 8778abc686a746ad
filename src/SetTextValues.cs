using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Sets current car component grade in the garage ui
/// </summary>
public class SetTextValues : MonoBehaviour // hecks which properties are upgradable for the current vehicle AND sets their textual values
{
    /// <summary>
    /// Set only after the delayed init, and ClickUpgrade needs it.
    /// </summary>
    private CarUpgrade upgrade; //current car upgrade behavoiour - has references to concrete variables to upgrade (mass, fuel etc)
    public CarComponentsEnum Component; // car component type- engine, awd etc
    void Start()
    {
        // Start both subscribes and runs its own init, so the text fills for a car already spawned
        // and refreshes on every later spawn.
        GameManager.Instance.Spawner.VehicleInstantiatedEvent += OnVehicleInstatiated;
       StartCoroutine(ComponentsInit(0.3f));
    }

    private void OnVehicleInstatiated(ActiveVehicleProperties obj)
    {
       StartCoroutine(ComponentsInit(0.3f));
    }
    IEnumerator ComponentsInit(float delay) //wait for the vehicle spawner to instantiate the vehicle
    {
        // The fixed 0.3 s wait assumes the spawner has set CurrentVehicleProperties by then.
        yield return new WaitForSeconds(delay);
        UIComponentsInit(GameManager.Instance.CurrentVehicleProperties.VehicleProperties);
        upgrade = GameManager.Instance.CurrentVehicleProperties.CurrentCar.GetComponent<CarUpgrade>();//get reference of the current car upgrade component

        // There is no default case, so components not listed leave the text unchanged.
        switch (Component) // color the click upgrade button column if the car has the enabled upgrade for the given button
        {
            case CarComponentsEnum.Engine:
                OnCarUpgrade(Component, upgrade.EngineGrade);
                break;
            case CarComponentsEnum.Awd:
                OnCarUpgrade(Component, upgrade.AwdGrade);
                break;
            case CarComponentsEnum.Suspension:
                OnCarUpgrade(Component, upgrade.SuspensionGrade);
                break;
            case CarComponentsEnum.Wheels:
                OnCarUpgrade(Component, upgrade.WheelGrade);
                break;
            case CarComponentsEnum.Body:
                OnCarUpgrade(Component, upgrade.BodyGrade);
                break;
            case CarComponentsEnum.Fuel:
                OnCarUpgrade(Component, upgrade.FuelGrade);
                break;
            case CarComponentsEnum.Mass:
                OnCarUpgrade(Component, upgrade.MassGrade);
                break;
            case CarComponentsEnum.FlipForce:
                OnCarUpgrade(Component, upgrade.FlipGrade);
                break;
            case CarComponentsEnum.CenterOfMass:
                OnCarUpgrade(Component, upgrade.CenterOfMassGrade);
                break;
        }
    }
    private void UIComponentsInit(ScriptableObjects.CarProperties props)
    {
        List<CarComponentsEnum> componentsList = props.GetComponentList();
        for (int i = 0; i < componentsList.Count; i++) //set upgradable color yellow 
        {
            // This only ever sets the tint. Nothing here sets a color back for components the car
            // lacks.
            if (componentsList[i] == Component)
            {
                // RGBA in the 0-1 range.
                GetComponentInChildren<Text>().color = new Color(1, 0.8493027f, 0.1924172f, 1);
            }
        }
    }
    private void OnCarUpgrade(CarComponentsEnum component, int grade) // set text values of the click upgrade buton - second row value
    {
        if (component ==Component)
        {
            string value = GetComponentInChildren<Text>().text;
            // The lookbehind replaces everything after the first whitespace with the grade.
            // "Engine 3" becomes "Engine 7", and "Center Of Mass 2" becomes "Center 7". Text with
            // no whitespace stays unchanged.
            string digitsPattern = "(?<=\\s).+";
            string rep = grade.ToString();
            var regex = new Regex(digitsPattern);
            string newStr = regex.Replace(value, rep);
            GetComponentInChildren<Text>().text = newStr;
        }
    }
    /// <summary>
    /// Adds value to the grade with no clamping or coin charge, then refreshes the text.
    /// </summary>
    public void ClickUpgrade(int value) // assigned to the +/- buttons in UI
    {
        switch (Component)
        {
            case CarComponentsEnum.Engine:
                upgrade.EngineGrade+= value;
                OnCarUpgrade(Component, upgrade.EngineGrade);
                break;
            case CarComponentsEnum.Awd:
                upgrade.AwdGrade += value;
                OnCarUpgrade(Component, upgrade.AwdGrade);
                break;
            case CarComponentsEnum.Suspension:
                upgrade.SuspensionGrade += value;
                OnCarUpgrade(Component, upgrade.SuspensionGrade);
                break;
            case CarComponentsEnum.Wheels:
                upgrade.WheelGrade += value;
                OnCarUpgrade(Component, upgrade.WheelGrade);
                break;
            case CarComponentsEnum.Body:
                upgrade.BodyGrade += value;
                OnCarUpgrade(Component, upgrade.BodyGrade);
                break;
            case CarComponentsEnum.Fuel:
                upgrade.FuelGrade += value;
                OnCarUpgrade(Component, upgrade.FuelGrade);
                break;
            case CarComponentsEnum.Mass:
                upgrade.MassGrade += value;
                OnCarUpgrade(Component, upgrade.MassGrade);
                break;
            case CarComponentsEnum.FlipForce:
                upgrade.FlipGrade += value;
                OnCarUpgrade(Component, upgrade.FlipGrade);
                break;
            case CarComponentsEnum.CenterOfMass:
                upgrade.CenterOfMassGrade += value;
                OnCarUpgrade(Component, upgrade.CenterOfMassGrade);
                break;
            default:
                break;
        }
    }
}
