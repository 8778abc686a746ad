/*
 * Watches the spawned vehicle every frame and tracks jumps and flips. It detects airborne time
 * from GameManager's count of grounded wheels. It records jump length along world z, and it sums
 * world-space rotation about the x axis into back-flip and front-flip progress. Start has to pick
 * the flip templates from FlipList before a spawn starts the detection loop. Each spawn restarts
 * that loop on the new rigidbody. Events report each flip and jump update, and they report every
 * flip that was finished when the vehicle landed.
 */
using System.Collections.Generic;
using Sirenix.Serialization;
using Sirenix.OdinInspector;
using UnityEngine;
using System;
using System.Collections;

public class StuntDetector : MonoBehaviour
{
    [ReadOnly] public Jump JumpProps;
    public List<Flip> FlipList;

    Flip FrontFlip;
    Flip BackFlip;
    /// <summary>
    /// x stores the car's z position at takeoff. y serves as an airborne flag: 1 while in the air,
    /// 0 otherwise.
    /// </summary>
    Vector2 JumpPoint;
    public List<Flip> SavedFlips;
    GameManager gameManager;
    ActiveVehicleProperties carProps;
    Rigidbody rb;
    public event Action<Flip> FlipDetectEvent;
    public event Action<Flip> FlipDoneEvent;
    public event Action<Jump> JumpDetectEvent;
    void Start()
    {
        gameManager = GameManager.Instance;
        this.gameManager.Spawner.VehicleInstantiatedEvent += OnVehicleSpawned;
        SavedFlips = new List<Flip>();
        // If FlipList holds several entries with the same StuntName, the last one wins. A missing
        // entry leaves that flip null.
        for (int i = 0; i < FlipList.Count; i++)
        {
            if (FlipList[i].StuntName == StuntEnum.BackFlip)
            {
                this.BackFlip = FlipList[i];
            }
            if (FlipList[i].StuntName == StuntEnum.FrontFlip)
            {
                this.FrontFlip = FlipList[i];
            }
        }
    }

    IEnumerator StuntDetecting()
    {
        // Runs once per frame for the life of this object; each spawn stops the previous loop.
        while (true)
        {
            DetectJump();
            DetectFlip();
            yield return null;
        }
    }



    void OnVehicleSpawned(ActiveVehicleProperties props)
    {
        carProps = props;
        this.rb = carProps.ActiveVehicleController.vehicleRigidbody;
        StopAllCoroutines();
        StartCoroutine(StuntDetecting());
    }

    /// <summary>
    /// Airborne means no wheel is touching the ground. Without a GameManager this always reports
    /// grounded.
    /// </summary>
    bool JumpCheck()
    {
        if (gameManager && gameManager.WheelsGroundedCount == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The difference is cut to an int before Abs. For example, takeoff z 3.2 and current z 12.7
    /// give (int)9.5 = 9.
    /// </summary>
    int GetJumpDistance()
    {
        return Mathf.Abs((int)(carProps.CurrentCar.transform.position.z - JumpPoint.x));
    }

    void DetectJump()
    {
        if (JumpCheck())
        {
            // The first airborne frame only records the takeoff point. Later airborne frames
            // update the distance and raise JumpDetectEvent every frame.
            if (JumpPoint.y == 0)
            {
                JumpPoint.x = carProps.CurrentCar.transform.position.z;
                JumpPoint.y = 1;
            }
            else
            {
                JumpProps.JumpDistance = GetJumpDistance();
                JumpDetectEvent?.Invoke(JumpProps);
            }
        }
        else
        {
            // Runs once on landing. For example, a 9-unit jump with total 5 and max 7 leaves total
            // 14 and max 9. The event then carries JumpDistance 0.
            if (JumpPoint.y == 1)
            {
                JumpProps.TotalJumpDistance += JumpProps.JumpDistance;
                JumpProps.MaxJumpDistance = JumpProps.JumpDistance > JumpProps.MaxJumpDistance ? JumpProps.JumpDistance : JumpProps.MaxJumpDistance;
                JumpPoint.y = 0;
                JumpProps.JumpDistance = 0;
                JumpDetectEvent?.Invoke(JumpProps);
            }
        }
    }

    void DetectFlip()
    {
        if (JumpCheck())
        {
            // Angular velocity is in world space. Its direction must lie within the Precision cone
            // of the left axis (dot 0.8 by default). Zero spin normalizes to a zero vector and
            // adds nothing.
            if (Vector3.Dot(rb.angularVelocity.normalized, Vector3.left) >= BackFlip.Precision)
            {
                // Radians per second times frame time gives degrees turned this frame. For
                // example, 6 rad/s at 1/60 s is about 5.73°, so the default 320° takes about 56
                // frames.
                BackFlip.Progress += rb.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
            }

            if (Vector3.Dot(rb.angularVelocity.normalized, Vector3.right) >= FrontFlip.Precision)
            {
                FrontFlip.Progress += rb.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
            }

            if (BackFlip.Progress >= BackFlip.AngleThreshold)
            {
                BackFlip.IsDone = true;
                // Resetting Progress lets several full rotations in one jump each raise Count and
                // fire FlipDetectEvent again.
                BackFlip.Progress = 0;
                BackFlip.Count++;
                FlipDetectEvent?.Invoke(BackFlip);
            }

            if (FrontFlip.Progress >= FrontFlip.AngleThreshold)
            {
                FrontFlip.IsDone = true;
                FrontFlip.Progress = 0;
                FrontFlip.Count++;
                FlipDetectEvent?.Invoke(FrontFlip);
            }
        }
        else
        {
            // On landing a completed flip is reported and stored, then replaced by a fresh Flip
            // of the same name, Precision and AngleThreshold.
            if (BackFlip.IsDone)
            {
                FlipDoneEvent?.Invoke(BackFlip);
                SavedFlips.Add(BackFlip);
                // The stored Flip keeps its Count. The replacement starts at Count 0, so Count
                // covers only one airborne stretch.
                BackFlip = new Flip { StuntName = BackFlip.StuntName, Precision = BackFlip.Precision, AngleThreshold = BackFlip.AngleThreshold };
            }
            else
            {
                // A partial rotation is dropped on landing, so it never carries into the next
                // jump.
                BackFlip.Progress = 0;
            }

            if (FrontFlip.IsDone)
            {
                FlipDoneEvent?.Invoke(FrontFlip);
                SavedFlips.Add(FrontFlip);
                FrontFlip = new Flip { StuntName = FrontFlip.StuntName, Precision = FrontFlip.Precision, AngleThreshold = FrontFlip.AngleThreshold };
            }
            else
            {
                FrontFlip.Progress = 0;
            }
        }
    }

    [Serializable]
    public class Jump
    {
        public int TotalJumpDistance;
        public int JumpDistance;
        public int MaxJumpDistance;
    }

    [Serializable]
    public class Flip
    {
        public StuntEnum StuntName;
        public bool IsDone { get; set; }
        public int Count;
        public float Progress;
        public float Precision = 0.8f;
        public float AngleThreshold = 320;
    }
}
