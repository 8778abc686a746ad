using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VehicleUpgradePrices
{
    public CarComponentsEnum CarComponent; // engine, ffroad etc
    /// <summary>
    /// BuyUpgrade indexes this list by grade, so it needs an entry for every grade that can be
    /// bought.
    /// </summary>
    public List<CurrencyPrice> Prices; // vehicle upgrade prices for each grade indexed by enum type
}
