// Stand-in for Unity's Camera: plain, enough for the game's code to run. It holds its settings and projects points.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1
    }

    public enum CameraType
    {
        Game = 1
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public bool allowDynamicResolution;
        public bool allowHDR = true;
        public bool allowMSAA = true;
        public CameraType cameraType = CameraType.Game;
        public bool useOcclusionCulling = true;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public bool usePhysicalProperties;

        /// <summary>
        /// Always 1920 by 1080 here, unlike Unity, where these give the size the camera really
        /// renders to.
        /// </summary>
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.LiveComponents<Camera>())
                    if (c.enabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public static Camera[] allCameras => Object.LiveComponents<Camera>().FindAll(c => c.enabled).ToArray();

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            if (halfHeight == 0f)
                halfHeight = 1e-6f;
            return new Vector3(p.x / (halfHeight * aspect) * 0.5f + 0.5f, p.y / halfHeight * 0.5f + 0.5f, p.z);
        }
    }
}
