[System.Serializable]
public class CurrencyPrice 
{
    public CurrencyEnum Currency; // accpetable currency
    /// <summary>
    /// BuyUpgrade compares only this number with the coin count.
    /// </summary>
    public int Price; // price in Currency
}
