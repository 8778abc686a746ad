using System;
using UnityEngine;

/// <summary>
/// On the car: collects the items it drives into.
/// </summary>
public class ItemsDetector : MonoBehaviour
{
    public event Action<float> EnableNitroEvent;

    private void OnTriggerEnter(Collider other)
    {
        ItemType item = other.GetComponent<ItemType>();
        // Another collider of the car may have taken it this step
        if (item == null || !item.gameObject.activeSelf)
            return;

        // The spawn point holds the value CoinDispenser gave it; a pooled item reused for the same
        // type keeps the value of its last point.
        SetItemType point = item.SetItemTypeLink;
        point.SpawnedObjDetails.IsPickedUp = true;
        // Back to the pool
        item.gameObject.SetActive(false);

        switch (item.ItemTypeEnum)
        {
            case ConsumableItemsEnum.Nitro:
                if (EnableNitroEvent != null)
                    EnableNitroEvent(point.Value);
                break;
            case ConsumableItemsEnum.Coin:
                EconomicsManager.Instance.CoinsCount += point.Value;
                break;
        }
    }
}
