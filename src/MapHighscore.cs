/*
 * Shows the saved best distance for trackIndex with an " m" suffix when enabled and a
 * DataController exists; otherwise the text is left as it was.
 */
using UnityEngine;

public class MapHighscore : MonoBehaviour
{
    [SerializeField] int trackIndex = 1;
    TMPro.TextMeshProUGUI text;
    void OnEnable()
    {
        text = GetComponent<TMPro.TextMeshProUGUI>();
        if (DataController.Instance != null)
        {
            text.text = DataController.Instance.GameData.TrackSaves[trackIndex].maxDistance.ToString() + " m";
        }
    }

}
