/*
 * Maps rects laid out in the 320x480 design space onto the screen. Sizes scale by the screen height
 * coefficient; a rect centred along an axis gives there the offset of its centre from the screen's centre.
 */
using UnityEngine;

public static class Tools
{
    private const float DesignWidth = 320;
    private const float DesignHeight = 480;

    public class BoolVector2
    {
        public bool x;
        public bool y;
    }

    public static float ScreenHeightCoefficient
    {
        get { return Screen.height / DesignHeight; }
    }

    public static float ScaleScalar(float value)
    {
        return value * ScreenHeightCoefficient;
    }

    // scaleByWidth scales by the screen width instead, as the horizontally swiped cards do
    public static Rect ScaledRect(float x, float y, float width, float height, bool centerX = true, bool centerY = false, bool scaleByWidth = false)
    {
        float coefficient = scaleByWidth ? Screen.width / DesignWidth : ScreenHeightCoefficient;
        float scaledWidth = width * coefficient;
        float scaledHeight = height * coefficient;

        return new Rect(
            centerX ? Screen.width / 2f + x * coefficient - scaledWidth / 2 : x * coefficient,
            centerY ? Screen.height / 2f + y * coefficient - scaledHeight / 2 : y * coefficient,
            scaledWidth,
            scaledHeight);
    }

    public static Rect ScaleRect(Rect rect, bool centerX = true, bool centerY = false)
    {
        return ScaledRect(rect.x, rect.y, rect.width, rect.height, centerX, centerY);
    }

    public static Rect ScaleRect(Rect rect, BoolVector2 center)
    {
        return ScaleRect(rect, center.x, center.y);
    }

    // Touch positions start at the bottom left, GUI rects at the top left.
    public static bool IsInsideRect(Vector2 touchPosition, Rect rect)
    {
        return rect.Contains(new Vector2(touchPosition.x, Screen.height - touchPosition.y));
    }

    public static void SetFont(GUIText guiText, Font font)
    {
        guiText.font = font;
    }
}
