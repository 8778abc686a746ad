/*
 * Only holds inspector-set data: a track renderer, ruler, normalized 0–1 position, distance and
 * layer mask.
 */
using UnityEngine;

public class PositionOnTrack : MonoBehaviour
{
    [SerializeField] public MeshRenderer trackMeshRenderer;
    [SerializeField] public Ruler ruler;
    [Range(0f, 1f)] public float positionOnTrack;
    [SerializeField] public float distance;
    [SerializeField] public LayerMask layerMask;
}
