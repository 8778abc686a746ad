using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One track: its segment prefabs in order.
/// </summary>
[Serializable]
public class TrackProps
{
    public List<GameObject> segments = new List<GameObject>();
}
