using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of denominations that spawn coins on level - consumable items or currencies
/// </summary>
[System.Serializable]
public class Denomination
{
    public ConsumableItemsEnum denomination; // this is a list property - this values determines which denomination are currnecies and if the given currency leads to a consumable item
    /// <summary>
    /// Share of Reward by value. CalculateCoinsAmount overwrites Amount from it.
    /// </summary>
    [Range(0f, 1f)]
    public float Percent; // percent of total payment
    public float Value; // denomination value
    /// <summary>
    /// Stored as a float, but rounded to whole coins when calculated.
    /// </summary>
    public float Amount; // amount of denomination in payment
}
