/*
 * Moves the main camera to follow a connected target transform and widens the view by sliding the
 * camera along x as the tracked vehicle speeds up. ConnectWithTarget stores the offset and the
 * resting x, then switches the state to FollowTheTarget. FixedUpdate eases y and z toward the
 * target plus that offset, while Update drives x between the resting x and MaxZoom through a 0–1
 * timer. Both loops act only in FollowTheTarget, and losing the target in FixedUpdate drops the
 * state to None.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraManager : MonoBehaviour
{
    public float SmoothZSpeed = 5.0f;
    public float SmoothYSpeed = 3.0f;
    public float MaxZoom = 36f;
    public float ZoomSpeed = 0.025f;
    public float ZoomReturnSpeed = 0.25f;
    public float TargetSpeedToActivateZoom = 5f;

    Transform target;
    public CameraStateEnum CameraState;

    Vector3 offset;
    float MinZoom;
    float prevTargetSpeed;
    float timer;

    InputManager input;

    /// <summary>
    /// Viewport coordinates run 0–1 across the screen, and the 0.1 margin also counts points just
    /// past the edges, so x = 1.05 is still visible. The z ≥ -0.1 test admits points slightly
    /// behind the camera plane.
    /// </summary>
    public bool IsVisibleFromCamera(Vector3 objPos)
    {
        Vector3 screenpoint = Camera.main.WorldToViewportPoint(objPos);
        return screenpoint.z >= -0.1f && screenpoint.x >= -0.1f && screenpoint.x <= 1.1f && screenpoint.y >= -0.1f && screenpoint.y <= 1.1f;
    }

    /// <summary>
    /// Without a SceneController, matches the active scene's name against every enum name, ignoring
    /// case. Returns null when nothing matches, and the last match wins.
    /// </summary>
    SceneNamesEnum? GetCurrentScene()
    {
        SceneNamesEnum? sceneEnumName = null;

        if (SceneController.Instance != null)
        {
            sceneEnumName = SceneController.Instance.CurrentScene;
        }
        else
        {
            string currentSceneName = SceneManager.GetActiveScene().name;
            SceneNamesEnum[] sceneNames = (SceneNamesEnum[])System.Enum.GetValues(typeof(SceneNamesEnum));

            foreach (SceneNamesEnum sceneName in sceneNames)
            {
                if (currentSceneName.ToLower().Equals(sceneName.ToString().ToLower())) // IgnoreCase
                {
                    sceneEnumName = sceneName;
                }
            }
        }
        return sceneEnumName;
    }

    void Start()
    {
        if (SceneController.Instance == null) return;

        SceneController.Instance.SceneLoadingEvent += OnSceneLoading;
        SceneController.Instance.BeforeSceneUnload += OnBeforeSceneUnload;
        SceneController.Instance.AfterSceneLoad += OnAfterSceneLoad;
    }

    private void OnAfterSceneLoad(SceneNamesEnum name)
    {
    }

    private void OnBeforeSceneUnload(SceneNamesEnum name)
    {
    }

    IEnumerator OnSceneLoading(SceneNamesEnum name)
    {
        yield return null;
    }

    public void ConnectWithTarget(Transform target)
    {
        this.target = target;
        // Offset and MinZoom are both read when the target is connected, so the zoom always
        // returns to the x the camera had at that moment.
        offset = transform.position - target.position;

        CameraState = CameraStateEnum.FollowTheTarget;

        MinZoom = transform.position.x;
    }

    public void DisconnectFromTarget()
    {
        CameraState = CameraStateEnum.None;
    }

    void FixedUpdate()
    {
        switch (CameraState)
        {
            case CameraStateEnum.FollowTheTarget:
                if (target)
                {
                    Vector3 v3 = target.position + offset;

                    // x is kept as it is so that the zoom set in Update is not overwritten here.
                    v3.x = transform.position.x;
                    v3.y = Mathf.Lerp(transform.position.y, v3.y, SmoothYSpeed * Time.deltaTime);
                    v3.z = Mathf.Lerp(transform.position.z, v3.z, SmoothZSpeed * Time.deltaTime);

                    Camera.main.transform.position = v3;
                }
                else
                {
                    // A destroyed target compares as null in Unity, so following stops rather than
                    // reading a dead transform.
                    DisconnectFromTarget();
                }
                break;
        }
    }
    private void Update()
    {
        switch (CameraState)
        {
            case CameraStateEnum.FollowTheTarget:
                if (target)
                {
                    float speed = GameManager.Instance.CurrentVehicleProperties.ActiveVehicleController.Speed;
                    float cameraPosX = transform.position.x;

                    if (input == null)
                    {
                        input = InputManager.Instance;
                    }

                    // The timer grows only while there is vertical input and the speed is both
                    // rising and above the threshold. For example, speed 20, ZoomSpeed 0.025 and a
                    // 0.016 s frame add 0.008, about 125 frames from 0 to 1.
                    if (input.VerticalInput != 0 && speed > prevTargetSpeed && speed > TargetSpeedToActivateZoom)
                    {
                        timer += Time.deltaTime * speed * ZoomSpeed;
                        timer = Mathf.Clamp01(timer);
                        cameraPosX = Mathf.Lerp(MinZoom, MaxZoom, timer);
                    }

                    // Here the timer shrinks without a clamp. Lerp clamps its t, so x rests at
                    // MinZoom, and the next zoom step's Clamp01 lifts a negative timer back to 0.
                    if (speed < TargetSpeedToActivateZoom)
                    {
                        timer -= Time.deltaTime * ZoomReturnSpeed;
                        cameraPosX = Mathf.Lerp(MinZoom, MaxZoom, timer);
                    }

                    Camera.main.transform.position = new Vector3(cameraPosX,
                    Camera.main.transform.position.y,
                    Camera.main.transform.position.z);

                    prevTargetSpeed = speed;
                }
                break;
        }
    }
}
