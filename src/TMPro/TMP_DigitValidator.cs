using System;

using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for a valid digit.
            if (ch >= '0' && ch <= '9')
            {
                // Digits are appended at the end whatever pos was, and pos moves one. Anything
                // else returns 0 and is rejected.
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }
}
