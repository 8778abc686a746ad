/*
 * Keeps a bridge's start and end points in local space, exposed as world positions, plus its part
 * prefabs and plank width.
 */
using UnityEngine;

public class SuspensionBridge : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_Start = new Vector3(1, 0, -2);
    [SerializeField]
    private Vector3 m_End = new Vector3(1, 0, 2);

    public Vector3 startPosition
    {
        get { return transform.TransformPoint(m_Start); }
        // Stored points are local, so the endpoints move and rotate with the object.
        set { m_Start = transform.InverseTransformPoint(value); }
    }

    public Vector3 endPosition
    {
        get { return transform.TransformPoint(m_End); }
        set { m_End = transform.InverseTransformPoint(value); }
    }

    [SerializeField]
    GameObject bridgePartsPrefabs;
    [SerializeField]
    GameObject bridgeStartPartPrefab;
    [SerializeField]
    GameObject bridgeEndPartPrefab;

    [SerializeField]
    private float plankWidth = 1f;
}
