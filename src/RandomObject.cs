/*
 * At startup, hides its GameObject if the current vehicle level is below VehicleLevelToVisible or
 * a random roll falls under chanceToBeHidden. If no DataController exists in Awake, the check runs
 * once after a 0.1 second delay.
 */
using System.Collections;
using UnityEngine;

public class RandomObject : MonoBehaviour
{
    [SerializeField, Range(0f, 1f)]
    private float chanceToBeHidden = 0.5f;
    
    [SerializeField, Range(0f, 20f)]
    private int VehicleLevelToVisible;
    
    void Awake()
    {
        if (DataController.Instance != null) {
            HideObj();
        } 
        else {
            // The coroutine waits once and then checks; it does not retry.
            StartCoroutine(HideDelay(0.1f));
        }
        
    }

    private IEnumerator HideDelay(float delay) {
        yield return new WaitForSeconds(delay);
        HideObj();
    }

    private void HideObj()
    {
        // A new roll is made for each object, e.g. with chance 0.3 about three in ten objects are
        // hidden by chance.
        bool rand = Random.Range(0f, 1f) < chanceToBeHidden;
        if (GameManager.Instance.CurrentVehicleProperties.Upgrades.CurrentCarLevel < VehicleLevelToVisible) {
            gameObject.SetActive(false);
        }

        if (rand) {
            gameObject.SetActive(false);
        }
    }


}
