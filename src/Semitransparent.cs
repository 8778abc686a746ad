/*
 * Fades the listed materials as the car approaches. While the car is closer than
 * distanceThreshold, the distance is mapped linearly onto transparanceRange and written as
 * _Opacity on every listed material; further away, the last value written stays.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class Semitransparent : MonoBehaviour
{
    private Transform currentCarTransform;
    [SerializeField] private Material[] materials;
    [MinMaxSlider(0, 1)] [SerializeField] private Vector2 transparanceRange = Vector2.zero;
    [SerializeField] private float distanceThreshold = 10f;

    void Start()
    {
    }

    void Update()
    {
        // Nothing happens until a vehicle has spawned.
        if (GameManager.Instance.CurrentVehicleProperties == null)
        {
            return;
        }

        if (currentCarTransform == null)
        {
            currentCarTransform = GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform;
        }

        if (currentCarTransform != null)
        {
            float distance = Vector3.Distance(transform.position, currentCarTransform.position);
            if (distance < distanceThreshold)
            {
                distance = Mathf.Clamp(distance, 0, distanceThreshold);
                // Linear map from 0 to distanceThreshold onto x to y. With range (0.2, 1),
                // threshold 10 and distance 4, this gives 0.08 × 4 + 0.2 = 0.52, so nearer objects
                // move toward x.
                float result = ((transparanceRange.y - transparanceRange.x) / (distanceThreshold - 0)) * (distance - 0) +
                    transparanceRange.x;
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].SetFloat("_Opacity", result);
                }
            }
        }
    }
}
