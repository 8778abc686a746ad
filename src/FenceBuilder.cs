/*
 * Stores fence settings for the inspector: a point table (two by default), a parts prefab and a
 * reference width.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class FenceBuilder : MonoBehaviour
{
    [SerializeField]
    [TableList]
    Vector3[] m_Points = new Vector3[2];

    public int pointsCount
    {
        get { return m_Points.Length; }
    }

    [SerializeField]
    GameObject fencePartsPrefabs;

    GameObject[] fenceParts;

    [SerializeField]
    private float referenceWidth = 1f;
}
