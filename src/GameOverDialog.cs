/*
 * Fills in the game-over panel. It picks a title from the reason the run ended. If an economics
 * manager exists, it also shows the distance, the coins gained this run, the stunt bonus and the
 * new coin total, and it adds the bonus to the shared coin count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class GameOverDialog : MonoBehaviour
{
    [SerializeField] private UIManager uiManager;
    [SerializeField] private TextMeshProUGUI title;
    [Space(10)]
    [SerializeField] private Distance distanceMeter;
    [SerializeField] private TextMeshProUGUI distanceText;
    [SerializeField] private TextMeshProUGUI collectedCoinsText;
    [SerializeField] private TextMeshProUGUI stuntsBonusText;
    [SerializeField] private TextMeshProUGUI totalCoinsText;

    
    

    // Start is called before the first frame update
    public void Start()
    {

    }

    public void UpdateGameOver(GameOverCasesEnum gameOverCase)
    {

        // The switch's default assigns the same text, so this starting value applies to every case
        // except RolledOver and Trigerred.
        string _gameOverText = "Run Out of Fuel";

        switch (gameOverCase)
        {
            case GameOverCasesEnum.RolledOver:
                _gameOverText = "Rolled Over";
                break;
            case GameOverCasesEnum.Trigerred:
                _gameOverText = "He's Dead, Jim";
                break;
            default:
                _gameOverText = "Run Out of Fuel";
                break;
        }

        title.text = _gameOverText;

        // The title is set before this check, so it still updates without an economics manager;
        // the other text fields then keep whatever they showed before.
        if (EconomicsManager.Instance == null)
        {
            return;
        }

        int _stuntsBonus = EconomicsManager.Instance.GetStuntsBonus();

        distanceText.text = $"{distanceMeter.distance} m";
        // Run coins are the current count minus the count recorded at the start, e.g. 150 - 100 =
        // 50. This is read before the bonus is added, so the bonus is not counted in it.
        collectedCoinsText.text = (EconomicsManager.Instance.CoinsCount - uiManager.startCoinsCount).ToString();
        stuntsBonusText.text = _stuntsBonus.ToString();
        // Each call adds the bonus to the balance again, so the method should run once per game
        // over.
        EconomicsManager.Instance.CoinsCount = EconomicsManager.Instance.CoinsCount + _stuntsBonus;
        totalCoinsText.text = EconomicsManager.Instance.CoinsCount.ToString();
    }


    private void SetGameOverTitle() 
    { 
    }

}
