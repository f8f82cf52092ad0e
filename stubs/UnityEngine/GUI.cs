// Stand-in for the Unity engine (UnityEngine): plain immediate-mode GUI that records every control of the
// frame with its screen rect and answers button clicks fed by the host; skins and styles are plain data; no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    [Serializable]
    public class GUIContent
    {
        public string text = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public static GUIContent none => new GUIContent();
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle(), label = new GUIStyle(), textArea = new GUIStyle(),
            button = new GUIStyle(), toggle = new GUIStyle(), window = new GUIStyle();
        readonly Dictionary<string, GUIStyle> custom = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
        public GUIStyle GetStyle(string styleName)
        {
            switch ((styleName ?? "").ToLowerInvariant())
            {
                case "box": return box;
                case "label": return label;
                case "textarea": return textArea;
                case "button": return button;
                case "toggle": return toggle;
                case "window": return window;
            }
            // An unknown style name gets a new blank style, cached by name; Unity logs a warning
            // and returns its error style instead.
            if (!custom.TryGetValue(styleName ?? "", out var s)) custom[styleName ?? ""] = s = new GUIStyle();
            return s;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin skinField;
        public static GUISkin skin { get => skinField ?? (skinField = new GUISkin()); set => skinField = value; }
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        /// <summary>
        /// Stored but never applied to recorded rects, unlike Unity, where the matrix transforms
        /// every control.
        /// </summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static List<GuiRecord> last = new List<GuiRecord>(), cur = new List<GuiRecord>();
        static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        static Vector2 off;
        static bool clickPending, modalLast, modalThis, inModal;
        static Vector2 clickPoint;

        internal static void ResetState()
        {
            skinField = null; color = Color.white; depth = 0; matrix = Matrix4x4.identity;
            last = new List<GuiRecord>(); cur = new List<GuiRecord>();
            offsets.Clear(); off = Vector2.zero; clickPending = modalLast = modalThis = inModal = false;
        }
        internal static void BeginFrame()
        {
            cur = new List<GuiRecord>();
            clickPending = Input.down; clickPoint = Event.current.mousePosition;
            modalThis = false;
        }
        internal static void BeginScript(int scriptDepth)
        {
            offsets.Clear(); off = Vector2.zero; inModal = false; depth = scriptDepth; color = Color.white;
        }
        internal static void EndFrame() { last = cur; modalLast = modalThis; }

        static Rect Record(string kind, string text, Rect r)
        {
            var s = new Rect(r.x + off.x, r.y + off.y, r.width, r.height);
            if (color.a > 0) // a fully transparent control shows nothing
                cur.Add(new GuiRecord { Kind = kind, Text = text ?? "", Rect = s });
            return s;
        }
        static string Name(Texture t) => Object.IsNull(t) ? "" : t.name;
        static bool Clicked(string text, Rect r)
        {
            var s = Record("Button", text, r);
            // Counts as a click in the frame the button goes down; Unity's GUI.Button returns true
            // on release.
            if (clickPending && (!modalLast || inModal) && s.Contains(clickPoint)) { clickPending = false; return true; }
            return false;
        }

        public static void Label(Rect position, string text) => Record("Label", text, position);
        public static void Label(Rect position, Texture image) => Record("Label", Name(image), position);
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", text, position);
        public static void Label(Rect position, Texture image, GUIStyle style) => Record("Label", Name(image), position);

        public static void Box(Rect position, GUIContent content) => Record("Box", content?.text, position);
        public static void Box(Rect position, string text, GUIStyle style) => Record("Box", text, position);

        public static bool Button(Rect position, string text) => Clicked(text, position);
        public static bool Button(Rect position, Texture image) => Clicked(Name(image), position);
        public static bool Button(Rect position, string text, GUIStyle style) => Clicked(text, position);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(Name(image), position);

        public static void DrawTexture(Rect position, Texture image) => Record("DrawTexture", Name(image), position);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => Record("DrawTexture", Name(image), position);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            Record("DrawTexture", Name(image), position);

        /// <summary>
        /// Returns the text unchanged; Unity returns it as edited by keyboard input.
        /// </summary>
        public static string TextArea(Rect position, string text, GUIStyle style) { Record("TextArea", text, position); return text; }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) =>
            BeginScrollView(position, scrollPosition, viewRect, false, false);
        /// <summary>
        /// Returns the scroll position unchanged and ignores both flags; Unity updates it from
        /// scrollbar and wheel input.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            offsets.Push(off);
            off = new Vector2(off.x + position.x - scrollPosition.x, off.y + position.y - scrollPosition.y);
            return scrollPosition;
        }
        public static void EndScrollView() { if (offsets.Count > 0) off = offsets.Pop(); }

        /// <summary>Records the window with its title, then runs its contents offset by its x, y.</summary>
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record("ModalWindow", text, clientRect);
            modalThis = true;
            offsets.Push(off);
            off = new Vector2(off.x + clientRect.x, off.y + clientRect.y);
            bool was = inModal; inModal = true;
            try { func?.Invoke(id); }
            catch (Exception e) { Engine.LogException(e, func.Method.DeclaringType?.Name, func.Method.Name); }
            finally { inModal = was; off = offsets.Count > 0 ? offsets.Pop() : Vector2.zero; }
            return clientRect;
        }
    }
}
