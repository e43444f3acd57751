/*
 * Turns one-finger touches into swipes: a touch that ends after moving far enough is a swipe left, right,
 * up or down, along its longer axis, for that frame, and the touch counts as handled once it has moved that far.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public enum InputType
    {
        None,
        SwipeLeft,
        SwipeRight,
        SwipeUp,
        SwipeDown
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
        bool isSideways = Mathf.Abs(move.x) > Mathf.Abs(move.y);
        bool isSwipe = Mathf.Max(Mathf.Abs(move.x), Mathf.Abs(move.y)) > Tools.ScaleScalar(SwipeMinDistance);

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
                if (isSwipe && isSideways)
                    currentInput = move.x < 0 ? InputType.SwipeLeft : InputType.SwipeRight;
                else if (isSwipe)
                    currentInput = move.y < 0 ? InputType.SwipeDown : InputType.SwipeUp;
                break;
        }
    }
}
