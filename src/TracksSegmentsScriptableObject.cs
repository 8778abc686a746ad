/*
 * Asset holding track loader settings and a list of per-track properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class TracksSegmentsScriptableObject : ScriptableObject
{
    public TrackSegmentsLoaderProps trackSegmentsLoaderProps;
    public List<TrackProps> tracksProps;
}
