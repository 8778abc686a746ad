using UnityEngine;

[ExecuteInEditMode]
public class TrackRoot : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake with every TrackSegmentsLoader on this object and its active children.
    /// </summary>
    [SerializeField] TrackSegmentsLoader[] loaders;

    void Awake()
    {
        loaders = GetComponentsInChildren<TrackSegmentsLoader>();
    }

    /// <summary>
    /// Passes the same index to each loader in the order they were found.
    /// </summary>
    public void LoadTrack(int trackIndex)
    {
        for(int i=0; i<loaders.Length; i++)
        {
            loaders[i].LoadTrack(trackIndex);
        }
    }
}
