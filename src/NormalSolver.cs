using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Normals with a smoothing angle: faces meeting at a vertex position within the angle share an
/// averaged normal. A vertex on a sharper edge is split, so each side keeps its own normal.
/// </summary>
public static class NormalSolver
{
    public static void RecalculateNormals(Mesh mesh, float angle)
    {
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        float cosLimit = Mathf.Cos(angle * Mathf.Deg2Rad) - 0.0001f;

        // Face normals, as long as twice the face area, so bigger faces weigh more
        Vector3[] faceNormals = new Vector3[triangles.Length / 3];
        for (int f = 0; f < faceNormals.Length; f++)
        {
            Vector3 a = vertices[triangles[f * 3]];
            faceNormals[f] = Vector3.Cross(vertices[triangles[f * 3 + 1]] - a, vertices[triangles[f * 3 + 2]] - a);
        }

        // Faces around each vertex position
        var facesAt = new Dictionary<(float, float, float), List<int>>();
        for (int i = 0; i < triangles.Length; i++)
        {
            Vector3 p = vertices[triangles[i]];
            if (!facesAt.TryGetValue((p.x, p.y, p.z), out List<int> faces))
            {
                faces = new List<int>();
                facesAt.Add((p.x, p.y, p.z), faces);
            }
            faces.Add(i / 3);
        }

        List<Vector3> newVertices = new List<Vector3>(vertices);
        List<Vector3> normals = new List<Vector3>(new Vector3[vertices.Length]);
        List<int>[] copies = new List<int>[vertices.Length];
        for (int i = 0; i < triangles.Length; i++)
        {
            Vector3 p = vertices[triangles[i]];
            Vector3 own = faceNormals[i / 3].normalized;
            Vector3 sum = Vector3.zero;
            foreach (int f in facesAt[(p.x, p.y, p.z)])
            {
                if (Vector3.Dot(own, faceNormals[f].normalized) >= cosLimit)
                    sum += faceNormals[f];
            }
            Vector3 normal = sum.normalized;

            // First corner of a vertex sets its normal; a corner wanting another one gets a copy
            int v = triangles[i];
            if (copies[v] == null)
            {
                copies[v] = new List<int> { v };
                normals[v] = normal;
                continue;
            }
            int k = copies[v].FindIndex(c => normals[c] == normal);
            int index = k < 0 ? newVertices.Count : copies[v][k];
            if (k < 0)
            {
                newVertices.Add(vertices[v]);
                normals.Add(normal);
                copies[v].Add(index);
            }
            triangles[i] = index;
        }

        if (newVertices.Count > vertices.Length)
        {
            mesh.vertices = newVertices.ToArray();
            mesh.triangles = triangles;
        }
        mesh.normals = normals.ToArray();
    }
}
