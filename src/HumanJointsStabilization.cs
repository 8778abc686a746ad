/*
 * Enables projection once at Start on the CharacterJoints found under this object.
 */
using UnityEngine;

public class HumanJointsStabilization : MonoBehaviour
{
    void Start()
    {
        CharacterJoint[] joints = GetComponentsInChildren<CharacterJoint>();
        foreach (var joint in joints)
        {
            joint.enableProjection = true;
        }
    }

    private void Update()
    {
        
    }
}
