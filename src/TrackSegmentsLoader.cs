using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a track from its segment prefabs, one after another along z, as children.
/// </summary>
public class TrackSegmentsLoader : MonoBehaviour
{
    public TracksSegmentsScriptableObject TrackSegments;
    List<GameObject> loaded = new List<GameObject>();

    public void LoadTrack(int trackIndex)
    {
        // Replaces what was loaded before
        for (int i = 0; i < loaded.Count; i++)
        {
            Destroy(loaded[i]);
        }
        loaded.Clear();

        List<GameObject> segments = TrackSegments.tracksProps[trackIndex].segments;
        float length = TrackSegments.trackSegmentsLoaderProps.segmentLength;
        for (int i = 0; i < segments.Count; i++)
        {
            GameObject segment = Instantiate(segments[i], transform);
            segment.transform.localPosition = Vector3.forward * length * i;
            loaded.Add(segment);
        }
    }
}
