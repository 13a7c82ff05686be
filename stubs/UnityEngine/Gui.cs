// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the immediate-mode GUI.
// Nothing is drawn; GUI.Label records the text of each label of the current frame in GUI.Drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws labels during OnGUI.</summary>
    public static class GUI
    {
        private static readonly GUISkin m_skin = new GUISkin();

        /// <summary>The text of every text label drawn since the last BeginFrame (the last OnGUI pass).</summary>
        public static readonly List<string> Drawn = new List<string>();

        /// <summary>The current skin.</summary>
        public static GUISkin skin { get { return m_skin; } }

        /// <summary>Starts an OnGUI pass: forgets the labels of the frame before. Called by the frame loop.</summary>
        public static void BeginFrame()
        {
            lock (Drawn) Drawn.Clear();
        }

        /// <summary>A text label; its text is recorded in Drawn.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            lock (Drawn) Drawn.Add(text ?? string.Empty);
        }

        /// <summary>A picture label; nothing is recorded.</summary>
        public static void Label(Rect position, Texture2D image, GUIStyle style)
        {
        }
    }

    /// <summary>The styles of the GUI controls.</summary>
    public sealed class GUISkin
    {
        private readonly GUIStyle m_label = new GUIStyle();

        internal GUISkin()
        {
        }

        /// <summary>Style of labels.</summary>
        public GUIStyle label { get { return m_label; } }
    }

    /// <summary>How a control's text looks.</summary>
    public class GUIStyle
    {
        /// <summary>Size used when fontSize is 0 (the font's own size).</summary>
        private const int DefaultFontSize = 13;

        /// <summary>Whether long text breaks into lines at the control's width.</summary>
        public bool wordWrap { get; set; }

        /// <summary>Font size in pixels; 0 means the default size.</summary>
        public int fontSize { get; set; }

        /// <summary>The look in the normal state.</summary>
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        /// <summary>
        /// An estimate of the height of content at this width: characters are taken as half the font size
        /// wide and lines as 1.2 times its height; with wordWrap, a line breaks when it is full.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            int size = fontSize > 0 ? fontSize : DefaultFontSize;
            float lineHeight = size * 1.2f;
            string text = content == null || content.text == null ? string.Empty : content.text;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            int perLine = Math.Max(1, (int)(width / (size * 0.5f)));
            int count = 0;
            foreach (string line in lines)
            {
                if (wordWrap && line.Length > perLine)
                    count += (line.Length + perLine - 1) / perLine;
                else
                    count += 1;
            }
            return count * lineHeight;
        }
    }

    /// <summary>The look of a style in one state.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    /// <summary>What a control shows.</summary>
    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }
}
