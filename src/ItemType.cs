using UnityEngine;

/// <summary>
/// An item on the track (coin, nitro). Pooled by ConsumableItemsSystem and linked to the spawn
/// point that shows it.
/// </summary>
public class ItemType : MonoBehaviour
{
    public ConsumableItemsEnum ItemTypeEnum;
    public MeshFilter Mesh;
    /// <summary>
    /// Coins for a coin, seconds for nitro.
    /// </summary>
    public int Value;
    public SetItemType SetItemTypeLink;
}
