/*
 * Makes a springy surface: each force gives the selected vertices velocity away from the contact
 * point, and every physics step a damped spring pulls them back toward their original positions.
 * The displaced vertices are then written to the mesh. uniformScale is read from the x scale each
 * step, so distances are measured in scaled units.
 */
using UnityEngine;

public class MeshDeformableWater : MeshDeformable
{

    private void FixedUpdate()
    {
            uniformScale = transform.localScale.x;
        
            for (int i = 0; i < verticesToDisplace.Count; i++) {
                    UpdateVertex(verticesToDisplace[i]);
            }
            if (deformingMesh) {
                deformingMesh.vertices = displacedVertices;
            }
        
    }

    private void UpdateVertex(int i) 
    {
        Vector3 velocity = vertexVelocities[i];
        Vector3 displacement = displacedVertices[i] - originalVertices[i];
        displacement *= uniformScale;
        // The spring pull grows with the scaled displacement; e.g. displacement 0.1, springForce
        // 20 and deltaTime 0.02 take 0.04 off the velocity.
        velocity -= displacement * springForce * Time.deltaTime;
        // With damping 5 and deltaTime 0.02, 90% of the velocity is kept each step.
        velocity *= 1f - damping * Time.deltaTime;
        vertexVelocities[i] = velocity;
        // Dividing by uniformScale turns the scaled velocity back into mesh-local units.
        displacedVertices[i] += velocity * (Time.deltaTime / uniformScale);
    }



    public override void AddDeformingForce (Vector3 point, float force) {
        point = transform.InverseTransformPoint(point);
        for (int i = 0; i < verticesToDisplace.Count; i++) {
            AddForceToVertex(verticesToDisplace[i], point, force);
        }
    }

    private void AddForceToVertex (int i, Vector3 point, float force) {
        Vector3 pointToVertex = displacedVertices[i] - point;
        pointToVertex *= uniformScale;
        // The force falls off as 1/(1+d²), so a vertex at the contact point gets the full force
        // and one 3 scaled units away gets a tenth.
        float attenuatedForce = force / (1f + pointToVertex.sqrMagnitude) * Time.deltaTime;
        vertexVelocities[i] += pointToVertex.normalized * attenuatedForce;
    }

}
