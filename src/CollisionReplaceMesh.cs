/*
 * On a collision whose Rigidbody speed exceeds the threshold, swaps the MeshFilter's mesh for the
 * configured one.
 */
using UnityEngine;

public class CollisionReplaceMesh : MonoBehaviour, ICollisionAction
{

    [SerializeField, Range(0f,10f)] private float velosityThreshold;
    [SerializeField] private Mesh mesh;
    
    
    MeshFilter meshFilter;
    void Start()
    {
       meshFilter = GetComponent<MeshFilter>();
    }
    public void OnCollision(Collider collider)
    {
        if (Vector3.Magnitude(collider.attachedRigidbody.velocity) > velosityThreshold) {
            // The asset is assigned directly as the shared mesh, so later hits reassign the same
            // mesh.
            meshFilter.sharedMesh = mesh;
        }
    }
}
