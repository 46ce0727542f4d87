/*
 * Turns input text into a list of ints, one per character or escape sequence, with marker codes
 * for FNC and other special symbols, and derives the printable display text from that list. Set
 * fills TheInts and DisplayText together, so the indexer, GetAtAsChar, GetAtAsDigit and GetLength
 * rely on it having run, which both text-taking constructors and SetTo ensure.
 * SetTheIntsWithOptionalCheckDigit later rebuilds from InputText plus a check digit, so InputText
 * must still hold the matching source text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace EvteNix
{
  internal class BarcodeData
  {
    /// <summary>
    /// Marker values start above 1000, outside the byte range of ordinary character codes, so they
    /// cannot collide with real characters and GetReadableCharsOnly drops them from DisplayText.
    /// </summary>
    public const int Fnc1 = 1001;
    public const int Fnc2 = 1002;
    public const int Fnc3 = 1003;
    public const int Fnc4 = 1004;
    public const int Fnc5 = 1005;
    public const int EciMarker = 2001;
    public const int StructuredAppendMarker = 2002;
    public const int ReaderProgrammingMarker = 2003;
    public const int MacroCharacter05 = 2005;
    public const int MacroCharacter06 = 2006;

    public bool ContainsEci { get; private set; }
    public bool ContainsStructuredAppend { get; private set; }
    public bool ContainsMacroChar { get; private set; }
    public bool ContainsReaderProgrammingChar { get; private set; }

    public List<int> TheInts { get; private set; }
    public List<int> TheIntsWithOptionalCheckDigit { get; private set; }

    public string DisplayText { get; private set; }

    public string InputText { get; private set; }

    /// <summary>
    /// Character encoding to base-read the characters. Only useful on input of characters allowed by ISO/IEC 15417 (FNC1..FNC4, upper and lower
    /// case characters, digit, text ecc.), anything outside (character with diacritics, greek, cyrillic) only useful on byte-mode capable barcodes (QR-code, PDF417)
    /// </summary>
    public Encoding CharacterEncoding { get; set; }

    private BarcodeData()
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="originalData"></param>
    public BarcodeData(BarcodeData originalData)
    {
      this.TheInts = new List<int>(originalData.TheInts); // Note to avoid side effects this is a deep copy.
      this.DisplayText = originalData.DisplayText;
      this.InputText = originalData.InputText;
      this.TheIntsWithOptionalCheckDigit = originalData.TheIntsWithOptionalCheckDigit == null ? null : new List<int>(originalData.TheIntsWithOptionalCheckDigit);
      this.ContainsEci = originalData.ContainsEci;
      this.ContainsStructuredAppend = originalData.ContainsStructuredAppend;
      this.ContainsMacroChar = originalData.ContainsMacroChar;
      this.ContainsReaderProgrammingChar = originalData.ContainsReaderProgrammingChar;
      this.CharacterEncoding = originalData.CharacterEncoding;
    }

    public BarcodeData(string theTextAsInput, Encoding characterEncoding = null)
    {
      Set(theTextAsInput, true, characterEncoding);
    }

    /// <summary>
    /// Order matters: bytes are escaped first, then parsed into ints, then filtered for display.
    /// With setInputText false the previous InputText is kept, and a null encoding leaves the text
    /// as is but still resets CharacterEncoding.
    /// </summary>
    private void Set(string theTextAsInput, bool setInputText, Encoding characterEncoding = null)
    {
      if (setInputText)
      {
        this.InputText = theTextAsInput;
      }

      CharacterEncoding = characterEncoding;
      if (CharacterEncoding != null)
      {
        byte[] intsFromInput = CharacterEncoding.GetBytes(theTextAsInput);
        string resultText = "";
        // Insert s escape character if necessary.
        foreach (byte b in intsFromInput)
        {
          // Bytes outside printable ASCII become a backslash and three decimal digits, e.g. byte
          // 10 becomes "\010" and byte 200 becomes "\200", which ReplaceSpecialChars then reads
          // back as the ints 10 and 200.
          if ((b < 32) || (b > 126))
          {
            // This char is not a Code 128 valid character, so replace it with the escaped version.
            resultText += @"\" + b.ToString().PadLeft(3, '0');
          }
          else
          {
            //  ok as is.
            resultText += ((char)(b)).ToString();
          }
        }
        theTextAsInput = resultText;
      }

      // Read the characters and generate control codes for special characters Like FNC1..4,
      // change-code (Code B, C to A class) charactes.
      TheInts = ReplaceSpecialChars(theTextAsInput);

      // return only the text that is readable as displayed text.
      // see ISO/IEC 15417.
      DisplayText = GetReadableCharsOnly(TheInts);
    }
    public int this[int i]
    {
      get { return TheInts[i]; }
    }

    public char GetAtAsChar(int i)
    {
      return (char)(TheInts[i]);
    }

    public int GetAtAsDigit(int i)
    {
      // 48 is the code of '0', so '0' to '9' give 0 to 9; any other character gives an
      // out-of-range value without a check.
      return (TheInts[i] - 48);
    }

    public int GetLength()
    {
      return TheInts.Count;
    }

    /// <summary>
    /// When hadSubStringModulo is set, a second list is built from InputText with the check digit
    /// appended and TheInts stays unchanged; includeCheckDigit picks which list DisplayText shows.
    /// Otherwise only DisplayText is reset and any earlier second list is kept.
    /// </summary>
    public void SetTheIntsWithOptionalCheckDigit(bool hadSubStringModulo, char checkDigit, bool includeCheckDigit)
    {
      if (hadSubStringModulo)
      {
        TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkDigit);
        DisplayText = GetReadableCharsOnly(includeCheckDigit ? TheIntsWithOptionalCheckDigit : TheInts);
        return;
      }

      DisplayText = GetReadableCharsOnly(TheInts);
    }

    /// <summary>
    /// Same as the char overload, with the check digit given as a string, so it may add several
    /// characters.
    /// </summary>
    public void SetTheIntsWithOptionalCheckDigit(bool hadSubStringModulo, string checkDigit, bool includeCheckDigit)
    { 
      if (hadSubStringModulo)
      {
        TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkDigit);
        DisplayText = GetReadableCharsOnly(includeCheckDigit ? TheIntsWithOptionalCheckDigit : TheInts);
        return;
      }

      DisplayText = GetReadableCharsOnly(TheInts);
    }

    private List<int> ReplaceSpecialChars(string theString)
    {
      List<int> outputList = new List<int>();
      // Alternatives are tried left to right, so "\FNC1" is taken whole before the one-character
      // escape, and the closing [\s\S] takes any single character. For "A\0651" the matches are
      // "A", "\065" and "1", giving 65, 65 and 49.
      foreach (Match m in Regex.Matches(theString, @"(\\FNC[1-3]|\\[0-9]{3}|\\~\^|(\\[0-9A-Z&\~^\\])|(\\&[0-9]{6,9})|(\\eci[0-9ia]{6})|[\s\S])", RegexOptions.IgnoreCase))
      {
        if (string.IsNullOrEmpty(m.Value))
          continue;

        if (m.Value.StartsWith(@"\ECI", true, CultureInfo.InvariantCulture))
        {
          int eciNumber;
          // The six characters after "\eci" must parse as an integer; a match such as one
          // containing "i" or "a" there is skipped and adds nothing.
          if (!int.TryParse(m.Value.Substring(4, 6), out eciNumber))
            continue;

          outputList.Add(EciMarker);
          outputList.Add(eciNumber);
          ContainsEci = true;
          continue;
        }

        if (m.Value.StartsWith(@"\SA", true, CultureInfo.InvariantCulture))
        {
          ContainsStructuredAppend = true;

          // SA
          outputList.Add(StructuredAppendMarker);

          // arg1
          int arg1;
          if (int.TryParse(m.Value.Substring(2, 2), out arg1))
            outputList.Add(arg1);

          // arg2
          int arg2;
          if (int.TryParse(m.Value.Substring(4, 2), out arg2))
            outputList.Add(arg2);

          // ECI
          int arg3;
          if (!int.TryParse(m.Value.Substring(6, 5), out arg3))
            continue;

          outputList.Add(arg3);
          continue;
        }

        if (m.Value.Equals(@"\EOT", StringComparison.InvariantCultureIgnoreCase))
        {
          outputList.Add(MacroCharacter05);
          ContainsMacroChar = true;
          continue;
        }

        if (m.Value.Equals(@"\RS", StringComparison.InvariantCultureIgnoreCase))
        {
          outputList.Add(MacroCharacter06);
          ContainsMacroChar = true;
          continue;
        }


        if (m.Value.Equals(@"\~MD", StringComparison.InvariantCultureIgnoreCase))
        {
          outputList.Add(ReaderProgrammingMarker);
          ContainsReaderProgrammingChar = true;
          continue;
        }

        outputList.Add(SpecialCharToInt(m.Value));
      }
      return outputList;
    }

    private string GetReadableCharsOnly(IEnumerable<int> listOfInts)
    {
      StringBuilder sb = new StringBuilder();
      foreach (int i in listOfInts)
      {
        // Only 32 to 126 are kept, so control codes, bytes above 126 and all marker values vanish
        // from the display text.
        if ((i < 32) || (i > 126))
          continue;

        sb.Append((char)i);
      }

      return sb.ToString();
    }

    private static int SpecialCharToInt(string input)
    {
      if (input[0] != '\\')
      {
        // A match not starting with a backslash is a single character, returned as its character
        // code.
        return input[0];
      }

      int val;
      switch (input)   
      {
        // "\~^" gives 94, the code of a literal caret.
        case @"\~^": val = 94; break;
        case @"\SHIFT": val = 1001; break;
        case @"\FNC1": val = Fnc1; break;
        case @"\FNC2": val = Fnc2; break;
        case @"\FNC3": val = Fnc3; break;
        default:
          // Three-digit escapes parse directly, e.g. "\065" gives 65; a two-character escape such
          // as "\A" is too short, and one whose next three characters are not digits fails to
          // parse; both give -1.
          if (input.Length < 4 || !int.TryParse(input.Substring(1, 3), out val))
            val = -1;
          break;
      }

      return val;
    }

    public void SetTo(string theTextAsInput, bool setInputText)
    {
      // No encoding is passed here, so CharacterEncoding is set back to null.
      Set(theTextAsInput, setInputText);
    }
  }
}
