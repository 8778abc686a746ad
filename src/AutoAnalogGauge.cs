/*
 * Starts by spawning a new GameObject with a LineRenderer that draws one white, width-one segment
 * from the world origin to (1,1,1).
 */
using UnityEngine;

public class AutoAnalogGauge : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        DrawLine(Vector3.zero, Vector3.one, Color.white, 1f);
    }

    private void DrawLine(Vector3 start, Vector3 end, Color color, float width)
    {
        // Each call makes its own unparented object; nothing here keeps or removes it.
        var myLine = new GameObject();
        myLine.transform.position = start;
        myLine.AddComponent<LineRenderer>();
        var lr = myLine.GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        lr.startColor = color;
        lr.endColor = color;
        lr.startWidth = width;
        lr.endWidth = width;
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
    }
}
