/*
 * After each scene load, copies the settings of that scene's own camera onto the camera captured
 * at Start, so one persistent camera keeps rendering across scenes. A scene camera is chosen when
 * it is tagged MainCamera and sits on a different GameObject from the kept camera. It is then
 * deactivated and CameraConfiguredEvent receives the kept camera. If no such camera is found,
 * nothing changes and the event is not raised.
 */
using UnityEngine;
using System;

public class CameraAdjuster : MonoBehaviour
{
    private Camera mainCamera;
    public Action<Camera> CameraConfiguredEvent;

    private void Start()
    {
        // Captured once, so later scene cameras that carry the MainCamera tag are compared against
        // this one rather than replacing it.
        mainCamera = Camera.main;
        SceneController.Instance.AfterSceneLoad += OnAfterSceneLoad;
    }

    private void OnAfterSceneLoad(SceneNamesEnum obj)
    {
        foreach (var varCamera in Camera.allCameras)
        {
            if (varCamera.tag.Equals("MainCamera")
                && varCamera.gameObject != mainCamera.gameObject)
            {
                mainCamera.targetTexture = varCamera.targetTexture;
                mainCamera.allowDynamicResolution = varCamera.allowDynamicResolution;
                mainCamera.allowHDR = varCamera.allowHDR;
                mainCamera.allowMSAA = varCamera.allowMSAA;
                mainCamera.aspect = varCamera.aspect;
                mainCamera.backgroundColor = varCamera.backgroundColor;
                mainCamera.cameraType = varCamera.cameraType;
                mainCamera.cullingMask = varCamera.cullingMask;
                mainCamera.clearFlags = varCamera.clearFlags;
                mainCamera.depth = varCamera.depth;
                mainCamera.farClipPlane = varCamera.farClipPlane;
                mainCamera.nearClipPlane = varCamera.nearClipPlane;
                mainCamera.useOcclusionCulling = varCamera.useOcclusionCulling;
                mainCamera.orthographic = varCamera.orthographic;
                mainCamera.renderingPath = varCamera.renderingPath;
                mainCamera.fieldOfView = varCamera.fieldOfView;
                mainCamera.usePhysicalProperties = varCamera.usePhysicalProperties;
                mainCamera.transform.position = varCamera.transform.position;
                mainCamera.transform.rotation = varCamera.transform.rotation;
                // Deactivated only after every value has been read from it, which leaves the kept
                // camera as the active renderer.
                varCamera.gameObject.SetActive(false);
                CameraConfiguredEvent?.Invoke(mainCamera);
                // Returning stops after the first match, so one load copies from at most one scene
                // camera.
                return;
            }
        }
    }
}
