using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Represents singleton instance
/// </summary>
public class EconomicsManager : MonoBehaviour
{
    public int Reward = 100000; // coins, rewarded for each level
    [ArrayElementTitle("denomination")]
    [SerializeField] public List<Denomination> DenominationList = new List<Denomination>(); // coin reward denominations(with countdown ui)
    public StuntRewards Stunts; // bonus rewards for stunts

    public static EconomicsManager Instance; // singleton instance
    public event System.Action<int> CoinsAmountChangedEvent; // on coin change event. Event is executed onload and on add remove coins

    /// <summary>
    /// Instantiate singleton instance. One EconomicManager in all game scenes(loading and gameplay - inspector shuffle dependent)
    /// </summary>
    private void Awake()
    {
        // The first instance is kept. A later duplicate destroys its whole GameObject, including
        // other components on it.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Calculi coins amount for time intervals - denomination settings propotional to remaining size to the gift value (difference amount)
    /// </summary>
    /// <param name="sum">sum of all denomination amounts</param>
    /// <param name="coinsSum">coins without KeyCoin type</param>
    /// <returns>list of denominations with amount counted</returns>
    public List<Denomination> CalculateCoinsAmount(out float sum, out float coinsSum)
    {
        float denominationCoinTotal = 0;
        float denominationTotal = 0;
        for (int i = 0; i < DenominationList.Count; i++)
        {
            // Example: Reward 100000, Value 100 and Percent 0.3 give 1000 coins, so Amount 300,
            // worth 30000.
            float amount = Reward / DenominationList[i].Value;
            // Writes Amount into the shared Denomination objects that CoinDispenser also reads.
            DenominationList[i].Amount = Mathf.Round(amount * DenominationList[i].Percent);
            // Totals come from the rounded amounts, so sum can differ from Reward.
            denominationTotal += DenominationList[i].Amount * DenominationList[i].Value;
            denominationCoinTotal += DenominationList[i].Amount;
        }

        sum = denominationTotal;
        coinsSum = denominationCoinTotal;
        // Returns the list itself, so callers see later writes.
        return DenominationList;
    }
    /// <summary>
    /// Used from the model for buying upgrades for the car
    /// </summary>
    public bool BuyUpgrade(int grade, CarComponentsEnum component)
    {
        List<VehicleUpgradePrices> componentsList = DataController.Instance.GetCurrentCarProperties().ComponentsPrices;
        for (int i = 0; i < componentsList.Count; i++)
        {
            if (componentsList[i].CarComponent == component)
            {
                // grade indexes Prices directly and must be within its count. Currency is not
                // read.
                int price = componentsList[i].Prices[grade].Price;
                if (CoinsCount >= price)
                {
                    // Setting CoinsCount raises CoinsAmountChangedEvent. Unlike buying or renting
                    // a vehicle, no save is made here.
                    CoinsCount -= price;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Get stunt rewards
    /// </summary>
    /// <returns>total amout of money</returns>
    public int GetStuntsBonus()
    {
        List<StuntDetector.Flip> flips = GameManager.Instance.StuntsDetector.SavedFlips;
        StuntDetector.Jump jump = GameManager.Instance.StuntsDetector.JumpProps;

        int flipRewards = 0;
        for (int i = 0; i < flips.Count; i++)
        {
            // Example: flips with counts 2 and 1 at FlipValue 100 give 300. A jump distance of
            // 45.5 at 0.5 adds 22, since the result is truncated.
            flipRewards += flips[i].Count * Stunts.FlipValue;
        }
        int jumpRewards = (int)(jump.TotalJumpDistance * Stunts.JumpValue);
        int totalReward = flipRewards + jumpRewards;
        return totalReward;
    }
    /// <summary>
    /// Buy current vehicle - if coins amount is more than the vehicle price
    /// </summary>
    /// <returns>true if bought - false otherwise</returns>
    public bool BuyCurrentVehicle()
    {
        int price = DataController.Instance.GetCurrentCarProperties().price;
        if (CoinsCount >= price)
        {
            CoinsCount -= price;
            // Access is changed only after payment, then saved so it persists.
            DataController.Instance.GetCarData().Access = VehicleAccess.Unlocked;          
            DataController.Instance.SaveGameData();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Rent current vehicle - if coins amount is more than the vehicle rent price
    /// </summary>
    /// <returns>true if rented - false otherwise</returns>
    public bool RentCurrentVehicle()
    {
        int price = DataController.Instance.GetCurrentCarProperties().RentPrice;
        if (CoinsCount >= price)
        {
            CoinsCount -= price;
            DataController.Instance.GetCarData().Access = VehicleAccess.Rented;
            DataController.Instance.SaveGameData();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Calculate exchange money - the difference between those spawned and those with value(e.g. spawn 2 x 10 coins instead of 12)
    /// </summary>
    private float[] CalculateRestCoins()
    {
        float sum = 0;
        float coins = 0;

        for (int i = 0; i < DenominationList.Count; i++)
        {
            sum += DenominationList[i].Amount * DenominationList[i].Value;
            coins += DenominationList[i].Amount;
        }
        // Example: Reward 100 with spawned coins worth 88 leaves a rest of 12. A negative rest
        // means the spawned coins are worth more than Reward.
        float rest = Reward - sum;
        float[] restDenominations = new float[DenominationList.Count];
        // Reorders DenominationList itself by ascending Value, so later index reads anywhere see
        // the sorted order.
        DenominationList = DenominationList.OrderBy(denomination => denomination.Value).ToList();

        // When the rest is below even the smallest value, all zeros are returned.
        if (Mathf.Abs(rest) < DenominationList[0].Value)
        {
            for (int i = 0; i < restDenominations.Length; i++)
            {
                restDenominations[i] = 0;
            }
            return restDenominations;
        }

        int index = DenominationList.Count - 1;
        if (rest > 0) // Spawned coins are less than the total amount
        {
            while (rest >= DenominationList[0].Value)
            {
                if (rest >= DenominationList[index].Value)
                {
                    restDenominations[index]++;
                    rest -= DenominationList[index].Value;
                }
                index--;
                index = Extensions.Mod(index, DenominationList.Count - 1);
            }
        }
        else if (rest < 0) // Spawned coins are mode than the total amount
        {

            if (rest * -1 >= DenominationList[index].Value)
            {
                restDenominations[index]++;
                rest += DenominationList[index].Value;
            }
            index--;
            index = Extensions.Mod(index, DenominationList.Count - 1);
        }

        return restDenominations;
    }
    // feedback coins changed onload - for start and destroy game scene (singleton)
    public int CoinsCount
    {
        get
        {
            // Coins live in DataController's GameData. Without a DataController the count reads 0.
            if (DataController.Instance != null)
                return DataController.Instance.GameData.Coins;
            return 0;
        }
        set
        {
            if (DataController.Instance != null)
                DataController.Instance.GameData.Coins = value;
            // Listeners get the value read back through the getter, which is 0 without a
            // DataController.
            if (CoinsAmountChangedEvent != null)
                CoinsAmountChangedEvent.Invoke(CoinsCount);
        }
    }
}
