/*
 * An on-screen joystick that moves only horizontally. Dragging sets a clamped input vector and
 * moves the knob image, and releasing resets both. Horizontal reports the direction as -1 or 1, or
 * falls back to keyboard input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public static UIPlayerMovement instance;

    private RectTransform bgImg;
    private RectTransform joystickImg;
    private Vector3 inputVector;

    public Canvas myCanvas;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (TutorialManager.Instance != null)
        {
            // If a tutorial manager exists, its canvas is switched to gameplay settings 2.2
            // seconds after this object wakes.
            Invoke("EnableTutorial", 2.2f);
        }
    }

    void EnableTutorial()
    {
        TutorialManager.Instance.SetCanvasGamePlay();
    }

    private void Start()
    {
        bgImg = GetComponent<RectTransform>();
        joystickImg = transform.GetChild(0).GetComponent<RectTransform>();
    }

    public virtual void OnDrag(PointerEventData ped)
    {
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg, ped.position,
                ped.pressEventCamera,
                out pos))
        {
            // The local x becomes a fraction of the width, is doubled, and is clamped to 1. With
            // width 200, x 60 gives 0.6 and the knob sits at 0.6 × 200 / 3 = 40; x 150 gives 1.5,
            // which is clamped to 1.
            pos.x = (pos.x / bgImg.sizeDelta.x);
            inputVector = new Vector3(pos.x * 2, 0);
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

            joystickImg.anchoredPosition = new Vector3(inputVector.x * (bgImg.sizeDelta.x / 3), 0);
        }
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
        // A press is handled like a drag, so the knob jumps to the touch point at once.
        OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped)
    {
        inputVector = Vector3.zero;
        joystickImg.anchoredPosition = Vector3.zero;
    }

    public float Horizontal()
    {
        if (inputVector.x > 0)
        {
            return 1;
        }
        else if (inputVector.x < 0)
        {
            return -1;
        }
        else
        {
            // Any nonzero joystick input counts as a full -1 or 1. With no joystick input, the raw
            // keyboard axis is used.
            return Input.GetAxisRaw("Horizontal");
        }
    }
}
