// Stand-in for TextMeshPro (TMPro) and RTLTMPro: the texts, with a plain fixed-width layout model
// (every character 0.6 of a line wide, a line of text per '\n'), the input field and the drop-down.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024 }

    public struct TMP_CharacterInfo
    {
        public char character;
        public Vector3 bottomLeft;
    }

    public struct TMP_WordInfo
    {
        public int firstCharacterIndex, lastCharacterIndex, characterCount;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex, lastCharacterIndex, characterCount;
    }

    public class TMP_TextInfo
    {
        public int characterCount, wordCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_WordInfo[] wordInfo = new TMP_WordInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
    }

    public class TMP_Text : MonoBehaviour
    {
        /// <summary>Height of a line and width of a character per point of font size, in local units.</summary>
        public const float LineHeight = 0.02f, CharWidth = 0.012f;

        /// <summary>
        /// A plain field here, so changing it leaves textInfo as it was until ForceMeshUpdate runs;
        /// TextMesh Pro rebuilds its layout on its own when the text changes.
        /// </summary>
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36f;
        public float fontSizeMin = 1f;
        public float fontSizeMax = 72f;
        public bool enableAutoSizing;
        public bool isRightToLeftText;
        public HorizontalAlignmentOptions horizontalAlignment = HorizontalAlignmentOptions.Left;
        public VerticalAlignmentOptions verticalAlignment = VerticalAlignmentOptions.Top;
        public TMP_TextInfo textInfo { get; private set; } = new TMP_TextInfo();
        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>Lays the text out: with auto-sizing, the largest size that fits the rect; then characters, words and lines.</summary>
        public void ForceMeshUpdate()
        {
            string t = text ?? "";
            string[] lines = t.Split('\n');
            Vector2 box = rectTransform.sizeDelta;
            if (enableAutoSizing)
            {
                int longest = 1;
                foreach (string l in lines) longest = Math.Max(longest, l.Length);
                float fit = Math.Min(box.x / (longest * CharWidth), box.y / (lines.Length * LineHeight));
                fontSize = Mathf.Clamp(fit, fontSizeMin, fontSizeMax);
            }
            var info = new TMP_TextInfo { characterCount = t.Length, characterInfo = new TMP_CharacterInfo[t.Length] };
            var words = new List<TMP_WordInfo>();
            var lineList = new List<TMP_LineInfo>();
            int line = 0, column = 0, lineStart = 0, wordStart = -1;
            for (int i = 0; i <= t.Length; i++)
            {
                bool end = i == t.Length;
                char c = end ? '\n' : t[i];
                if (!end)
                    info.characterInfo[i] = new TMP_CharacterInfo
                    {
                        character = c,
                        bottomLeft = new Vector3(-box.x / 2 + column * CharWidth * fontSize, box.y / 2 - (line + 1) * LineHeight * fontSize, 0)
                    };
                if (char.IsWhiteSpace(c))
                {
                    if (wordStart >= 0) words.Add(new TMP_WordInfo { firstCharacterIndex = wordStart, lastCharacterIndex = i - 1, characterCount = i - wordStart });
                    wordStart = -1;
                }
                else if (wordStart < 0) wordStart = i;
                column++;
                if (c == '\n')
                {
                    lineList.Add(new TMP_LineInfo { firstCharacterIndex = lineStart, lastCharacterIndex = i - 1, characterCount = i - lineStart });
                    line++; column = 0; lineStart = i + 1;
                }
            }
            info.wordInfo = words.ToArray(); info.wordCount = words.Count;
            info.lineInfo = lineList.ToArray(); info.lineCount = lineList.Count;
            textInfo = info;
        }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Setting text to a new value calls onValueChanged, as in TextMeshPro; the end of an edit calls onEndEdit.</summary>
    public class TMP_InputField : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public int value
        {
            get => m_Value;
            // There is no clamping here: any value is stored and reported, while TextMesh Pro's
            // drop-down clamps it to the range of its options.
            set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace RTLTMPro
{
    /// <summary>A 3D text for right-to-left languages; here it keeps its text as given.</summary>
    public class RTLTextMeshPro3D : TMPro.TextMeshPro { }
}
