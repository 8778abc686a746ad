/*
 * Scales the fuel and nitro bars horizontally to match the current vehicle's remaining amounts.
 * Each bar's starting x scale is kept as its full width, and every frame that width is multiplied
 * by the amount the vehicle reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFuelNitro : MonoBehaviour
{
    [SerializeField] private VehicleFuelNitro  vehicleFuelNitro;
    [SerializeField] private Image fuelProgressBar;
    [SerializeField] private Image nitroProgressBar;

    private float fuelStockWidth;
    private float nitroStockWidth;

    // Start is called before the first frame update
    void Start()
    {
        // The editor-set scale counts as the full bar; with a stock width of 2, an amount of 0.5
        // gives an x scale of 1.
        fuelStockWidth = fuelProgressBar.rectTransform.localScale.x;
        nitroStockWidth = nitroProgressBar.rectTransform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.CurrentVehicleProperties != null) {
            // The component is looked up once vehicle properties exist and is then cached.
            if (vehicleFuelNitro == null)
            {
                vehicleFuelNitro = GameManager.Instance.CurrentVehicleProperties.ActiveVehicleController.GetComponent<VehicleFuelNitro>();
            }

            // If the controller has no such component, the lookup repeats every frame and the bars
            // keep their current scale.
            if (vehicleFuelNitro != null)
            {
                Vector3 scale = fuelProgressBar.rectTransform.localScale;
                scale.x = vehicleFuelNitro.GetFuelAmount() * fuelStockWidth;
                fuelProgressBar.rectTransform.localScale = scale;

                Vector3 scaleNitro = nitroProgressBar.rectTransform.localScale;
                scaleNitro.x = vehicleFuelNitro.GetNitroAmount() * nitroStockWidth;
                nitroProgressBar.rectTransform.localScale = scaleNitro;
            }
        }
    }


}
