// Stand-in for Unity's Renderer, MeshRenderer, LineRenderer, Material, Shader and textures: plain, enough for the game's
// code to run. Nothing is drawn; materials hold named colours and floats, the shader its globals.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material { set { sharedMaterial = value; } }

        // The world box around the mesh of this object's MeshFilter.
        public Bounds bounds
        {
            get
            {
                // Only a MeshFilter mesh counts, so a LineRenderer gets an empty box at its
                // position, unlike Unity, which bounds its line points.
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds b = new Bounds(transform.position, Vector3.zero);
                if (filter == null || filter.sharedMesh == null)
                    return b;
                Bounds local = filter.sharedMesh.bounds;
                b.center = transform.TransformPoint(local.min);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? local.max.x : local.min.x,
                        (i & 2) != 0 ? local.max.y : local.min.y, (i & 4) != 0 ? local.max.z : local.min.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
        public float endWidth = 1f;
        [SerializeField] Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default(Color);
        public void SetColor(string name, Color value) { colors[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
        static Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        public static Shader Find(string name)
        {
            // Any name gives a shader, made on the first request, unlike Unity, where Shader.Find
            // gives null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader shader))
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static void SetGlobalColor(string name, Color value) { globalColors[name] = value; }
        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class RenderTexture : Texture
    {
    }
}
