// Stand-in for Unity's Mesh, CombineInstance and MeshFilter: plain, enough for the game's code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] int[] m_Triangles = new int[0];
        [SerializeField] Bounds m_Bounds;

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            m_Vertices = source.vertices;
            m_Normals = source.normals;
            m_Triangles = source.triangles;
            m_Bounds = source.m_Bounds;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = (int[])value.Clone(); }
        }

        public Bounds bounds => m_Bounds;

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            m_Bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in m_Vertices)
                m_Bounds.Encapsulate(v);
        }

        // One mesh from many, each moved by its matrix; the game merges them into one sub-mesh.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // mergeSubMeshes is ignored: the result always has one triangle list, unlike Unity,
            // where false keeps one sub-mesh per instance.
            List<Vector3> vs = new List<Vector3>(), ns = new List<Vector3>();
            List<int> ts = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null)
                    continue;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                int offset = vs.Count;
                foreach (Vector3 v in ci.mesh.m_Vertices)
                    vs.Add(m.MultiplyPoint3x4(v));
                if (ci.mesh.m_Normals.Length == ci.mesh.m_Vertices.Length)
                    foreach (Vector3 n in ci.mesh.m_Normals)
                        ns.Add(m.MultiplyVector(n).normalized);
                foreach (int t in ci.mesh.m_Triangles)
                    ts.Add(t + offset);
            }
            m_Vertices = vs.ToArray();
            m_Normals = ns.Count == vs.Count ? ns.ToArray() : new Vector3[0];
            m_Triangles = ts.ToArray();
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [SerializeField] bool instanced;

        // Reading mesh gives this filter its own copy of the shared mesh, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!instanced && sharedMesh != null)
                {
                    sharedMesh = new Mesh(sharedMesh);
                    instanced = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                instanced = true;
            }
        }
    }
}
