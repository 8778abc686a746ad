/*
 * Pushes the selected vertices down along local y near a contact point and writes the result
 * straight into the mesh.
 */
using UnityEngine;

public class MeshDeformablePlants : MeshDeformable
{

    private void UpdateVertex(int i) 
    {
        Vector3 velocity = vertexVelocities[i];

        velocity *= 1f - damping * Time.deltaTime;
        vertexVelocities[i] = velocity;
        displacedVertices[i] += velocity * (Time.deltaTime / uniformScale);
    }


    public float forceDiv = 2;
    public override void AddDeformingForce (Vector3 point, float force) {
        point = transform.InverseTransformPoint(point);
        for (int i = 0; i < verticesToDisplace.Count; i++) {
            var displaceVector =  displacedVertices[verticesToDisplace[i]] - point ;
            displaceVector *= uniformScale;

            // The push grows with force and falls with squared distance, minus forceDiv, is
            // clamped to 0..100 and is then scaled by deltaTime; e.g. force 10, springForce 20,
            // forceDiv 2 and squared distance 400 give 8*10*20/800 - 2 = 0, so that vertex does
            // not move.
            float dis = Mathf.Clamp(8f * force * (springForce / (forceDiv * displaceVector.sqrMagnitude)) - forceDiv,  0, 100) * Time.deltaTime ;
            // The vertex always moves along local -y, whatever the direction of the contact.
            displacedVertices[verticesToDisplace[i]] -= Vector3.up * dis;
        }
        
        if (deformingMesh)
        {
            deformingMesh.vertices = displacedVertices;
        }
        
    }

    private void AddForceToVertex (int i, Vector3 point, float force) {
    }

}
