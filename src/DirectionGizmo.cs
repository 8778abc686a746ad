using UnityEngine;

/// <summary>
/// Debug class
/// </summary>
public class DirectionGizmo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Logs the cosine to world forward every frame: 1 aligned, 0 sideways, -1 reversed.
        Debug.Log(Vector3.Dot(transform.forward, Vector3.forward));
    }
    void OnDrawGizmos()
    {
        Gizmos.color = new Color32(255, 180, 20, 170);
        // Draws from 1 to 2 units ahead of the object.
        Gizmos.DrawLine(transform.position + transform.forward, transform.position + transform.forward * 2);
    }
}
