/*
 * Checks roughly once a second whether the current vehicle is within triggerDistance of this
 * object and fires the UnityEvent every time it is, so the event repeats while the vehicle stays
 * close.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProximityTrigger : MonoBehaviour
{
    [SerializeField] 
    private float triggerDistance = 30;
    
    [SerializeField]
    private UnityEvent WhenVehicleIsNear;
    
    private bool wasTriggered = false;

    private float delay = 1f;
    private float timeSinceLastCalled;

    private Transform currentCarTransform;

    private void OnEnable()
    {
        currentCarTransform = GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform;
    }

    void Update()
    {
        timeSinceLastCalled += Time.deltaTime;

        // The timer resets only once the interval has passed, so a check runs on the first frame
        // after each full second rather than exactly every second.
        if (timeSinceLastCalled > delay) {
            if ( IsNear(transform.position) ) {
                wasTriggered = true;
                WhenVehicleIsNear.Invoke();
            }

            timeSinceLastCalled = 0f;
        }
    }

    private bool IsNear(Vector3 position) {
        // The car transform is fetched again while the cached one is null or destroyed.
        if (currentCarTransform == null) {
            currentCarTransform = GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform;
        }
        
        // Strictly less than, so at exactly triggerDistance the event does not fire.
        return currentCarTransform != null && Vector3.Distance(position, currentCarTransform.position) < triggerDistance;
    }
    
}
