/*
 * At Start, merges the child meshes that share this object's material into one mesh on its own
 * MeshFilter, deactivates the merged children and then static-batches itself. ShowMeshes and
 * HideMeshes switch between that merged renderer and the separate child renderers, and touch only
 * children that are marked static and share the material. AutoWeld is a separate static helper
 * that merges close vertices using a uniform grid of buckets, remaps the triangles and
 * recalculates normals.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Аккумулирует мэши в один,
/// при необходиости можно статически зашить объект при помощи flag static
/// </summary>
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class MeshOptimizer : MonoBehaviour
{
    private MeshFilter meshFilter;

    private MeshRenderer meshRenderer;


    void Awake()
    {
   
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
    }


    void Start()
    {
      CombineMesh(0);
    }

    void CombineMesh(float delay)
    {
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        List<CombineInstance> combine = new List<CombineInstance>();
        Material myMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        for (var i = 0; i < filters.Length; i++)
        {
            // Only active children with a mesh and the very same shared material instance are
            // merged; all others stay as they are.
            if (myMaterial == filters[i].GetComponent<MeshRenderer>().sharedMaterial &&
                filters[i].sharedMesh != null && 
                filters[i].gameObject.activeInHierarchy)
            {
                var instance = new CombineInstance();
                instance.mesh = filters[i].sharedMesh;
                // localToWorldMatrix bakes each child's world placement into the combined
                // vertices, which is why this object is then moved to the origin with no rotation
                // and unit local scale.
                instance.transform = filters[i].transform.localToWorldMatrix;
                combine.Add(instance);
                // Merged children are deactivated so they are not drawn twice.
                filters[i].gameObject.SetActive(false);
            }
        }
        meshFilter.sharedMesh = new Mesh();
        // The second argument merges everything into one submesh, and the third applies the stored
        // matrices.
        meshFilter.sharedMesh.CombineMeshes(combine.ToArray(), true, true);
        meshRenderer.enabled = true;
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
 
        // This object serves both as the only batched object and as the batch root.
        StaticBatchingUtility.Combine(new GameObject[]{gameObject}, gameObject);
        gameObject.SetActive(true);
        
    }

    public void ShowMeshes()
    {
        // Inactive children are included because CombineMesh deactivated the merged ones.
        var filters = GetComponentsInChildren<MeshFilter>(true);
        Material myMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        for (var i = 0; i < filters.Length; i++)
        {
            if (filters[i].gameObject.isStatic &&
                myMaterial == filters[i].GetComponent<MeshRenderer>().sharedMaterial &&
                filters[i].sharedMesh != null)
            {
                filters[i].gameObject.SetActive(true);
                filters[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        
        GetComponent<MeshRenderer>().enabled = false;
    }

    public void HideMeshes()
    {
        // Only active children are found here, so children that CombineMesh deactivated stay as
        // they are.
        var filters = GetComponentsInChildren<MeshFilter>();
        Material myMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        for (var i = 0; i < filters.Length; i++)
        {
            if (filters[i].gameObject.isStatic &&
                myMaterial == filters[i].GetComponent<MeshRenderer>().sharedMaterial &&
                filters[i].sharedMesh != null)
            {
                filters[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        
        GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Welds the vertices of the given mesh in place and returns it. Each vertex is placed in a
    /// grid cell of size bucketStep measured from the bounding box minimum, and it reuses an
    /// earlier kept vertex in the same cell whose squared distance is below threshold; otherwise it
    /// is kept as a new vertex. Because threshold is compared with squared distance, 0.0001 welds
    /// points less than 0.01 apart. Vertices in neighbouring cells are never merged, however close
    /// they are. Only positions and triangles are rebuilt, since Clear drops every other vertex
    /// attribute.
    /// </summary>
    public static Mesh AutoWeld (Mesh mesh, float threshold, float bucketStep) {
        Vector3[] oldVertices = mesh.vertices;
        Vector3[] newVertices = new Vector3[oldVertices.Length];
        int[] old2new = new int[oldVertices.Length];
        int newSize = 0;

        // Find AABB
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        for (int i = 0; i < oldVertices.Length; i++) {
            if (oldVertices[i].x < min.x) min.x = oldVertices[i].x;
            if (oldVertices[i].y < min.y) min.y = oldVertices[i].y;
            if (oldVertices[i].z < min.z) min.z = oldVertices[i].z;
            if (oldVertices[i].x > max.x) max.x = oldVertices[i].x;
            if (oldVertices[i].y > max.y) max.y = oldVertices[i].y;
            if (oldVertices[i].z > max.z) max.z = oldVertices[i].z;
        }

        // Make cubic buckets, each with dimensions "bucketStep"
        int bucketSizeX = Mathf.FloorToInt((max.x - min.x) / bucketStep) + 1;
        int bucketSizeY = Mathf.FloorToInt((max.y - min.y) / bucketStep) + 1;
        int bucketSizeZ = Mathf.FloorToInt((max.z - min.z) / bucketStep) + 1;
        // Cell counts per axis, e.g. an extent of 1.0 with bucketStep 0.25 gives floor(4)+1 = 5
        // cells, so the maximum coordinate falls in the last cell.
        List<int>[,,] buckets = new List<int>[bucketSizeX, bucketSizeY, bucketSizeZ];

        // Make new vertices
        for (int i = 0; i < oldVertices.Length; i++) {
            // Determine which bucket it belongs to
            int x = Mathf.FloorToInt((oldVertices[i].x - min.x) / bucketStep);
            int y = Mathf.FloorToInt((oldVertices[i].y - min.y) / bucketStep);
            int z = Mathf.FloorToInt((oldVertices[i].z - min.z) / bucketStep);

            // Check to see if it's already been added
            if (buckets[x, y, z] == null)
                buckets[x, y, z] = new List<int>(); // Make buckets lazily

            bool found = false;
            for (int j = 0; j < buckets[x, y, z].Count; j++) {
                Vector3 to = newVertices[buckets[x, y, z][j]] - oldVertices[i];
                if (Vector3.SqrMagnitude(to) < threshold) {
                    old2new[i] = buckets[x, y, z][j];
                    found = true; // Skip to next old vertex if this one is already there
                    break;
                }
            }

            if (found)
                continue;

            // If not, add it
            newVertices[newSize] = oldVertices[i];
            // newSize is both the count of kept vertices and the next free slot, so kept vertices
            // stay in their original order.
            buckets[x, y, z].Add(newSize);
            old2new[i] = newSize;
            newSize++;
        }

        // Make new triangles
        int[] oldTris = mesh.triangles;
        int[] newTris = new int[oldTris.Length];
        for (int i = 0; i < oldTris.Length; i++) {
            // Triangles keep their count and winding and only point at the welded indices.
            newTris[i] = old2new[oldTris[i]];
        }

        Vector3[] finalVertices = new Vector3[newSize];
        for (int i = 0; i < newSize; i++)
            finalVertices[i] = newVertices[i];

        // Assign vertices and tris to the mesh
        mesh.Clear();
        // Vertices are assigned before triangles so that every remapped index is in range when the
        // triangles are set.
        mesh.vertices = finalVertices;
        mesh.triangles = newTris;
        NormalSolver.RecalculateNormals(mesh, 30);
        return mesh;
    }
}
