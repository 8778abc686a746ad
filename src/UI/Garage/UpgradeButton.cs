/*
 * Drives one upgrade button for the car component assigned to it by UpgradePanel, showing its
 * icon, grade and next price. OpenUpgradeDialog pays through EconomicsManager first. Only if that
 * succeeds does it store the new grade, which makes the parent UpgradePanel animate the vehicle
 * and refresh every button. Awake must find an UpgradePanel among the parents, since the other
 * methods read the car type and icons through it.
 */
using System.Collections.Generic;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{
    public class UpgradeButton : MonoBehaviour
    {
        public CarComponentsEnum component;
        public Image icon;
        public Text gradeProgress;
        public Text price;
        public Image priceBackground;
        public Color priceBackgroundNormal;
        public Color priceBackgroundDisabled;
        public Button button;

        UpgradePanel upgradePanel;

        void Awake()
        {
            upgradePanel = GetComponentInParent<UpgradePanel>();
        }

        void OnCarInstanced(CarProperties props)
        {
            RefreshGrade();
            SetPrice();
        }

        public void SetGrade(int grade)
        {
            DataController dc = DataController.Instance;
            dc.UpdateCarDataGrade(dc.GameData.ActiveVehicle, component, grade);
            RefreshGrade();
            upgradePanel.VehicleUpgraded(component);
        }
        void SetPriceComponent(CarProperties props, int grade)
        {
            List<VehicleUpgradePrices> cps = props.ComponentsPrices;
            for (int i = 0; i < cps.Count; i++)
            {
                if (cps[i].CarComponent == component)
                {
                    // Grades past the last price index mean the component is maxed. With 3 prices,
                    // grade 3 hides the price and disables the button, while grade 2 shows
                    // Prices[2].
                    if (cps[i].Prices.Count - 1 < grade)
                    {
                        price.text = "";
                        priceBackground.color = new Color(0, 0, 0, 0);
                        button.interactable = false;
                    }
                    else
                    {
                        button.interactable = true;
                        price.text = cps[i].Prices[grade].Price.ToString();
                        // Affordability only changes the background color; the button stays
                        // clickable and the purchase check is left to SpendMoneyForUpgrade.
                        priceBackground.color = DataController.Instance.GameData.Coins < cps[i].Prices[grade].Price ? priceBackgroundDisabled : priceBackgroundNormal;
                    }

                }
            }

        }
        public void SetPrice()
        {
            CarsEnum carType = upgradePanel.carSwitcher.carType;
            int grade = DataController.Instance.GetCarComponentGrade(component, carType);
            CarProperties props = DataController.Instance.GetCurrentCarProperties();
            SetPriceComponent(props, grade);
        }
        public void RefreshGrade()
        {          
            CarsEnum carType = upgradePanel.carSwitcher.carType;
            int grade = DataController.Instance.GetCarComponentGrade(component, carType);
            icon.sprite = upgradePanel.upgradeComponentsPreferences.upgradeComponents.Find(c => c.component == component).image;
            // The shown maximum is fixed at 20 and does not come from the price list.
            gradeProgress.text = grade + "/ " + 20;
        }
        public bool SpendMoneyForUpgrade()
        {
            DataController dc = DataController.Instance;
            CarsEnum carType = upgradePanel.carSwitcher.carType;
            int grade = dc.GetCarComponentGrade(component, carType);
            // The current grade, not the requested one, is passed to the purchase.
            return EconomicsManager.Instance.BuyUpgrade(grade, component);
        }
        public void OpenUpgradeDialog(int grade)
        {
            if (!SpendMoneyForUpgrade()) return;
            SetGrade(grade);
            SetPrice();
        }

    }
}
