/*
 * Each physics step, switches this wheel's friction preset to the one named by a GroundType
 * component on the collider under the wheel; surfaces without a GroundType leave the preset
 * unchanged.
 */
using UnityEngine;
using NWH.WheelController3D;


public class GroundTypeDetector : MonoBehaviour
{
    private WheelController wheelController;

    private void Start()
    {
        wheelController = GetComponent<WheelController>();
    }

    void FixedUpdate()
    {
        if (wheelController != null && wheelController.isGrounded && wheelController.wheelHit != null && wheelController.wheelHit.collider != null)
        {
            GroundType groundType = wheelController.wheelHit.collider.GetComponent<GroundType>();
            if (groundType != null)
                wheelController.SetActiveFrictionPreset(groundType.groundType);
        }
    }

}
