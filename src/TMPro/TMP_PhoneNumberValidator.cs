/*
 * An input validator that accepts only digits. It appends each digit in a phone layout, adding
 * parentheses, a space and a dash according to the current length, and moves the caret. A
 * non-digit returns char 0, so nothing is added.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            int length = text.Length;

            // Every index up to the length is visited, but only the case equal to the length
            // appends. pos ends at the value set by that last case.
            for (int i = 0; i < length + 1; i++)
            {
                // Handle number insertion into the middle of the string
                switch (i)
                {
                    case 0: // (X
                        // For example, empty text plus '5' gives "(5" with pos 2.
                        if (i == length) { text += "(" + ch; }
                        pos = 2;
                        break;
                    case 1: // (XX
                        if (i == length) { text += ch; }
                        pos = 2;
                        break;
                    case 2: // (XXX
                        // "(5" has length 2, so a second '5' gives "(55" with pos 3.
                        if (i == length) { text += ch; }
                        pos = 3;
                        break;
                    case 3: // (XXX)
                        // Length 3 closes the area code: "(55" plus '5' gives "(555) " with pos 6.
                        if (i == length) { text += ch + ") "; }
                        pos = 6;
                        break;
                    case 4: // (XXX) X
                        // Lengths 1, 4, 5 and 9 arise only from edited text; each adds the
                        // separators missing at that point.
                        if (i == length) { text += ") " + ch; }
                        pos = 7;
                        break;
                    case 5: // (XXX) XX
                        if (i == length) { text += " " + ch; }
                        pos = 7;
                        break;
                    case 6: // (XXX) XXX
                        // Length 6 gives "(555) 5", then length 7 gives "(555) 55".
                        if (i == length) { text += ch; }
                        pos = 7;
                        break;
                    case 7: // (XXX) XXX X
                        if (i == length) { text += ch; }
                        pos = 8;
                        break;
                    case 8: // (XXX) XXX XX
                        // Length 8 gives "(555) 555-" with pos 10. Further digits fill lengths 10
                        // to 13.
                        if (i == length) { text += ch + "-"; }
                        pos = 10;
                        break;
                    case 9: // (XXX) XXX-XX
                        if (i == length) { text += "-" + ch; }
                        pos = 11;
                        break;
                    case 10: // (XXX) XXX-XXX
                        if (i == length) { text += ch; }
                        pos = 11;
                        break;
                    case 11: // (XXX) XXX-XXXX
                        if (i == length) { text += ch; }
                        pos = 12;
                        break;
                    case 12: // (XXX) XXX-XXXXX 
                        if (i == length) { text += ch; }
                        pos = 13;
                        break;
                    case 13: // (XXX) XXX-XXXXXX
                        if (i == length) { text += ch; }
                        pos = 14;
                        break;
                }

            }
            // At length 14 or more no case matches the length, so nothing is appended and pos
            // stays 14, but ch is still returned.
            return ch;
        }
    }
}
