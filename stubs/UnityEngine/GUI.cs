// Stand-in for Unity's immediate-mode GUI (IMGUI) in UnityEngine: not rebuilt; headless, nothing is drawn:
// each frame's controls (labels, buttons, text fields, textures) are recorded as text in GUI.LastScreen,
// a click goes to the topmost control that holds it, typed text to the focused text field.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public static Event current = new Event();
    }

    public class Font { public string name = ""; }
    public class GUISkin { public string name = ""; }

    // One control drawn in a pass: kind "label", "button", "textfield" or "texture".
    public class GUIItem
    {
        public string kind;
        public Rect rect;
        public string text;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public Font font;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public RectOffset padding = new RectOffset();
        public ImagePosition imagePosition;
        public bool wordWrap;
        public float fixedWidth, fixedHeight;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; font = other.font; alignment = other.alignment;
            if (other.normal != null) normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            if (other.padding != null) padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            imagePosition = other.imagePosition; wordWrap = other.wordWrap; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        public static GUIStyle none => new GUIStyle();

        float Fs => fontSize > 0 ? fontSize : 14;
        float CharW => 0.55f * Fs;
        float LineH => 1.3f * Fs;
        bool ShowText(GUIContent c) => c != null && imagePosition != ImagePosition.ImageOnly && (Img(c) == null || imagePosition == ImagePosition.TextOnly || T(c).Length > 0);
        static string T(GUIContent c) => c.text ?? "";
        static Texture Img(GUIContent c) => c == null || c.image == null ? null : c.image;

        // Size of the content in this style (estimate: char width 0.55*fontSize, line height 1.3*fontSize, plus padding).
        public Vector2 CalcSize(GUIContent content)
        {
            float w = 0, h = 0;
            if (ShowText(content))
            {
                string[] lines = T(content).Split('\n');
                foreach (string l in lines) w = Math.Max(w, l.Length * CharW);
                h = lines.Length * LineH;
            }
            AddImage(content, ref w, ref h);
            return new Vector2(w + padding.horizontal, h + padding.vertical);
        }

        // Height of the content at the given width (wrapped when wordWrap).
        public float CalcHeight(GUIContent content, float width)
        {
            float w = 0, h = 0;
            if (ShowText(content))
            {
                Texture img = Img(content);
                float tw = width - padding.horizontal - (img != null && imagePosition == ImagePosition.ImageLeft ? img.width : 0);
                int perLine = Math.Max(1, (int)(tw / CharW)), n = 0;
                foreach (string l in T(content).Split('\n')) n += wordWrap ? Wrapped(l, perLine) : 1;
                h = n * LineH;
            }
            AddImage(content, ref w, ref h);
            return h + padding.vertical;
        }

        static int Wrapped(string line, int perLine)
        {
            int n = 1, len = 0;
            foreach (string word in line.Split(' '))
            {
                int need = len == 0 ? word.Length : len + 1 + word.Length;
                if (need <= perLine || len == 0) len = need;
                else { n++; len = word.Length; }
                while (len > perLine) { n++; len -= perLine; }
            }
            return n;
        }

        void AddImage(GUIContent c, ref float w, ref float h)
        {
            Texture img = Img(c);
            if (img == null || imagePosition == ImagePosition.TextOnly) return;
            if (imagePosition == ImagePosition.ImageAbove) { w = Math.Max(w, img.width); h += img.height; }
            else { w += img.width; h = Math.Max(h, img.height); }
        }
    }

    public static class GUI
    {
        // What the last pass drew, in pass order (topmost behaviour first).
        public static List<GUIItem> LastScreen = new List<GUIItem>();
        public static int depth { get; set; }

        static readonly Dictionary<object, int> depths = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        static MonoBehaviour current;       // behaviour whose OnGUI runs
        static bool clickPending;
        static Vector2 clickPoint, pressPoint;
        static bool pressPending;
        static Rect hot = new Rect(-1, -1, 0, 0);  // the control that took the press (Unity's hot control): only it takes the click
        static MonoBehaviour focusOwner;    // focused text field: its behaviour and rect
        static Rect focusRect;
        static string typed = "";
        internal static readonly GUIStyle labelStyle = new GUIStyle { wordWrap = true };
        internal static readonly GUIStyle buttonStyle = new GUIStyle { alignment = TextAnchor.MiddleCenter };

        // Host: text typed by the user; the focused text field receives it in the next pass.
        public static void TypeText(string s) { typed += s ?? ""; }

        // Engine: one OnGUI pass over the behaviours, lowest GUI.depth (topmost) first.
        public static void RunPass(List<MonoBehaviour> behaviours, Action<MonoBehaviour> callOnGUI)
        {
            // OnGUI is called once per behaviour each frame with a Repaint event. Unity calls
            // OnGUI several times a frame, first for a Layout event and then for each input event
            // and Repaint, so code that checks Event.current.type sees only Repaint here.
            Event.current = new Event { type = EventType.Repaint };
            LastScreen = new List<GUIItem>();
            clickPending = Input.GuiUp;
            if (clickPending) clickPoint = Input.GuiPoint;
            pressPending = Input.GuiDown;
            if (pressPending) { pressPoint = Input.GuiPoint; hot = new Rect(-1, -1, 0, 0); }
            var order = new List<MonoBehaviour>(behaviours);
            var old = new Dictionary<object, int>(depths, ReferenceEqualityComparer.Instance);
            depths.Clear();
            int D(MonoBehaviour b) => old.TryGetValue(b, out int d) ? d : 0;
            var idx = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
            for (int i = 0; i < order.Count; i++) idx[order[i]] = i;
            order.Sort((a, b) => D(a) != D(b) ? D(a).CompareTo(D(b)) : idx[a].CompareTo(idx[b]));
            try
            {
                foreach (MonoBehaviour b in order)
                {
                    current = b; depth = 0; GUILayout.Reset();
                    try { callOnGUI(b); }
                    finally { depths[b] = depth; }
                }
            }
            finally
            {
                if (clickPending) focusOwner = null;  // a click on no text field drops the focus
                clickPending = false; pressPending = false; typed = ""; current = null; depth = 0;
            }
        }

        // Draw-order text of the last pass: `kind [x,y wxh] text`, one line an item.
        public static string ScreenText()
        {
            var sb = new StringBuilder();
            foreach (GUIItem it in LastScreen)
                sb.Append(it.kind).Append(" [").Append(F(it.rect.x)).Append(',').Append(F(it.rect.y)).Append(' ')
                  .Append(F(it.rect.width)).Append('x').Append(F(it.rect.height)).Append("] ")
                  .Append((it.text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('\n');
            return sb.ToString();
        }
        static string F(float v) => Math.Round(v).ToString(CultureInfo.InvariantCulture);

        internal static void Record(string kind, Rect r, string text) => LastScreen.Add(new GUIItem { kind = kind, rect = r, text = text ?? "" });

        internal static string Text(GUIContent c)
        {
            if (c == null) return "";
            string t = c.text ?? "";
            if (c.image == null) return t;
            return t.Length == 0 ? c.image.name : t + " [" + c.image.name + "]";
        }

        static bool Hit(Rect r)
        {
            // The hot control is remembered by its rect alone, where Unity keeps a control ID, so
            // a different control drawn at the same rect in the release frame takes the click.
            if (pressPending && r.Contains(pressPoint)) { pressPending = false; hot = r; }
            return clickPending && r.Contains(clickPoint) && r == hot;
        }

        // A clickable control: true when it takes this pass's click.
        internal static bool Click(Rect r, string text)
        {
            Record("button", r, text);
            if (!Hit(r)) return false;
            clickPending = false;
            return true;
        }

        public static void Label(Rect position, string text) => Record("label", position, text);
        /// <summary>
        /// The style is ignored, as in every overload here that takes one: nothing is drawn and the
        /// item keeps only kind, rect and text, whereas Unity draws with the style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text);
        public static void Label(Rect position, GUIContent content) => Record("label", position, Text(content));
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("label", position, Text(content));
        public static void Label(Rect position, Texture image) => Record("label", position, image == null ? "" : image.name);
        public static void Label(Rect position, Texture image, GUIStyle style) => Record("label", position, image == null ? "" : image.name);

        public static bool Button(Rect position, string text) => Click(position, text);
        public static bool Button(Rect position, string text, GUIStyle style) => Click(position, text);
        public static bool Button(Rect position, Texture image) => Click(position, image == null ? "" : image.name);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Click(position, image == null ? "" : image.name);
        public static bool Button(Rect position, GUIContent content) => Click(position, Text(content));
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => Click(position, Text(content));

        public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);
        /// <summary>
        /// The scale mode is ignored; Unity stretches, fits or crops the image to the rect by it.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => Record("texture", position, image == null ? "" : image.name);

        public static string TextField(Rect position, string text) => TextField(position, text, -1, null);
        public static string TextField(Rect position, string text, GUIStyle style) => TextField(position, text, -1, style);
        public static string TextField(Rect position, string text, int maxLength) => TextField(position, text, maxLength, null);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            text = text ?? "";
            if (Hit(position)) { clickPending = false; focusOwner = current; focusRect = position; }
            // Focus is held by behaviour and rect, not by a control ID as Unity's keyboard control
            // is, so of two fields with the same rect in one behaviour only the first drawn
            // receives the text.
            if (typed.Length > 0 && focusOwner != null && ReferenceEquals(focusOwner, current) && SameRect(focusRect, position))
            {
                var sb = new StringBuilder(text);
                // Typed characters are appended at the end and a backspace removes the last one;
                // there is no cursor or selection as in Unity's text editing.
                foreach (char ch in typed)
                {
                    if (ch == '\b') { if (sb.Length > 0) sb.Length--; }
                    else if (ch != '\n' && ch != '\r' && (maxLength < 0 || sb.Length < maxLength)) sb.Append(ch);
                }
                text = sb.ToString();
                typed = "";
            }
            Record("textfield", position, text);
            return text;
        }
        static bool SameRect(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool isWidth;
        internal readonly float value;
        internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
    }

    public static class GUILayout
    {
        // A layout group: a vertical flow (area) or a row; positions are absolute screen coordinates.
        class Group { public bool row, area; public float x, y, w, cx, cy, rowH; }
        static readonly Stack<Group> stack = new Stack<Group>();

        internal static void Reset() => stack.Clear();

        static Group Top
        {
            get
            {
                if (stack.Count == 0) stack.Push(new Group { area = true, w = Screen.width });
                return stack.Peek();
            }
        }

        public static GUILayoutOption Width(float width) => new GUILayoutOption(true, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(false, height);

        public static void BeginArea(Rect screenRect)
        {
            float ox = 0, oy = 0;
            foreach (Group g in stack) if (g.area) { ox = g.x; oy = g.y; break; }
            stack.Push(new Group { area = true, x = ox + screenRect.x, y = oy + screenRect.y, w = screenRect.width, cx = ox + screenRect.x, cy = oy + screenRect.y });
        }

        public static void EndArea()
        {
            while (stack.Count > 0 && !stack.Pop().area) { }
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) => BeginHorizontal(null, options);
        /// <summary>
        /// The style and the width and height options are ignored for the row, where Unity applies
        /// them to the group.
        /// </summary>
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
            Group p = Top;
            float x = p.row ? p.cx : p.x, w = p.row ? p.x + p.w - p.cx : p.w;
            stack.Push(new Group { row = true, x = x, y = p.cy, w = w, cx = x, cy = p.cy });
        }

        public static void EndHorizontal()
        {
            // An EndHorizontal with no open row is ignored here, where Unity reports an error for
            // an unmatched layout group.
            if (stack.Count == 0 || !stack.Peek().row) return;
            Group r = stack.Pop(), p = Top;
            if (p.row) { p.cx += r.cx - r.x; p.rowH = Math.Max(p.rowH, r.rowH); }
            else p.cy += r.rowH;
        }

        /// <summary>
        /// Adds no space here; in Unity it inserts an element that stretches to take the spare room
        /// of its group and pushes later controls along.
        /// </summary>
        public static void FlexibleSpace() { }

        // The next slot of the current group for this content.
        static Rect Slot(GUIContent c, GUIStyle s, GUILayoutOption[] options)
        {
            Group g = Top;
            float? W = null, H = null;
            if (options != null) foreach (GUILayoutOption o in options) if (o != null) { if (o.isWidth) W = o.value; else H = o.value; }
            float w = W ?? (s.fixedWidth > 0 ? s.fixedWidth : g.row ? s.CalcSize(c).x : g.w);
            // Controls are placed as they are drawn, with sizes from the CalcSize and CalcHeight
            // estimates; Unity measures in a Layout event first, so positions can differ.
            float h = H ?? (s.fixedHeight > 0 ? s.fixedHeight : s.CalcHeight(c, w));
            Rect r;
            if (g.row) { r = new Rect(g.cx, g.cy, w, h); g.cx += w; g.rowH = Math.Max(g.rowH, h); }
            else { r = new Rect(g.x, g.cy, w, h); g.cy += h; }
            return r;
        }

        static void DoLabel(GUIContent c, GUIStyle s, GUILayoutOption[] o) => GUI.Record("label", Slot(c, s ?? GUI.labelStyle, o), GUI.Text(c));
        static bool DoButton(GUIContent c, GUIStyle s, GUILayoutOption[] o) => GUI.Click(Slot(c, s ?? GUI.buttonStyle, o), GUI.Text(c));

        public static void Label(string text, params GUILayoutOption[] options) => DoLabel(new GUIContent(text), null, options);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => DoLabel(new GUIContent(text), style, options);
        public static void Label(Texture image, params GUILayoutOption[] options) => DoLabel(new GUIContent(image), null, options);
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) => DoLabel(new GUIContent(image), style, options);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => DoLabel(content, null, options);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => DoLabel(content, style, options);

        public static bool Button(string text, params GUILayoutOption[] options) => DoButton(new GUIContent(text), null, options);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => DoButton(new GUIContent(text), style, options);
        public static bool Button(Texture image, params GUILayoutOption[] options) => DoButton(new GUIContent(image), null, options);
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => DoButton(new GUIContent(image), style, options);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => DoButton(content, null, options);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => DoButton(content, style, options);
    }
}
