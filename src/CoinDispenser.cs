using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coins could be spawned as curency (money that is added to the current level pool) or consumable item
/// </summary>
public class CoinDispenser : MonoBehaviour
{
    [Header("Gizmos")]
    public Color GizmoColor = new Color32(255, 180, 20, 10);

    // item types spawner system
    private ConsumableItemsSystem itemsSystem;

    // Coin types(currency like crystals or coins or special like magnet/double coins, etc) - includes Execution order.
    // E.g. 10 denominations - the first 8 are currencies and the other 2 are consumable items
    private List<SetItemType> CoinTypeList = null; // from itemsSystem. list info - denomination, amount , Execution order, fixed(denomination cannot be changed for specific order)
    public List<float> CoinValueList { get; set; } // list of coin values 

    // Fixed item denominations - denominations types not changed from coin spawner. 
    // E.g. denomination list Crystal with 20 amount. First 3 denominations fixed for magnet. That means 3 denomination of 20 will not be added to crystal currency but will produce magnet
    public List<ConsumableItemsEnum> FixedItemList = new List<ConsumableItemsEnum>();


    // distance to money conversion formula
    public List<float> CalcualteRewards(float reward, float parts, float MaxDistance, float prevMaxDistance, float delta)
    {
        // Each call replaces the list.
        CoinValueList = new List<float>();
        // prevMaxDistance itself is excluded, and delta must be positive for the loop to end.
        // Example: reward 100, parts 10, max 30, prev 10, delta 10 gives i = 30 and 20, so values
        // 10*(30/40)*2 = 15 and 10*(20/40)*2 = 10.
        for (float i = MaxDistance; i > prevMaxDistance; i -= delta)
        {
            CoinValueList.Add((reward / parts) * (i / (MaxDistance + prevMaxDistance)) * 2);
        }
        return CoinValueList;
    }

    private void OnEnable()
    {
        if (SceneController.Instance != null)
            SceneController.Instance.AfterSceneLoad += OnAfterSceneLoad;
    }
    private void OnDisable()
    {
        if (SceneController.Instance != null)
            SceneController.Instance.AfterSceneLoad -= OnAfterSceneLoad;
    }
    void OnAfterSceneLoad(SceneNamesEnum name)
    {
    }
    void Awake()
    {
        itemsSystem = GetComponent<ConsumableItemsSystem>();
    }
    void Start()
    {
        // Denominations are assigned only if EconomicsManager exists at Start.
        // GetDenominationValue also depends on it.
        if (EconomicsManager.Instance != null)
            SetCoinDenominations();  
    }
    // Returns denomination value for consumable items. Others have predefined value == 0 and will be ignored when calculate the rewards in EconomicsManager.CalculateCoinsAmount
    private int GetDenominationValue(ConsumableItemsEnum item)
    {
        // The first matching entry wins and its Value is truncated to int. An item with no entry
        // returns 0.
        for (int i = 0; i < EconomicsManager.Instance.DenominationList.Count; i++)
        {
            if (EconomicsManager.Instance.DenominationList[i].denomination == item)
            {
                return (int)EconomicsManager.Instance.DenominationList[i].Value;
            }
        }
        return 0;
    }
    // Set object prefab type list and set denomination values of the type
    private void SetCoinDenominations()
    {
        // Values and item types are written into the entries of this list.
        CoinTypeList = itemsSystem.SetTypeList;
        List<Denomination> denominationList = EconomicsManager.Instance.CalculateCoinsAmount(out _, out _);
        int denominationOffset = 0; // item offset index if denomination is fixed

        int maxAmount = CoinTypeList.Count;
        for (int i = 0; i < denominationList.Count; i++) // iterate denominations that are from type selected from gameObject inspector
        {
            for (int j = 0; j < denominationList[i].Amount; j++)
            {
                // Stops filling a denomination once the slots run out.
                if (j + denominationOffset > maxAmount - 1)
                    break;

                // A fixed slot keeps its item type and takes that type's value. The offset then
                // moves past it, and j-- places the same denomination coin in the next slot.
                if (CoinTypeList[j + denominationOffset].Fixed)//found fixed currency/item
                {
                    if (CoinTypeList[j + denominationOffset].ItemTypeEnum != ConsumableItemsEnum.Null)
                        CoinTypeList[j + denominationOffset].Value = GetDenominationValue(CoinTypeList[j + denominationOffset].ItemTypeEnum);
                    denominationOffset += 1;
                    j--;
                }
                else
                {
                    CoinTypeList[j + denominationOffset].Value = (int)denominationList[i].Value;
                    CoinTypeList[j + denominationOffset].ItemTypeEnum = denominationList[i].denomination;
                }                
            }
            // Moves the offset past this denomination's slots. Example: slots [F, n, n, n, n] with
            // A Amount 2 and B Amount 2 fill slots 1-2 with A and 3-4 with B.
            denominationOffset += (int)denominationList[i].Amount;
        }
    }
}
