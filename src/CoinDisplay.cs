using TMPro;
using UnityEngine;

/// <summary>
/// Coin display on coin value change 
/// </summary>
public class CoinDisplay : MonoBehaviour
{
    public TextMeshProUGUI CoinText;

    private void OnEnable()
    {
        if (EconomicsManager.Instance != null)
        {
            // Subscribes only if the manager exists when enabled. OnDisable mirrors this.
            EconomicsManager.Instance.CoinsAmountChangedEvent += OnCoinsAmountChanged;
        }
    }
    // coin amount changed - display it
    void OnCoinsAmountChanged(int amount)
    {
        CoinText.text = amount.ToString();
    }
    // show inital coin amount
    private void Start()
    {
        if (EconomicsManager.Instance != null)
        {
            // The event fires only on later changes, so the starting count is shown here.
            CoinText.text = EconomicsManager.Instance.CoinsCount.ToString();
        }
    }
    private void OnDisable()
    {
        if (EconomicsManager.Instance != null)
        {
            EconomicsManager.Instance.CoinsAmountChangedEvent -= OnCoinsAmountChanged;
        }
    }
}
