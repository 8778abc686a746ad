using UnityEngine;

/// <summary>
/// Stunt rewards fomula - multiple with stunt properties
/// </summary>
[System.Serializable]
public class StuntRewards
{
    /// <summary>
    /// Coins per unit of total jump distance. FlipValue is coins per flip.
    /// </summary>
    public float JumpValue = 0.5f;
    public int FlipValue = 100;
}
