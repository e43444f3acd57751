// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState, RectOffset).
// Nothing is rendered: every control drawn in a frame is recorded with its absolute, clipped rect and its
// text or texture name, and a click is taken by the first button drawn in that frame whose rect holds it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public class Control
        {
            public string Kind;
            public string Text;
            public Rect Rect;

            public Vector2 Center { get { return new Vector2(Rect.x + Rect.width / 2, Rect.y + Rect.height / 2); } }

            public override string ToString() { return string.Format("{0} \"{1}\" {2}", Kind, Text.Replace("\n", "\\n"), Rect); }
        }

        private struct Area
        {
            public Vector2 Origin;
            public Rect Clip;
        }

        private static readonly GUISkin defaultSkin = new GUISkin { name = "Default" };
        private static readonly Stack<Area> areas = new Stack<Area>();
        private static GUISkin currentSkin;
        private static List<Control> frame = new List<Control>();
        internal static List<Control> lastFrame = new List<Control>();
        internal static Vector2? pendingClick;

        public static GUISkin skin
        {
            get { return currentSkin ?? defaultSkin; }
            set { currentSkin = value; }
        }

        /// <summary>
        /// color and backgroundColor are not read here, unlike Unity, which tints the controls
        /// drawn after they are set.
        /// </summary>
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        /// <summary>
        /// Not read by this stub, so it changes neither draw order nor which button takes a click;
        /// in Unity a lower depth draws that script's GUI on top.
        /// </summary>
        public static int depth;

        internal static void BeginFrame() { frame = new List<Control>(); }

        internal static void BeginOnGUI()
        {
            currentSkin = null;
            areas.Clear();
            areas.Push(new Area { Origin = Vector2.zero, Clip = new Rect(0, 0, Screen.width, Screen.height) });
        }

        internal static void EndFrame()
        {
            lastFrame = frame;
            pendingClick = null;
        }

        private static Rect? Record(string kind, Rect rect, string text)
        {
            Area area = areas.Peek();
            var absolute = new Rect(rect.x + area.Origin.x, rect.y + area.Origin.y, rect.width, rect.height);
            float left = Math.Max(absolute.x, area.Clip.x), top = Math.Max(absolute.y, area.Clip.y);
            float right = Math.Min(absolute.x + absolute.width, area.Clip.x + area.Clip.width);
            float bottom = Math.Min(absolute.y + absolute.height, area.Clip.y + area.Clip.height);
            if (right <= left || bottom <= top)
                return null;
            var visible = new Rect(left, top, right - left, bottom - top);
            frame.Add(new Control { Kind = kind, Text = text ?? string.Empty, Rect = visible });
            return visible;
        }

        private static bool TakeClick(Rect? visible)
        {
            if (visible == null || pendingClick == null || !visible.Value.Contains(pendingClick.Value))
                return false;
            pendingClick = null;
            return true;
        }

        private static string NameOf(Texture texture) { return texture == null ? null : texture.name; }

        /// <summary>
        /// The style is ignored here, unlike Unity, where it sets how the label is drawn.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, NameOf(image)); }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

        // A button with no text is named by its style's background, as that is what shows.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            string name = string.IsNullOrEmpty(text) && style != null ? NameOf(style.normal.background) : text;
            return TakeClick(Record("Button", position, name));
        }

        public static bool Button(Rect position, Texture image) { return TakeClick(Record("Button", position, NameOf(image))); }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, NameOf(image)); }

        // A click on the slider sets the value at that point.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Rect? visible = Record("Slider", position, value.ToString("0.00"));
            Vector2? point = pendingClick;
            if (!TakeClick(visible))
                return value;
            Area area = areas.Peek();
            float fraction = (point.Value.x - area.Origin.x - position.x) / position.width;
            return leftValue + Math.Max(0, Math.Min(1, fraction)) * (rightValue - leftValue);
        }

        public static void BeginGroup(Rect position) { Push(position, Vector2.zero); }

        public static void EndGroup() { areas.Pop(); }

        /// <summary>
        /// The two always-show flags are ignored and no scrollbar is recorded, unlike Unity, where
        /// they force the scrollbars to be drawn.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = Math.Max(0, Math.Min(scrollPosition.x, viewRect.width - position.width));
            scrollPosition.y = Math.Max(0, Math.Min(scrollPosition.y, viewRect.height - position.height));
            Push(position, scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { areas.Pop(); }

        private static void Push(Rect position, Vector2 scroll)
        {
            Area parent = areas.Peek();
            var clip = new Rect(parent.Origin.x + position.x, parent.Origin.y + position.y, position.width, position.height);
            float left = Math.Max(clip.x, parent.Clip.x), top = Math.Max(clip.y, parent.Clip.y);
            float right = Math.Min(clip.x + clip.width, parent.Clip.x + parent.Clip.width);
            float bottom = Math.Min(clip.y + clip.height, parent.Clip.y + parent.Clip.height);
            areas.Push(new Area
            {
                Origin = new Vector2(clip.x - scroll.x, clip.y - scroll.y),
                Clip = new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top))
            });
        }
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public float fixedWidth;
        public float fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            active = new GUIStyleState { textColor = other.active.textColor, background = other.active.background };
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }
}
