// Stand-in for the text library (namespace TMPro): text components that keep their text, colour,
// size and alignment, and a textInfo built from the current text. TMP_WordInfo and
// TMPro.Examples.Benchmark03 are the game's own files in src/.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public struct TMP_CharacterInfo
    {
        public char character;
    }

    public class TMP_TextInfo
    {
        public TMP_CharacterInfo[] characterInfo;
    }

    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;

        /// <summary>
        /// One entry per character of the current text.
        /// </summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo
        {
            characterInfo = System.Array.ConvertAll(text.ToCharArray(), c => new TMP_CharacterInfo { character = c })
        };
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
