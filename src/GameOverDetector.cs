/*
 * Every ScanFrequancy seconds, casts a short ray from this object. If the ray hits ScanLayers
 * while game-over checking is on and the engine is running, and the car's up axis is tilted more
 * than allowedAngle degrees from world up, it stops the engine and reports a rollover. The loop
 * starts only if Start finds current vehicle properties, and it does not end on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NWH.VehiclePhysics;

public class GameOverDetector : MonoBehaviour
{
    public float DistToGround = 0.3f; 
    public float ScanFrequancy = 0.1f;
    public float allowedAngle = 70;
   
    private VehicleController controller;
    RaycastHit tmpRaycastHit;
    public LayerMask ScanLayers;

    void Start()
    {
        if (GameManager.Instance.CurrentVehicleProperties != null)
        {
            controller = GameManager.Instance.CurrentVehicleProperties.ActiveVehicleController;
            StartCoroutine(RayLoop());
        }
    }

    IEnumerator RayLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(ScanFrequancy);
            if (isGrounded())
            {
                if (GameManager.Instance.GameOverOn)
                {
                    if (controller.engine.IsRunning)
                    {
                        if (VehicleAngle() > allowedAngle)
                        {
                            controller.engine.Stop();
                            GameManager.Instance.GameOver(GameOverCasesEnum.RolledOver);
                        }
                    }
                }
            }
                
        }
    }

    bool isGrounded()
    {
        // Swaps the Y and Z parts of forward and negates the new Z, so a level forward of (0,0,1)
        // becomes (0,1,0), straight up in world space.
        Vector3 dir = new Vector3(transform.forward.x, transform.forward.z, -transform.forward.y);
        return Physics.Raycast(transform.position,
            dir, out tmpRaycastHit, DistToGround, ScanLayers);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector3 dir = new Vector3(transform.forward.x,transform.forward.z, -transform.forward.y);
        Gizmos.DrawRay(transform.position, dir * DistToGround);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.1f);
    }

    float VehicleAngle()
    {
        // Measured against the reverse of gravity, so 0 is upright and 180 is upside down.
        return Vector3.Angle(controller.transform.up, -Physics.gravity.normalized);
    }
}
