using UnityEngine;

/// <summary>
/// Set current ui depth
/// </summary>
public class GuiDepth : MonoBehaviour
{
    public int Depth; // higher value puts ui above other ui types
    private void OnGUI()
    {
        // Set on every OnGUI pass. Unity draws lower depth values on top of higher ones.
        GUI.depth = Depth;
    }
}
