/*
 * Hides the object's MeshRenderer when a reported collider's Rigidbody moves faster than the
 * threshold, while the GameObject itself stays active.
 */
using UnityEngine;

public class CollisionHideMesh : MonoBehaviour, ICollisionAction {

[SerializeField, Range(0f,10f)] private float velosityThreshold;


MeshRenderer meshRenderer;
void Start()
{
    // Cached here, so OnCollision relies on Start having run first.
    meshRenderer = GetComponent<MeshRenderer>();

}

    public void OnCollision(Collider collider)
    {
        if (Vector3.Magnitude(collider.attachedRigidbody.velocity) > velosityThreshold) {
            meshRenderer.enabled = false;
        }
    }
}
