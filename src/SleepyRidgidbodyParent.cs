/*
 * Controls a group of breakable SleepyRigidbody pieces. Once per second in play mode, it keeps the
 * pieces within cullDistance of the car active and puts the others to sleep and deactivates them.
 * A rigidbody on a collisionMask layer that enters this trigger at or above velosityThreshold
 * fires a single action, after an optional delay. The action wakes every piece, notifies each
 * ICollisionAction child, and disables the non-trigger colliders. The serialized arrays are read
 * as given; this class never fills them.
 */
using System;
using System.Collections;
using Unity.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class SleepyRidgidbodyParent : MonoBehaviour
{
    [SerializeField] [Range(0, 10)]
    float velosityThreshold;

    /// <summary>
    /// At 0.01 or below, the action runs in the same trigger call instead of in a coroutine.
    /// </summary>
    [SerializeField] [Range(0, 10)] float delay;
    [SerializeField] float cullDistance = 30;
    /// <summary>
    /// True while a delayed action is pending, which blocks further triggers until it has run.
    /// </summary>
    bool waiting;
    bool destroyed;
    float frustumFactor = 6;
    /// <summary>
    /// Seconds between two distance passes over the pieces.
    /// </summary>
    float checkDelay = 1f;
    float timeSinceLastCalled;

    [SerializeField] LayerMask collisionMask;
    ICollisionAction[] collisionActions;

    [SerializeField] [ReadOnly] MeshRenderer[] meshRenderers;
    [SerializeField] [ReadOnly] Collider[] colliders;

    [SerializeField] [ReadOnly] SleepyRigidbody[] speepyChilds;

    [ExecuteInEditMode]
    void Start()
    {
        collisionActions = GetComponentsInChildren<ICollisionAction>();
    }

    void Update()
    {
        // Because the accumulator resets to 0, any overshoot is lost; at 60 fps a pass runs about
        // every 61 frames.
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled > checkDelay && Application.isPlaying)
        {
            for (int i = 0; i < speepyChilds.Length; i++)
            {
                // With no GameManager or no car, every piece counts as near and stays active.
                bool isNear = IsNear(speepyChilds[i].transform.position);
                if (!isNear)
                {
                    // Distant pieces are put to sleep before being deactivated; near pieces are
                    // reactivated as they were, without waking them.
                    speepyChilds[i].Sleep();
                }

                speepyChilds[i].gameObject.SetActive(isNear);
            }

            timeSinceLastCalled = 0;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // A collider without an attached rigidbody is ignored. The mask test passes only when the
        // collider's layer bit is already set in collisionMask.
        if (!destroyed && !waiting && collider.attachedRigidbody != null && Vector3.Magnitude(collider.attachedRigidbody.velocity) >= velosityThreshold &&
            collisionMask == (collisionMask | (1 << collider.gameObject.layer)))
        {
            // Delays at or below 0.01 run at once; longer delays run through DelayAction.
            if (delay > 0.01f)
            {
                StartCoroutine(DelayAction(() => { OnCollisionAction(collider); }, delay));
            }
            else
            {
                OnCollisionAction(collider);
            }
        }
    }

    private void OnCollisionAction(Collider collider)
    {
        // Set first so later triggers are ignored.
        destroyed = true;
        for (int i = 0; i < speepyChilds.Length; i++)
        {
            // Pieces already destroyed are skipped.
            if (speepyChilds[i])
                speepyChilds[i].Wakeup(collider);
        }

        for (int i = 0; i < collisionActions.Length; i++)
        {
            collisionActions[i].OnCollision(collider);
        }

        // Trigger colliders stay enabled, because only the solid ones are switched off.
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].isTrigger)
            {
                colliders[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Clears waiting only after the action has run.
    /// </summary>
    IEnumerator DelayAction(Action action, float delay)
    {
        waiting = true;
        yield return new WaitForSeconds(delay);
        action.Invoke();
        waiting = false;
    }

    /// <summary>
    /// True only for points strictly inside the camera's pixel rectangle; edge pixels and negative
    /// coordinates count as outside.
    /// </summary>
    bool IsInFrustum(Vector2 screenPos)
    {
        return screenPos.x > 0 && screenPos.x < Camera.main.pixelWidth && screenPos.y > 0 &&
            screenPos.y < Camera.main.pixelHeight;
    }

    /// <summary>
    /// Strictly less than, so with a cullDistance of 30 a piece exactly 30 units away counts as
    /// far.
    /// </summary>
    bool IsNear(Vector3 position)
    {
        if (GameManager.Instance != null &&
            GameManager.Instance.CurrentVehicleProperties != null)
        {
            return Vector3.Distance(position,
                GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform.position) < cullDistance;
        }
        else
        {
            return true;
        }
    }
}
