using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Structure containing information about a given word.
    /// </summary>
    public struct TMP_WordInfo
    {
        /// <summary>
        /// GetWord needs this to be set; the word is rebuilt from its current textInfo.
        /// </summary>
        public TMP_Text textComponent;           // Reference to the owning text object.
        public int firstCharacterIndex;          // Index of the first character of this word.
        public int lastCharacterIndex;           // Index of the last character of this word.
        public int characterCount;               // Number of characters comprising this word.

        // Return the string value of this word.
        public string GetWord()
        {
            string word = string.Empty;

            TMP_TextInfo textInfo = textComponent.textInfo;

            TMP_CharacterInfo[] characterInfo = textInfo.characterInfo;

            // The range is inclusive of lastCharacterIndex, so a word spanning indices 4 to 6
            // yields three characters.
            for (int i = firstCharacterIndex; i < lastCharacterIndex + 1; i++)
            {
                // Appends character by character, so each iteration allocates a new string.
                word += characterInfo[i].character;
            }

            return word;
        }
    }
}
