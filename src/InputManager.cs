using UnityEngine;

/// <summary>
/// Singleton holding the player input read each frame.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    public float VerticalInput { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        VerticalInput = Input.GetAxis("Vertical");
    }
}
