// Stand-in for UnityEngine.UI.Text: the string, colour and font size, and the preferred size a layout
// reads, measured from the text (rich-text tags left out) with a Latin character half the font size
// wide, any other a full font size, and a line a font size high; lines wrap at the rect's width.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        static readonly Regex s_tags = new Regex("</?(color|size|b|i)(=[^>]*)?>");
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;

        static float CharWidth(char c, int size) { return c < 0x2E80 ? size * 0.5f : size; }

        string[] Lines() { return s_tags.Replace(m_text, "").Split('\n'); }

        public float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (string line in Lines())
                {
                    float lw = 0f;
                    foreach (char c in line) lw += CharWidth(c, fontSize);
                    w = Math.Max(w, lw);
                }
                return w;
            }
        }

        public float preferredHeight
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                float limit = rt != null ? rt.rect.width : 0f;
                int rows = 0;
                foreach (string line in Lines())
                {
                    rows++;
                    float lw = 0f;
                    foreach (char c in line)
                    {
                        float cw = CharWidth(c, fontSize);
                        if (limit > 0f && lw > 0f && lw + cw > limit)
                        {
                            rows++;
                            lw = 0f;
                        }
                        lw += cw;
                    }
                }
                return rows * fontSize;
            }
        }
    }
}
