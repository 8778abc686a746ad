/*
 * Shows a once-per-second frame count in an optional label and keeps a smoothed average frame
 * time.
 */
using TMPro;
using UnityEngine;

public class PerformanceStats : MonoBehaviour
{
    public TextMeshProUGUI fpsText;

    private float fpsUpdateTime;

    private int frames;

    private float levelTime;

    private static int MAXSAMPLES = 100;

    private float timeAtStartup;

    private float avgUpdateTime;

    private float[] ticklist = new float[MAXSAMPLES];
    private int tickindex;
    private float ticksum;

    private void Start()
    {
        // Calls TestFPS once, 15 seconds after start.
        Invoke("TestFPS", 15);
    }

    private void Update()
    {
        // Clamping at zero makes the equality test reliable; the label refreshes on the first
        // frame, then about every second.
        fpsUpdateTime = Mathf.Max(0, fpsUpdateTime - Time.deltaTime);
        if (fpsUpdateTime == 0)
        {
            levelTime = Time.realtimeSinceStartup - timeAtStartup;
            if (fpsText != null)
                fpsText.text = "FPS: " + frames;
            fpsUpdateTime = 1;
            frames = 0;
        }
        else
        {
            frames++;
        }

        var a = 0.9f;
        // Keeps 90% of the old average plus 10% of this frame, e.g. 0.02 and 0.03 give 0.021.
        avgUpdateTime = avgUpdateTime * a + Time.deltaTime * (1 - a);
    }


    private void ApplySettings()
    {
    }

    public void Restart()
    {
        Time.timeScale = 1;
    }

    public void TestFPS()
    {
        ApplySettings();
    }
}
