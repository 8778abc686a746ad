using System;

/// <summary>
/// Distances reached on one track. A value type: DataController writes changed copies back.
/// </summary>
[Serializable]
public struct TrackSave
{
    public float maxDistance;
    public float lastDistance;
}
