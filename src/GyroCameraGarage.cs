/*
 * Sways the main camera with the device's gyroscope rotation rate, shifting its local position and
 * rotation within limits around a base pose and easing them back toward that pose. The
 * CameraAdjuster's configured event supplies the camera and the base pose, and only then is the
 * gyroscope switched on; until that happens Update and LateUpdate return early. Update adds
 * rotation rate to currentPosition and currentRotation, clamps them and writes them to the camera.
 * LateUpdate then lerps those same fields toward the base, so the pull back only appears at the
 * next Update's write.
 */
using UnityEngine;

public class GyroCameraGarage : MonoBehaviour
    {
        public float RotYSpeed = 2f;

        public float RotXSpeed = 2f;

        public float PosZSpeed = 3f;

        public float PosYSpeed = 2f;

        /// <summary>
        /// Per-second rate of the pull back to base; with 0.5 at 60 fps each frame closes about
        /// 0.83% of the remaining gap.
        /// </summary>
        public float ReturnSpeed = 0.5f;

        /// <summary>
        /// Largest offset in degrees, per axis, that the rotation may drift from baseRot.
        /// </summary>
        public float RotationLimit = 2f;

        /// <summary>
        /// Largest offset in local units, per axis, that the position may drift from basePos.
        /// </summary>
        public float PositionLimit = 5f;


        private bool gyroEnabled;
        private Gyroscope gyro;

        private Vector3 baseRot;
        private Vector3 basePos;
    
        /// <summary>
        /// The pose is accumulated here rather than read back from the transform, so the clamps and
        /// the return lerp work on plain Euler and position values.
        /// </summary>
        private Vector3 currentRotation;
        private Vector3 currentPosition;

        private CameraAdjuster adjuster;
        private Camera mainCamera;

        private void OnEnable()
        {
            adjuster = Camera.main.GetComponent<CameraAdjuster>();
            // The handler runs whenever the camera is configured, and each run resets the base
            // pose and the accumulated pose.
            adjuster.CameraConfiguredEvent += OnCameraConfigured;
        }

        private void OnCameraConfigured(Camera obj)
        {
            mainCamera = obj;
            // All clamps and the return lerp are measured from the camera's pose at configuration
            // time.
            baseRot = mainCamera.transform.localRotation.eulerAngles;
            basePos = mainCamera.transform.localPosition;
            currentPosition = basePos;
            currentRotation = baseRot;
            gyroEnabled = EnableGyro();
        }

        private void OnDisable() {
            if (adjuster) {
                adjuster.CameraConfiguredEvent -= OnCameraConfigured;
            }
            
        }

        private bool EnableGyro()
        {
            if (SystemInfo.supportsGyroscope)
            {
                gyro = Input.gyro;
                gyro.enabled = true;
    
                return true;
            }
            return false;
        }

        private void Update()
        {
            if (!gyroEnabled)
            {
                return;
            }
    
            ChagePosition();
            ChangeRotation();
        }

        private void ChagePosition()
        {
            // The y rate moves the camera along local z, and the x rate moves it along y with the
            // sign flipped; e.g. a y rate of 1 at 60 fps with PosZSpeed 3 adds 0.05 to z.
            currentPosition.z += Input.gyro.rotationRateUnbiased.y * Time.deltaTime * PosZSpeed; 
            currentPosition.y += -Input.gyro.rotationRateUnbiased.x * Time.deltaTime * PosYSpeed;
    
            // Each axis is kept within PositionLimit of the base, e.g. base z 0 with limit 5 keeps
            // z in -5..5.
            currentPosition.z = Mathf.Clamp(currentPosition.z, basePos.z - PositionLimit, basePos.z + PositionLimit);
            currentPosition.y = Mathf.Clamp(currentPosition.y, basePos.y - PositionLimit, basePos.y + PositionLimit);
    
            mainCamera.transform.localPosition = currentPosition;
        }

        private void ChangeRotation()
        {
            // The same y rate also yaws the camera, with the opposite sign to its z movement.
            currentRotation.y += -Input.gyro.rotationRateUnbiased.y * Time.deltaTime * RotYSpeed;
            currentRotation.x +=  -Input.gyro.rotationRateUnbiased.x * Time.deltaTime * RotXSpeed;
    
            // Raw Euler values are clamped against baseRot ± RotationLimit on each axis.
            currentRotation.y = Mathf.Clamp(currentRotation.y, baseRot.y - RotationLimit, baseRot.y + RotationLimit);
            currentRotation.x = Mathf.Clamp(currentRotation.x, baseRot.x - RotationLimit, baseRot.x + RotationLimit);
    
            mainCamera.transform.localRotation = Quaternion.Euler(currentRotation);
        }
    
        private void LateUpdate()
        {
            if 	(!gyroEnabled)
            {
                return;
            }
        
            // Each frame the stored pose moves the fraction deltaTime*ReturnSpeed of the way back
            // to base.
            currentRotation = Vector3.Lerp(currentRotation, baseRot, Time.deltaTime * ReturnSpeed);
            currentPosition = Vector3.Lerp(currentPosition, basePos, Time.deltaTime * ReturnSpeed);
        }
}
