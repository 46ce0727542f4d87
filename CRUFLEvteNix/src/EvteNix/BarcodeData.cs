/*
 * Turns caller text or bytes into the list of integer codes that barcode generators read, plus a
 * printable DisplayText. Text goes through ReplaceSpecialChars, whose regex depends on the
 * symbology fixed at construction. Caret escapes become raw values or the FNC and macro constants,
 * which all lie above 255, and other characters become bytes through CharacterOutputEncoding. The
 * Contains flags are only ever raised by parsing, never cleared. SetTheIntsWithOptionalCheckDigit
 * reads InputText, so it relies on an earlier Set(string) that stored it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace EvteNix
{
    /// <summary> Data to be encoded with a barcode.</summary>
    internal class BarcodeData
    {
        public enum Symbology
        {
            Gs1Ai = 0,
            GsDl = 1,
            Gs1Hri = 2,
            Plain = 3
        }

        /// <summary>
        /// Values of 1001 and above lie outside the 0..255 byte range, so generators can tell them
        /// from data bytes; GetReadableCharsOnly drops them from DisplayText.
        /// </summary>
        public const int Fnc1 = 1001;
        public const int Fnc2 = 1002;
        public const int Fnc3 = 1003;
        public const int Fnc4 = 1004;
        public const int Fnc5 = 1005;
        public const int EciCode = 2001;
        public const int StructuredAppendCode = 2002;
        public const int ReaderProgrammingCode = 2003;
        public const int Macro05Code = 2005;
        public const int Macro06Code = 2006;
        private readonly Symbology _symbology;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsEci;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsStructuredAppend;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsMacroChar;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool containsReaderProgrammingChar;

        /// <summary>
        /// Parsed codes from the last Set call. It is null until then, so the indexer, GetLength
        /// and the copy constructor all need a prior Set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> theInts;

        /// <summary>
        /// Filled only by SetTheIntsWithOptionalCheckDigit with calculateCheckDigit true; otherwise
        /// it stays null, which the copy constructor allows for.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> theIntsWithOptionalCheckDigit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string displayText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string inputText;

        /// <summary>
        /// With the default UTF8, any character above 127 becomes several codes; for example, é
        /// becomes 195 and 169.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Encoding characterOutputEncoding = Encoding.UTF8;

        public bool ContainsEci
        {
            get { return containsEci; }
            private set { containsEci = value; }
        }

        public bool ContainsStructuredAppend
        {
            get { return containsStructuredAppend; }
            private set { containsStructuredAppend = value; }
        }

        public bool ContainsMacroChar
        {
            get { return containsMacroChar; }
            private set { containsMacroChar = value; }
        }

        public bool ContainsReaderProgrammingChar
        {
            get { return containsReaderProgrammingChar; }
            private set { containsReaderProgrammingChar = value; }
        }

        public List<int> TheInts
        {
            get { return theInts; }
            private set { theInts = value; }
        }

        /// <summary>
        /// The "TheIntsWithOptionalCheckDigit" contains inputText + checkdigit
        /// </summary>
        public List<int> TheIntsWithOptionalCheckDigit
        {
            get { return theIntsWithOptionalCheckDigit; }
            private set { theIntsWithOptionalCheckDigit = value; }
        }

        public string DisplayText
        {
            get { return displayText; }
            private set { displayText = value; }
        }

        /// <summary>
        /// This will be the data as it was given, not the encoded data.
        /// </summary>
        public string InputText
        {
            get { return inputText; }
            private set { inputText = value; }
        }

        /// <summary>
        /// Characters outside the special char patterns will be encoded per the CharacterOutputEncoding property setting. Default is UTF8 encoding.
        /// </summary>
        public Encoding CharacterOutputEncoding
        {
            set { characterOutputEncoding = value; }
            get { return characterOutputEncoding; }
        }

        public BarcodeData(Symbology symbology)
        {
            this._symbology = symbology;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="bd"></param>
        public BarcodeData(BarcodeData bd)
        {
            // Both lists are copied, so later changes to either object's lists leave the other
            // unaffected. The source must already hold TheInts, because a null list makes the List
            // constructor throw.
            TheInts = new List<int>(bd.TheInts);
            DisplayText = bd.DisplayText;
            InputText = bd.InputText;
            _symbology = bd._symbology;
            CharacterOutputEncoding = bd.CharacterOutputEncoding;
            TheIntsWithOptionalCheckDigit = bd.TheIntsWithOptionalCheckDigit == null ? null : new List<int>(bd.TheIntsWithOptionalCheckDigit);
            ContainsEci = bd.ContainsEci;
            ContainsStructuredAppend = bd.ContainsStructuredAppend;
            ContainsMacroChar = bd.ContainsMacroChar;
            ContainsReaderProgrammingChar = bd.ContainsReaderProgrammingChar;
        }

        /// <summary>
        /// Set data into this object.  Parse and identify special characters that appear
        /// in the character pattern ^000.
        /// </summary>
        /// <param name="theData"></param>
        /// <param name="setInputText"></param>
        public void Set(string theData, bool setInputText = true)
        {
            // With setInputText false, InputText keeps its earlier value, and that earlier value
            // is what SetTheIntsWithOptionalCheckDigit later appends the check digit to.
            if (setInputText)
                InputText = theData;

            TheInts = ReplaceSpecialChars(theData);
            DisplayText = GetReadableCharsOnly(TheInts);
        }

        /// <summary>
        /// Set data into this object.  No checking takes place other than converting to ints.
        /// </summary>
        /// <param name="data"></param>
        public void Set(byte[] data)
        {
            // Clears the existing list in place rather than replacing it, so a reference obtained
            // earlier from TheInts sees the new bytes. Each byte 0..255 is stored unchanged, and
            // InputText and the Contains flags are left as they were.
            if (TheInts == null)
                TheInts = new List<int>();
            TheInts.Clear();
            foreach (var b in data)
            {
                TheInts.Add(b);
            }
            DisplayText = GetReadableCharsOnly(TheInts);
        }

        /// <summary>
        /// Return the int value stored at the specified index.
        /// </summary>
        public int this[int i]
        {
            get { return TheInts[i]; }
        }

        /// <summary>
        /// Return the data at the index as a char.
        /// </summary>
        public char GetAtAsChar(int i)
        {
            return (char) TheInts[i];
        }

        /// <summary>
        /// Called by the generators to get the character at the index and return
        /// it as a digit value.
        /// </summary>
        public int GetAtAsDigit(int i)
        {
            // Gives 0..9 only for the codes 48..57 ('0'..'9'); any other code yields a value
            // outside that range, for example Fnc1 gives 953.
            return TheInts[i] - '0';
        }

        public int GetLength()
        {
            return TheInts.Count;
        }

        /// <summary>
        /// Re-parses the stored InputText with the digit appended, so TheInts itself never gains
        /// the check digit. useDigitInGeneration only picks which list DisplayText is built from. A
        /// null InputText concatenates as empty, which leaves just the digit.
        /// </summary>
        public void SetTheIntsWithOptionalCheckDigit(bool calculateCheckDigit, char checkDigit, bool useDigitInGeneration)
        {
            if (calculateCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(inputText + checkDigit);
                DisplayText = GetReadableCharsOnly(useDigitInGeneration ? TheIntsWithOptionalCheckDigit : TheInts);
            }
            else
            {
                DisplayText = GetReadableCharsOnly(TheInts);
            }
        }

        /// <summary>
        /// Same as the char overload, except that a whole supplement string is appended and parsed
        /// for caret escapes along with the rest of the input.
        /// </summary>
        public void SetTheIntsWithOptionalCheckDigit(bool calculateCheckDigit, string checkDigitSupplement, bool useDigitInGeneration)
        {
            if (calculateCheckDigit)
            {
                TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(inputText + checkDigitSupplement);
                DisplayText = GetReadableCharsOnly(useDigitInGeneration ? TheIntsWithOptionalCheckDigit : TheInts);
            }
            else DisplayText = GetReadableCharsOnly(TheInts);
        }

        private List<int> ReplaceSpecialChars(string s)
        {
            List<int> results = new List<int>();
            string pattern;

            // Each pattern lists longer caret escapes before shorter ones and ends with [\s\S]. As
            // a result, every character not taken by an escape becomes its own one-character
            // match. The default case, used for Gs1Ai, recognises only a caret followed by three
            // digits.
            switch (_symbology)
            {
                case Symbology.Gs1Hri:
                    pattern = @"\^[0-9][0-9][0-9][0-9][0-9][0-9]|\^[0-9][0-9][0-9]|\^M0|\^M1|[\s\S]";
                    break;
                case Symbology.GsDl:
                    pattern = @"\^[0-9][0-9][0-9][0-9][0-9][0-9]|\^[0-9][0-9][0-9]|\^M0|\^M1|\^FNC4|\^RSM|[\s\S]";
                    break;
                case Symbology.Plain:
                    pattern = @"\^[0-9][0-9][0-9][0-9][0-9][0-9]|\^[0-9][0-9][0-9]|\^FNC4|\^F[B-F]|[\s\S]";
                    break;
                default:
                    pattern = @"\^[0-9][0-9][0-9]|[\s\S]";
                    break;
            }

            // IgnoreCase also lets lower-case escapes such as ^m1 or ^rsm match; the ^M0, ^M1 and
            // ^RSM comparisons below are case-insensitive to suit.
            MatchCollection mc = Regex.Matches(s, pattern, RegexOptions.IgnoreCase);
            foreach (Match m in mc)
            {
                if (String.IsNullOrEmpty(m.Value)) continue;

                if (m.Value.StartsWith("^AC", true, CultureInfo.InvariantCulture))
                {
                    int val;
                    if (Int32.TryParse(m.Value.Substring(3, 6), out val))
                    {
                        results.Add(EciCode);
                        results.Add(val);
                        ContainsEci = true;
                    }
                }
                else if (m.Value.StartsWith("^SA", true, CultureInfo.InvariantCulture))
                {
                    ContainsStructuredAppend = true;
                    results.Add(StructuredAppendCode);
                    int val;
                    if (Int32.TryParse(m.Value.Substring(2, 2), out val))
                    {
                        results.Add(val);
                    }
                    if (Int32.TryParse(m.Value.Substring(4, 2), out val))
                    {
                        results.Add(val);
                    }
                    if (Int32.TryParse(m.Value.Substring(6, 5), out val))
                    {
                        results.Add(val);
                    }

                }
                else if (m.Value.Equals("^M1", StringComparison.InvariantCultureIgnoreCase))
                {
                    results.Add(Macro05Code);
                    ContainsMacroChar = true;
                }
                else if (m.Value.Equals("^M0", StringComparison.InvariantCultureIgnoreCase))
                {
                    results.Add(Macro06Code);
                    ContainsMacroChar = true;
                }
                else if (m.Value.Equals("^RSM", StringComparison.InvariantCultureIgnoreCase))
                {
                    results.Add(ReaderProgrammingCode);
                    ContainsReaderProgrammingChar = true;
                }
                else
                {
                    // Everything else goes to SpecialCharToInt: single characters, caret-digit
                    // escapes, and the remaining F forms. That call may add one value or several.
                    SpecialCharToInt(results, m.Value);
                }
            }

            return results;
        }

        /// <summary>
        /// Get a string that contains the region of printable ASCII chars.
        /// </summary>
        private static string GetReadableCharsOnly(IEnumerable<int> l)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int i in l)
            {
                // Keeps only codes 32..126, so control codes, bytes above 126 and all FNC or macro
                // constants vanish: [1001, 65, 29, 66] gives "AB".
                if (i >= 32 && i <= 126) sb.Append((char)i);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Take the special char representation and convert it into an int.  
        /// </summary>
        /// <remarks>Adds -1 if the int conversion fails.</remarks>
        private void SpecialCharToInt(List<int> results, string s)
        {
            // A match that does not start with a caret is a single character. With an encoding set
            // it may expand to several bytes (é under UTF8 gives 195, 169); with a null encoding
            // its UTF-16 code is added directly.
            if (s[0] != '^')
            {
                // Use the CharacterOutputEncoding setting to encode the character
                // as one or more 8 bit values.
                if (CharacterOutputEncoding == null)
                {
                    results.Add(s[0]);
                }
                else
                {
                    var chars = CharacterOutputEncoding.GetBytes(s[0].ToString());
                    foreach(var c in chars)
                    {
                        results.Add(c);
                    }
                }
                return;
            }

            int val;
            switch (s)
            {
                // ^AA and ^FF yield 94, the code of the caret itself, while the other two-letter
                // forms map to FNC1..FNC4. Only exact upper-case spellings match this switch.
                case "^AA":
                case "^FF":
                    results.Add(94);
                    return;
                case "^AB":
                case "^FB":
                    results.Add(Fnc1);
                    return;
                case "^AC":
                case "^FC":
                    results.Add(Fnc2);
                    return;
                case "^AD":
                case "^FD":
                    results.Add(Fnc3);
                    return;
                case "^AE":
                case "^FE":
                    results.Add(Fnc4);
                    return;
            }
            // Otherwise the three characters after the caret are parsed, so "^029" gives 29. A
            // value shorter than four characters, such as a bare caret, or one with non-digits
            // there adds -1. Code128F's validity checks reject that -1.
            if (s.Length < 4 || !Int32.TryParse(s.Substring(1, 3), out val)) results.Add(-1); else results.Add(val);
        }
    }
}
