/*
 * Marks a surface GameObject with a friction preset value chosen in the Inspector.
 */
using static NWH.WheelController3D.WheelController;
using UnityEngine;

public class GroundType : MonoBehaviour
{
    public FrictionPreset.FrictionPresetEnum groundType; 
}
