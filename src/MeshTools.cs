/*
 * Adds an inspector button that recalculates this object's shared mesh normals using
 * smoothingAngle, 60 by default.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class MeshTools : MonoBehaviour
{
    [Button("RecalcNormals")]
    private void RecalcNormals()
    {
        NormalSolver.RecalculateNormals(GetComponent<MeshFilter>().sharedMesh, smoothingAngle);
    }

    public int smoothingAngle = 60;
}
