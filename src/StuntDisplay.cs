/*
 * Shows a floating stunt label over the player's car. Handlers subscribed to the stunt detector
 * store the latest jump and flip text. Each frame, UpdateText joins them and fires the animator's
 * in or out trigger when the label goes from empty to filled or back. It also moves the label to
 * the car's screen position. Start needs GameManager, its stunt detector and its spawner to exist
 * already.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StuntDisplay : MonoBehaviour
{
    private string jump = "";
    private string flip = "";
    /// <summary>
    /// Holds the previous frame's combined text, so that changes between empty and non-empty can be
    /// detected.
    /// </summary>
    private string prevStunt = "";
    private System.Text.StringBuilder stunt = new System.Text.StringBuilder();

    [SerializeField]
    Animator animator;
    private readonly int hashOut = Animator.StringToHash("out");
    private readonly int hashIn = Animator.StringToHash("in");
    private readonly int hashUpdate = Animator.StringToHash("update");

    [SerializeField]
    TextMeshProUGUI textMesh;
    [SerializeField]
    Canvas canvas;
    float delay = 0.1f;
    float timeSinceLastCalled = 0;

    Vector2 uiOffset;
    RectTransform rectTransform;

    Transform currentCar;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        GameManager.Instance.StuntsDetector.FlipDetectEvent += OnFlipDetected;
        GameManager.Instance.StuntsDetector.FlipDoneEvent += OnFlipDone;
        GameManager.Instance.StuntsDetector.JumpDetectEvent += OnJumpDetected;
        GameManager.Instance.Spawner.VehicleInstantiatedEvent += OnVehicleInstantiated;
    }

    private void OnVehicleInstantiated(ActiveVehicleProperties obj)
    {
        currentCar = GameManager.Instance.Spawner.currentCar.transform;
        // Subtracting this offset turns bottom-left pixel coordinates into centre-based local ones
        // and raises the label 300 px. For example, on a 1920x1080 canvas the offset is (960,
        // 240), and a car at the viewport centre maps to (0, 300). The offset stays zero until
        // this event fires.
        uiOffset = new Vector2(canvas.pixelRect.width / 2, canvas.pixelRect.height / 2) - new Vector2(0, 300);

    }

    private void OnFlipDone(StuntDetector.Flip obj)
    {
        // Only the flip text is cleared; the jump text stays until the next jump event.
        flip = "";
    }

    private void OnJumpDetected(StuntDetector.Jump obj)
    {
        // A jump under 5 m also clears any earlier jump text instead of leaving it shown.
        if (obj.JumpDistance < 5)
        {
            jump = "";
            return;
        }
        jump = $"Jump {obj.JumpDistance}m";
    }

    private void OnFlipDetected(StuntDetector.Flip obj)
    {
        System.Text.StringBuilder stuntText = new System.Text.StringBuilder();
        stuntText.Append(obj.StuntName);
        // The count is appended only for repeats, e.g. "name x3"; a single flip shows just the
        // name.
        if (obj.Count > 1)
        {
            stuntText.Append($" x{obj.Count}");
        }
        flip = stuntText.ToString();
        
    }

    private void Update()
    {
        UpdateText();
    }

    private void UpdateText()
    {
        bool is_jump_text_empty = jump.Equals("");
        bool is_flip_text_empty = flip.Equals("");

        stunt.Clear();

        if (!is_jump_text_empty)
        {
            stunt.Append(jump);
        }
        // The separator is added only when both parts exist, giving text like "Jump 12m + name".
        if (!is_jump_text_empty && !is_flip_text_empty)
        {
            stunt.Append(" + ");
        } 
        if (!is_flip_text_empty)
        {
            stunt.Append(flip);
        }

        string s = stunt.ToString();

        bool is_empty = s.Equals("");
        bool is_prev_empty = prevStunt.Equals("");

        // Triggers fire only on transitions; the opposite triggers are reset so a pending one
        // cannot play afterwards. A change from one non-empty text to another fires no trigger.
        if (is_prev_empty == true && is_empty == false)
        {
            animator.SetTrigger(hashIn);
            animator.ResetTrigger(hashOut);
            animator.ResetTrigger(hashUpdate);
        }
        else if (is_prev_empty == false && is_empty == true)
        {
            animator.SetTrigger(hashOut);
            animator.ResetTrigger(hashUpdate);
            animator.ResetTrigger(hashIn);
        }
        // Empty text is not written, so the out animation still shows the last stunt.
        if (!is_empty)
        {
            textMesh.text = s;
        }

        

        // Picks up the car if this frame runs before the spawn event has been handled.
        if (currentCar == null)
        {
            currentCar = GameManager.Instance.Spawner.currentCar.transform;
        }

        if (currentCar != null)
        {
            Vector2 positionInViewport = Camera.main.WorldToViewportPoint(currentCar.position);
            Vector2 uiPosition = new Vector2(positionInViewport.x * canvas.pixelRect.width, positionInViewport.y * canvas.pixelRect.height);
            rectTransform.localPosition = uiPosition - uiOffset;

        }

        prevStunt = s;
    }
}
