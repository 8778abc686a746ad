/*
 * Shows the whole metres the car has moved forward along world Z from the spawner, never below
 * zero, and on game over passes the last value shown to the GameManager for saving.
 */
using TMPro;
using UnityEngine;

public class Distance : MonoBehaviour
{
    TextMeshProUGUI text;
    Transform car;
    Transform startPoint;
    public int distance;

    void OnEnable()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void OnGameOver(GameOverCasesEnum gameOverCase)
    {
        GameManager.Instance.UpdateDistanceData(distance);
    }

    void Update()
    {
        // Retries each frame until both the car and the spawner are available.
        if (!car)
        {
            if (GameManager.Instance.CurrentVehicleProperties != null)
                car = GameManager.Instance.CurrentVehicleProperties.CurrentCar.transform;
            if (GameManager.Instance.Spawner)
                startPoint = GameManager.Instance.Spawner.transform;
        }

        if (car != null && startPoint != null)
        {
            // The cast truncates toward zero, so 12.7 becomes 12 m and -3.2 becomes -3, which the
            // next line raises to 0.
            distance = (int) (car.position.z - startPoint.position.z);
            distance = distance > 0 ? distance : 0;
            text.text = $"{distance} m";
        }
    }
}
