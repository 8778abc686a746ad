/// <summary>
/// The currencies a price can be paid in; there is only Coins.
/// </summary>
public enum CurrencyEnum
{
    Coins
}
