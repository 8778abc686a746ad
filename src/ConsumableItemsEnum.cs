/// <summary>
/// Item types dropped on the track. Null is a spawn point with no item.
/// </summary>
public enum ConsumableItemsEnum
{
    Null,
    Coin,
    Nitro
}
