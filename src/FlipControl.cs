/*
 * Applies torque about the car's right axis from vertical input once no wheel has touched the
 * ground for TimeLeftBeforeFlip seconds. Initialize must be called before Update because it
 * supplies the Rigidbody. The timer only counts down while the car is airborne with input, and it
 * refills whenever a wheel is grounded.
 */
using System;
using NWH.VehiclePhysics;
using UnityEngine;

[Serializable]
public class FlipControl
{
    public float TimeLeftBeforeFlip = 0.1f;
    public float FlipForce = 250;
    public bool EnableFlip = true;
    private float timer;
    private VehicleController carController;

    private Rigidbody rb;
    public bool FlipDisabler { get; set; }
    
    private VehicleController vc;
    private InputManager input;

    public void Initialize(VehicleController vc)
    {
        this.vc = vc;
        this.rb = vc.vehicleRigidbody;

        timer = TimeLeftBeforeFlip;
        rb.inertiaTensorRotation = Quaternion.identity;
    }

    public void Update()
    {
        if (input == null)
        {
            input = InputManager.Instance;
        }
        
        if (EnableFlip && input.VerticalInput != 0)
        {
            // Returning here also skips the timer refill below, so the timer is not reset on this
            // frame.
            if(FlipDisabler == true) return;
            
            if (GameManager.Instance.WheelsGroundedCount == 0)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    float flipTorque = input.VerticalInput * FlipForce;
                    
                    // Input is negated before it is applied, so positive input turns the car about
                    // the negative right axis.
                    rb.AddTorque(rb.transform.right * flipTorque * -1 * Time.deltaTime, ForceMode.Acceleration);
                }
            }
        }

        if (GameManager.Instance.WheelsGroundedCount > 0)
        {
            timer = TimeLeftBeforeFlip;
        }
    }
}
