using UnityEngine;

/// <summary>
/// Something that reacts when a SleepyRidgidbodyParent is hit.
/// </summary>
public interface ICollisionAction
{
    void OnCollision(Collider collider);
}
