/*
 * Pushes fog settings, five directional colours and a rotation into global shader properties.
 * Every shader that reads these names picks up the same values. It runs in edit mode too, but
 * Start applies the values only once. Inspector changes take effect only after
 * UpdateGlobalProperties is called again.
 */
using UnityEngine;


[ExecuteInEditMode]
public class TrackStyle : MonoBehaviour
{
    public Color fogColorNear = Color.white;
    public Color fogColorFar = Color.white;
    public float fogStraight = 1f;

    [Space(20f)]
    public Color colorFront = Color.white;
    public Color colorBack = Color.white;
    public Color colorLeft = Color.white;
    public Color colorRight = Color.white;
    public Color colorTop = Color.white;

    [Range(0f,360f)]
    public float colorBoxRotation = 90f;



    void Start()
    {
        UpdateGlobalProperties();
    }

    /// <summary>
    /// fogStraight is sent as _FogStrength. The rotation is sent as the raw 0–360 value, with no
    /// conversion.
    /// </summary>
    public void UpdateGlobalProperties()
    {
        Shader.SetGlobalColor("_FogColorNear", fogColorNear);
        Shader.SetGlobalColor("_FogColorFar", fogColorFar);
        Shader.SetGlobalFloat("_FogStrength", fogStraight);

        Shader.SetGlobalColor("_ColorFront", colorFront);
        Shader.SetGlobalColor("_ColorBack", colorBack);
        Shader.SetGlobalColor("_ColorLeft", colorLeft);
        Shader.SetGlobalColor("_ColorRight", colorRight);
        Shader.SetGlobalColor("_ColorTop", colorTop);
        Shader.SetGlobalFloat("_Rotation", colorBoxRotation);
        
    }

}
