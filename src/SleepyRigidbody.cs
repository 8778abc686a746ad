/*
 * A breakable piece that is held still until woken. In the inspector, FindRigidbody caches the
 * rigidbody and colliders and applies Sleep. With cull set, Sleep turns off gravity and the
 * colliders and sleeps the body. Without cull, it freezes every axis and keeps the colliders on.
 * Wakeup runs only once: it enables the colliders, clears the constraints and turns gravity on,
 * and with warningDestroy set it raises drag after finalDestroyDelay.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[ExecuteInEditMode]
public class SleepyRigidbody : MonoBehaviour
{
    [SerializeField] [ReadOnly] Rigidbody rb;
    /// <summary>
    /// Makes Wakeup one-shot.
    /// </summary>
    bool destroyed;
    RigidbodyConstraints constraints;
    bool useGravity;
    /// <summary>
    /// Chooses between the two Sleep modes: disabling the colliders or freezing the constraints.
    /// </summary>
    [SerializeField] bool cull = true;
    [SerializeField] [ReadOnly] Collider[] colliders;

    [SerializeField] bool warningDestroy;

    /// <summary>
    /// Shown in the inspector only when warningDestroy is ticked.
    /// </summary>
    [ShowIf("warningDestroy", true)] [SerializeField]
    float finalDestroyDelay = 2f;

    [Button]
    public void FindRigidbody()
    {
        rb = GetComponent<Rigidbody>();
        colliders = GetComponents<Collider>();
        // Falls back to child colliders when the object has none of its own.
        if (colliders == null || colliders.Length == 0)
        {
            colliders = GetComponentsInChildren<Collider>();
        }

        // Applied immediately so the state seen in the editor matches the state at runtime.
        Sleep();
    }

    [ExecuteInEditMode]
    private void Awake()
    {
        // Finds rb here when FindRigidbody has not been pressed yet.
        if (rb == null)
            rb = GetComponent<Rigidbody>();
        rb.Sleep();

        // Looks up colliders only when the serialized array is empty, checking the object's own
        // colliders before its children's.
        if (colliders == null || colliders.Length == 0)
        {
            colliders = GetComponents<Collider>();
        }

        if (colliders == null || colliders.Length == 0)
        {
            colliders = GetComponentsInChildren<Collider>();
        }
    }

    public void Wakeup(Collider otherCollider)
    {
        if (!destroyed)
        {
            foreach (var collider in colliders)
            {
                collider.enabled = true;
            }

            destroyed = true;
            // Clears all constraints, including the full freeze set by the non-cull Sleep mode.
            rb.constraints = RigidbodyConstraints.None;
            rb.useGravity = true;
            if (warningDestroy)
            {
                StartCoroutine(FinalDestroy());
            }
        }
    }

    public void Sleep()
    {
        if (rb != null)
        {
            // Cull mode turns the colliders off, so the culled piece cannot collide.
            if (cull)
            {
                useGravity = rb.useGravity;

                rb.constraints = RigidbodyConstraints.None;
                rb.useGravity = false;
                foreach (var collider in colliders)
                {
                    collider.enabled = false;
                }

                rb.Sleep();
            }
            else
            {
                // Non-cull mode keeps the colliders solid but locks every position and rotation
                // axis.
                rb.constraints =
                    RigidbodyConstraints.FreezePositionX |
                    RigidbodyConstraints.FreezePositionY |
                    RigidbodyConstraints.FreezePositionZ |
                    RigidbodyConstraints.FreezeRotationX |
                    RigidbodyConstraints.FreezeRotationY |
                    RigidbodyConstraints.FreezeRotationZ
                    ;
                rb.useGravity = false;
                foreach (var collider in colliders)
                {
                    collider.enabled = true;
                }

                rb.Sleep();
            }
        }
    }

    IEnumerator FinalDestroy()
    {
        yield return new WaitForSeconds(finalDestroyDelay);
        // Sets drag to 1 after the delay, which slows the piece's linear motion.
        rb.drag = 1;
    }
}
