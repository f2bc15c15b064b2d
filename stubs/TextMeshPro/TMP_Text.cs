// Stand-in for TextMeshPro's TMP_Text, TextMeshProUGUI and TextMeshPro text components (stub; not TextMeshPro's code).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Only nine members here, numbered 0 to 8, while TextMeshPro's enum has more members with
    /// other numeric values.
    /// </summary>
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public void SetText(string sourceText) => text = sourceText;
        public float alpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public bool enableAutoSizing;
        public TextAlignmentOptions alignment = TextAlignmentOptions.Center;

        internal override string shownText => text;
    }

    public class TextMeshProUGUI : TMP_Text { }

}
