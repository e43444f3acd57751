/*
 * Turns one-finger touches into swipes: a touch that ends after moving far enough sideways is a swipe
 * left or right for that frame, and the touch counts as handled once it has moved that far.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public enum InputType
    {
        None,
        SwipeLeft,
        SwipeRight
    }

    private const float SwipeMinDistance = 30;

    public static InputController Instance;

    private InputType currentInput;
    private Vector2 touchStartPosition;

    public bool IsTouchHandled { get; private set; }

    public bool IsInput(InputType type)
    {
        return currentInput == type;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        currentInput = InputType.None;

        if (Input.touchCount != 1)
        {
            IsTouchHandled = false;
            return;
        }

        Touch touch = Input.touches[0];
        Vector2 move = touch.position - touchStartPosition;
        bool isSwipe = Mathf.Abs(move.x) > Tools.ScaleScalar(SwipeMinDistance) && Mathf.Abs(move.x) > Mathf.Abs(move.y);

        switch (touch.phase)
        {
            case TouchPhase.Began:
                touchStartPosition = touch.position;
                IsTouchHandled = false;
                break;
            case TouchPhase.Moved:
                IsTouchHandled |= isSwipe;
                break;
            case TouchPhase.Ended:
                if (isSwipe)
                    currentInput = move.x < 0 ? InputType.SwipeLeft : InputType.SwipeRight;
                break;
        }
    }
}
