using UnityEngine;

/// <summary>
/// Could be used for optimizations - check if a game object is visible for camera
/// </summary>
public static class RendererExtensions
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        // Tests the renderer's world AABB against the camera frustum planes, so occluded objects
        // still count as visible.
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), renderer.bounds);
    }
}
