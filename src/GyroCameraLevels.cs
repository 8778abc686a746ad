/*
 * Adds a gyroscope-driven parallax to the main camera. After the camera adjuster reports the
 * configured camera, it enables the gyro if the device has one and turns the camera's local
 * rotation around its configured base by the device's rotation rate. After game over it also moves
 * the local position on Y and Z around the position held at that moment. Update integrates and
 * applies the offsets within fixed limits. LateUpdate then eases the stored values back toward
 * their bases, and the next Update applies the eased values.
 */
using UnityEngine;

public class GyroCameraLevels : MonoBehaviour
{
    public float RotYSpeed = 2f;
    public float RotXSpeed = 2f;
    public float PosZSpeed = 3f;
    public float PosYSpeed = 2f;
    public float ReturnSpeed = 0.5f;
    public float RotationLimit = 2f;
    public float PositionLimit = 5f;
    private bool gyroEnabled;
    private Gyroscope gyro;
    private Vector3 baseRot;
    private Vector3 basePos;
    private Vector3 currentRotation;
    private Vector3 currentPosition;
    private CameraAdjuster adjuster;
    private Camera mainCamera;
    private bool gameOver;
    /// <summary>
    /// Without a SceneController nothing subscribes, so gyroEnabled stays false and both update
    /// methods return at once.
    /// </summary>
    private void OnEnable()
    {
        if (SceneController.Instance == null)
        {
            return;
        }

        adjuster = Camera.main.GetComponent<CameraAdjuster>();
        adjuster.CameraConfiguredEvent += OnCameraConfigured;
        GameManager.Instance.GameOverEvent += OnGameOver;
    }

    private void OnCameraConfigured(Camera obj)
    {
        mainCamera = obj;
        // Base angles come from eulerAngles, so each is in the 0 to 360 range, and the clamps work
        // around those values.
        baseRot = mainCamera.transform.localRotation.eulerAngles;
        currentRotation = baseRot;
        gyroEnabled = EnableGyro();
    }

    private void OnGameOver(GameOverCasesEnum gameOverCase)
    {
        // The camera's position at game over becomes the centre that later movement is clamped and
        // eased around.
        basePos = mainCamera.transform.localPosition;
        currentPosition = basePos;
        gameOver = true;
    }

    private void OnDisable()
    {
        if (SceneController.Instance == null)
        {
            return ;
        }
        adjuster.CameraConfiguredEvent -= OnCameraConfigured;
        GameManager.Instance.GameOverEvent -= OnGameOver;
    }

    bool EnableGyro()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
            return true;
        }

        return false;
    }

    void Update()
    {
        if (gyroEnabled == false)
        {
            return;
        }

        if (gameOver)
        {
            ChangePosition();
        }

        ChangeRotation();
    }

    private void ChangePosition()
    {
        // The rotation rate in rad/s times the frame time gives the step; for example, a rate of
        // 1, a deltaTime of 0.02 and a PosZSpeed of 3 move the camera 0.06 units that frame.
        currentPosition.z += Input.gyro.rotationRateUnbiased.y * Time.deltaTime * PosZSpeed;
        currentPosition.y += -Input.gyro.rotationRateUnbiased.x * Time.deltaTime * PosYSpeed;
        // Keeps each axis within PositionLimit of the base, so 5 allows basePos.z - 5 to basePos.z
        // + 5.
        currentPosition.z = Mathf.Clamp(currentPosition.z, basePos.z - PositionLimit, basePos.z + PositionLimit);
        currentPosition.y = Mathf.Clamp(currentPosition.y, basePos.y - PositionLimit, basePos.y + PositionLimit);
        mainCamera.transform.localPosition = currentPosition;
    }

    private void ChangeRotation()
    {
        currentRotation.y += -Input.gyro.rotationRateUnbiased.y * Time.deltaTime * RotYSpeed;
        currentRotation.x += -Input.gyro.rotationRateUnbiased.x * Time.deltaTime * RotXSpeed;

        // With a RotationLimit of 2 and a base yaw of 90, the yaw stays between 88 and 92 degrees.
        currentRotation.y = Mathf.Clamp(currentRotation.y, baseRot.y - RotationLimit, baseRot.y + RotationLimit);
        currentRotation.x = Mathf.Clamp(currentRotation.x, baseRot.x - RotationLimit, baseRot.x + RotationLimit);
        mainCamera.transform.localRotation = Quaternion.Euler(currentRotation);
    }

    private void LateUpdate()
    {
        if (gyroEnabled == false)
        {
            return;
        }
        // The fraction is deltaTime times ReturnSpeed; at 0.016 s and 0.5, about 0.8% of the gap
        // to the base closes per frame, so this pull competes with the gyro input.
        currentRotation = Vector3.Lerp(currentRotation, baseRot, Time.deltaTime * ReturnSpeed);
        if (gameOver)
        {
            currentPosition = Vector3.Lerp(currentPosition, basePos, Time.deltaTime * ReturnSpeed);
        }
    }
}
