using System;

/// <summary>
/// Settings of the segment loaders.
/// </summary>
[Serializable]
public class TrackSegmentsLoaderProps
{
    /// <summary>
    /// Distance along z from one segment to the next.
    /// </summary>
    public float segmentLength = 50;
}
