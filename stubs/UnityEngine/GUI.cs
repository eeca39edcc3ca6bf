// Stand-in for the Unity engine (not Unity itself): immediate-mode GUI as DemoGui calls it. Nothing
// is laid out or drawn; each control returns the value it is given unless the host operates it,
// found by its text (a slider by the label drawn just before it).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.ContainsKey(styleName))
            {
                styles[styleName] = new GUIStyle();
            }
            return styles[styleName];
        }
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin = new GUISkin();

        // Host side: the texts of the controls drawn in the last OnGUI pass, and the operations
        // the host asked for (text, slider value).
        internal static readonly List<string> drawn = new List<string>();
        internal static readonly Dictionary<string, float> operations = new Dictionary<string, float>();
        internal static string lastLabel = "";

        internal static bool Operated(string text, out float value)
        {
            foreach (KeyValuePair<string, float> op in operations)
            {
                if (text.StartsWith(op.Key))
                {
                    value = op.Value;
                    operations.Remove(op.Key);
                    return true;
                }
            }
            value = 0;
            return false;
        }
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.drawn.Add(text);
            GUI.lastLabel = text;
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Label(text, options);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            float ignored;
            GUI.drawn.Add(text);
            return GUI.Operated(text, out ignored) ? !value : value;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            float ignored;
            GUI.drawn.Add(text);
            return GUI.Operated(text, out ignored);
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            float set;
            return Mathf.Clamp(GUI.Operated(GUI.lastLabel, out set) ? set : value, leftValue, rightValue);
        }
    }
}
