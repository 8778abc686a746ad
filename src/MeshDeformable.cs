/*
 * Base for meshes that bend on contact. At Start it takes the MeshFilter's mesh, copies its
 * vertices into an original array and a displaced array, gives each vertex a zero velocity, and
 * collects the indices of vertices lying inside the BoxCollider's x-z footprint. Subclasses apply
 * forces through AddDeformingForce and move only the collected indices. The class also runs in
 * edit mode, so Start fires in the editor too.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public abstract class MeshDeformable : MonoBehaviour
{

    
    /// <summary>
    /// Drag factor read by MeshDeformer, which pushes its own body with -velocity times density.
    /// </summary>
    public  float density;
    
    [HideInInspector][SerializeField]
     protected Mesh deformingMesh;
    [HideInInspector][SerializeField]
    protected Vector3[] originalVertices;
    [HideInInspector][SerializeField]
    protected Vector3[] displacedVertices;
    [HideInInspector][SerializeField]
    protected Vector3[] vertexVelocities;
    [SerializeField] 
    protected List<int> verticesToDisplace;
    
    [SerializeField]
    protected float springForce = 20f;
    [SerializeField]
    protected float damping = 5f;

    [SerializeField]
    protected MeshFilter meshFilter;

    [SerializeField]
    protected BoxCollider collider;

    protected float uniformScale = 1f;


    public abstract void AddDeformingForce(Vector3 point, float force);

    private void Start()
    {
        deformingMesh = meshFilter.mesh;
        originalVertices = deformingMesh.vertices;
        displacedVertices = deformingMesh.vertices;
        vertexVelocities = new Vector3[originalVertices.Length];
        VerticesToDisplace();
    }


    protected void VerticesToDisplace()
    {
        verticesToDisplace = new List<int>();
        // Each range is stored as (max, min); e.g. center x 0 and size 4 give rangeX (2, -2).
        // Height is ignored, so every vertex above or below the footprint qualifies.
        Vector2 rangeX = new Vector2(collider.center.x + collider.size.x / 2, collider.center.x - collider.size.x / 2);
        Vector2 rangeZ = new Vector2(collider.center.z + collider.size.z / 2, collider.center.z - collider.size.z / 2);

        
        
        for (int i = 0; i < displacedVertices.Length ; i++)
        {
            // The comparisons are strict, so a vertex lying exactly on a box face is left out.
            if (displacedVertices[i].x > rangeX[1] && displacedVertices[i].x < rangeX[0]  
                                         && displacedVertices[i].z > rangeZ[1] && displacedVertices[i].z < rangeZ[0] ) 
            {
                verticesToDisplace.Add(i);
            }
        }
    }

    
    

    private void UpdateVertex(int i)
    {
        
    }
}
