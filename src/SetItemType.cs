using System;
using ScriptableObjects;
using UnityEngine;

/// <summary>
/// A spawn point under ConsumableItemsSystem: which item it shows, its value and its spawn state.
/// </summary>
public class SetItemType : MonoBehaviour
{
    [Serializable]
    public class SpawnDetails
    {
        public bool IsPickedUp;
        public bool IsSpawned;
        public GameObject SpawnedObjLink;
    }

    public ConsumableItemsContainerScriptableObj ConsumableSOContainer;
    public bool DropItem;
    /// <summary>
    /// A fixed point keeps its item type when CoinDispenser hands out denominations.
    /// </summary>
    public bool Fixed;
    public ConsumableItemsEnum ItemTypeEnum;
    public int Value;
    public SpawnDetails SpawnedObjDetails = new SpawnDetails();

    /// <summary>
    /// Places the container prefab of this point's type as its child.
    /// </summary>
    public void SetType(ConsumableItemsContainerScriptableObj container)
    {
        for (int i = 0; i < container.ItemsPerfab.Count; i++)
        {
            ItemType item = container.ItemsPerfab[i].GetComponent<ItemType>();
            if (item.ItemTypeEnum == ItemTypeEnum)
            {
                ItemType placed = Instantiate(container.ItemsPerfab[i], transform).GetComponent<ItemType>();
                placed.Value = Value;
                placed.SetItemTypeLink = this;
                return;
            }
        }
    }
}
