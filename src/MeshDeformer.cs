/*
 * On trigger contact with an object on ScanLayer, looks up that object's MeshDeformable. It then
 * slows its own Rigidbody by a drag scaled by the deformable's density and asks the deformable to
 * bend at the bounds point closest to this object, moved back along the body's velocity.
 */
using UnityEngine;

public class MeshDeformer : MonoBehaviour
{

    [SerializeField] 
    private Rigidbody rb;
    
    private MeshDeformable meshDeformable;

    public LayerMask ScanLayer;

    public float force = 10f;

    public float forceOffset = 0.1f;

    private Collider prevCollider;

    private void Awake()
    {
    }

    private void OnTriggerEnter(Collider collider)
    {
        OnCollision(collider);
    }
    
    private void OnTriggerStay(Collider collider)
    {
       OnCollision(collider);
    }

    private void OnCollision(Collider collider)
    {
        // Mask test: the bit at the collider's layer index must be set, e.g. layer 4 checks bit
        // value 16.
        if (((1 << collider.gameObject.layer) & ScanLayer.value) == 0)
        {
            return;
        }
        
        if (prevCollider != collider) {
            meshDeformable = collider.GetComponent<MeshDeformable>();
        }
        
        if (meshDeformable) {
            AddForcesFromLiquid(meshDeformable);
            var deformVec = collider.ClosestPointOnBounds(transform.position);
            // Moving against the velocity puts the dent forceOffset seconds of travel behind the
            // moving body.
            deformVec -= rb.velocity * forceOffset;
            meshDeformable.AddDeformingForce(deformVec , force);
        }
    }


    private void AddForcesFromLiquid(MeshDeformable meshDeformable) {
        if (rb) {
            rb.AddForce((-rb.velocity) * meshDeformable.density);
        }
    }
}
