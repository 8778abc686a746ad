/*
 * Keeps the garage upgrade buttons in step with the shown vehicle. Each CarSpawnEvent hands the
 * new CarProperties to UpdatePanel, which assigns components to buttons and refreshes them. An
 * upgrade from a button comes back through VehicleUpgraded, which plays the upgrade animation,
 * relays CarUpgraded and redraws with the stored properties.
 */
using System.Collections.Generic;
using System.Linq;
using Garage;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{
    public class UpgradePanel : MonoBehaviour
    {
        public CarSwitcher carSwitcher;
        public UpgradeComponentsPreferences upgradeComponentsPreferences;        
        UpgradeButton[] upgradeButtons;
        CarProperties currentCarProps;
        Button[] downgradeButtons;
        bool downgradePanelVisible;

        private void OnEnable()
        {            
            carSwitcher.CarSpawnEvent += UpdatePanel;          
        }
        private void OnDisable()
        {            
            carSwitcher.CarSpawnEvent -= UpdatePanel;            
        }        

        void Awake()
        {          
            upgradeButtons = GetComponentsInChildren<UpgradeButton>();
            // Downgrade buttons are all Buttons below this panel, inactive ones included, minus
            // the Buttons owned by upgrade buttons.
            downgradeButtons = GetComponentsInChildren<Button>(true).Except(upgradeButtons.Select(b => b.button)).ToArray();
        }


        void UpdatePanel(CarProperties carProperties)
        {
            currentCarProps = carProperties;
            List<CarComponentsEnum> comp = carProperties.GetComponentList();
            if (comp == null || comp.Count == 0)
            {
                Debug.LogError("Please setup " + carProperties.type + " CarProperties.scriptableObj");
            }
            for (int i = 0; i < upgradeButtons.Length; i++)
            {
                // Button i gets the i-th component of the list, so the list order decides which
                // button shows which component. The list needs at least as many entries as there
                // are buttons.
                upgradeButtons[i].component = comp[i];
                upgradeButtons[i].RefreshGrade();
                upgradeButtons[i].SetPrice();
            }
        }

        public void VehicleUpgraded(CarComponentsEnum component)
        {
            VehicleAnimationHelper vah = carSwitcher.GetComponent<VehicleAnimationHelper>();
            if (vah != null)
            {
                vah.VehicleUpgraded(component);               
            }
            carSwitcher.CarUpgraded();
            // Redraws from the properties saved by the last spawn event.
            UpdatePanel(currentCarProps);
        }       
        public void VehicleDowngrade()
        {
        }
        public void ToggleDowngradePanel()
        {
            // The flag starts false, so the first call shows the downgrade buttons.
            downgradePanelVisible = !downgradePanelVisible;
            foreach (var button in downgradeButtons)
            {
                button.gameObject.SetActive(downgradePanelVisible);
            }
        }

    }
}
