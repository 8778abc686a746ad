/*
 * Deactivates its own GameObject when OnCollision reports a collider whose Rigidbody moves faster
 * than the threshold.
 */
using UnityEngine;

public class CollisionDisable : MonoBehaviour, ICollisionAction
{
    
    [SerializeField, Range(0f,10f)] private float velosityThreshold;


    MeshRenderer meshRenderer;
    void Start()
    {
    }

    public void OnCollision(Collider collider)
    {
        // Strict comparison, so a speed exactly equal to the threshold leaves the object active.
        if (Vector3.Magnitude(collider.attachedRigidbody.velocity) > velosityThreshold) {
            gameObject.SetActive(false);
        }
    }
    
}
