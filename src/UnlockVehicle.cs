/*
 * Runs the garage unlock panel. On each car spawn it sets up the panel and price texts for the
 * car's access state. After spawns, upgrades, purchases and rentals it colours each price
 * background by whether the player's coins cover that price, and allows renting only for a locked
 * car. Purchases and rentals go through EconomicsManager, and on success the switcher's
 * CarStateUpdate is called so that its listeners refresh.
 */
using ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

public class UnlockVehicle : MonoBehaviour
{
    public Garage.CarSwitcher carSwitcher;

    public GameObject UnlockPanel;

    public Text PriceTxt;
    public Image priceBackground;
    public Text RentTxt;
    public Image priceBackgroundRent;
    public Button rentButton;

    public Color priceBackgroundNormal;
    public Color priceBackgroundDisabled;

    private CarProperties currentCarProps;

    private void OnEnable()
    {
        // carSwitcher must be assigned before this component is enabled, since it is used without
        // a null check.
        carSwitcher.CarSpawnEvent += OnCarSpawn;
        carSwitcher.CarUpgradedEvent += OnCarUpgrade;
    }

    private void OnDisable()
    {
        carSwitcher.CarSpawnEvent -= OnCarSpawn;
        carSwitcher.CarUpgradedEvent -= OnCarUpgrade;
    }

    private void OnCarUpgrade()
    {
        UpdatePriceColor();
    }

    private void UpdatePriceColor()
    {
        var dc = DataController.Instance;

        if (dc == null)
        {
            return;
        }
        
        // Coins equal to the price count as enough, e.g. 500 coins against a price of 500 give the
        // normal colour.
        priceBackgroundRent.color = dc.GameData.Coins >= dc.GetCurrentCarProperties().RentPrice ? priceBackgroundNormal : priceBackgroundDisabled;
        priceBackground.color = dc.GameData.Coins >= dc.GetCurrentCarProperties().price ? priceBackgroundNormal : priceBackgroundDisabled;

        // Only a locked car can be rented.
        rentButton.interactable = dc.GetCarData().Access == VehicleAccess.Locked;
    }
    
    private void OnCarSpawn(CarProperties props)
    {
        currentCarProps = props;

        var dc = DataController.Instance;

        if (dc == null)
        {
            return;
        }
        
        // Locked shows both prices, Rented keeps the panel up with a rent label, and Unlocked
        // hides the panel.
        switch (dc.GetCarData().Access)
        {
            case VehicleAccess.Locked:
                UnlockPanel.SetActive(true);
                rentButton.interactable = true;
                PriceTxt.text = dc.GetCurrentCarProperties().price.ToString();
                RentTxt.text = dc.GetCurrentCarProperties().RentPrice.ToString();
                break;
            case VehicleAccess.Unlocked:
                rentButton.interactable = false;
                UnlockPanel.SetActive(false);
                break;
            case VehicleAccess.Rented:
                UnlockPanel.SetActive(true);
                RentTxt.text = "Rented";
                rentButton.interactable = false;
                break;
            // Hidden leaves the panel and the texts as the previous car left them.
            case VehicleAccess.Hidden:
                break;
            default:
                UnlockPanel.SetActive(false);
                break;
        }

        // This runs after every case, so rentButton ends up interactable only for a Locked car,
        // whatever the case set.
        UpdatePriceColor();
    }

    public void BuyVehicle() {
        // The panel hides only when the purchase succeeds, but the colours refresh either way.
        if (EconomicsManager.Instance.BuyCurrentVehicle()) {
            UnlockPanel.SetActive(false);
            carSwitcher.CarStateUpdate();
        }

        UpdatePriceColor();
    }
    
    public void RentVehicle()
    {
        var dc = DataController.Instance;

        // The car must still be locked, so an owned or already rented car is not rented again.
        if (dc != null && dc.GetCarData().Access == VehicleAccess.Locked)
        {
            if (EconomicsManager.Instance.RentCurrentVehicle())
            {
                RentTxt.text = "Rented";
                carSwitcher.CarStateUpdate();
            }

            // This is inside the check, so nothing refreshes when there is no DataController or
            // the car is not locked.
            UpdatePriceColor();
        }
        
    }
}
