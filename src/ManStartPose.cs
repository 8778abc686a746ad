/*
 * Rewinds the Animation and samples it, so the object takes its start pose.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ManStartPose : MonoBehaviour
{
    [Button]
    void Start()
    {
        Animation anim = GetComponent<Animation>();
        anim.Rewind();
        anim.Sample();
    }
}
