/*
 * Drives the in-game HUD, game-over dialog and pause dialog from GameManager events and button
 * callbacks. Start subscribes to game over, records the starting coin count, and shows the best
 * distance saved for the current track. On game over the HUD is swapped for the dialog, which gets
 * the case that ended the run.
 */
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    public GameManager GManager;
    public RectTransform InGame;
    public RectTransform GameOverDialog;
    public RectTransform PauseDialog;

    public Distance distanceMeter;

    public TextMeshProUGUI bestDistance;

    public int startCoinsCount;


    void Start()
    {
        GManager.GameOverEvent += OnGameOver;
        InGame.gameObject.SetActive(true);
        GameOverDialog.gameObject.SetActive(false);

        if (EconomicsManager.Instance != null)
        {
            // Saved at run start, so the coins earned during the run can later be found by
            // subtracting this.
            startCoinsCount = EconomicsManager.Instance.CoinsCount;
        }

        int maxDistance = 0;

        if (DataController.Instance != null)
        {
            // Reads the loaded track's slot.
            maxDistance = (int)DataController.Instance.GameData.TrackSaves[GManager.trackIndex].maxDistance;
        }

        // A best distance of zero, or a missing DataController, hides the label entirely.
        if (maxDistance > 0)
        {
            bestDistance.text = maxDistance.ToString();
        }
        else
        {
            bestDistance.gameObject.SetActive(false);
        }
    }

    void OnGameOver(GameOverCasesEnum gameOverCase)
    {
        distanceMeter.OnGameOver(gameOverCase);
        
        InGame.gameObject.SetActive(false);
        GameOverDialog.gameObject.SetActive(true);
        // The dialog is activated before UpdateGameOver is called, so its component runs on an
        // active object.
        GameOverDialog.GetComponent<GameOverDialog>().UpdateGameOver(gameOverCase);
    }

    void OnDisable()
    {
    }

    public void OnClickRestartBtn()
    {
        // The restart is requested first, then all three panels are put back to their in-game
        // state.
        GManager.Restart();
        InGame.gameObject.SetActive(true);
        GameOverDialog.gameObject.SetActive(false);
        PauseDialog.gameObject.SetActive(false);
    }

    public void HidePauseDialog()
    {
        PauseDialog.gameObject.SetActive(false);
    }

    public void HideGameOverDialog()
    {
        GameOverDialog.gameObject.SetActive(false);
    }
}
