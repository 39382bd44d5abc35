// Stand-in for TextMesh Pro: text components that keep their text, and the input validator base.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public TMP_InputValidator inputValidator;

        /// <summary>Typing: each character goes through the validator when there is one, as TMP does.</summary>
        public void Append(string input)
        {
            int caret = text.Length;
            foreach (char c in input)
            {
                if (inputValidator == null) text += c;
                else inputValidator.Validate(ref text, ref caret, c);
            }
        }
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    public abstract class TMP_InputValidator : Object
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
