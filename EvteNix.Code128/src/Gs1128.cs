using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvteNix
{
  class Gs1128
  {
    private struct AiWithValue
    {
      public AiWithValue(string ai, string value)
        : this()
      {
        Ai = ai;
        Value = value; 
      }

      public string Ai { get; private set; }
      public string Value { get; private set; }
    }

    public string GetAsCode128InputString(string inputWithParenth)
    {
      if (string.IsNullOrEmpty(inputWithParenth))
      {
        return "";
      }

      return ConvertToCode128InputString(AddCheckDigits(inputWithParenth));
    }

    public string GetAsQrInputString(string inputWithParenth)
    {
      string code128 = GetAsCode128InputString(inputWithParenth);
      return code128.Length < 5 ? code128 : code128.Remove(0, 5);
    }

    // no check digit checking.
    public string EncodeText(string inputWithParenth, Gs1AiTextFormat format, bool useMultilines = false)
    {
      if (string.IsNullOrEmpty(inputWithParenth))
        return "";

      List<AiWithValue> intermediateForm = AddCheckDigits(inputWithParenth);
      if (intermediateForm == null)
        return "";

      string code128Input = ConvertToCode128InputString(intermediateForm);
      string formatString = GetFormatNew(intermediateForm, format, useMultilines);

      return SetDisplayTextFormat(code128Input, formatString);
    }

    public string EncodeText(string inputWithParenth, string formatString)
    {
      if (string.IsNullOrEmpty(inputWithParenth))
        return "";

      List<AiWithValue> intermediateForm = AddCheckDigits(inputWithParenth);
      if (intermediateForm == null)
        return "";

      string code128Input = ConvertToCode128InputString(intermediateForm);
      return SetDisplayTextFormat(code128Input, formatString);
    }

    private List<AiWithValue> AddCheckDigits(string input)
    {
      List<AiWithValue> aiAndValueList = 
        input.StartsWith("(") 
        ? ConvertFromParenths(input) 
        : ConvertFromNormalInput(input);
      if (aiAndValueList == null)
        return null;

      if (aiAndValueList.Count == 0)
      return null;

      // for each AiWithValue, try to add the check digit if required.
      int maxIndex = aiAndValueList.Count;
      for (int aiIndex = 0; aiIndex < maxIndex; aiIndex++)
      {
        AiWithValue tup = aiAndValueList[aiIndex];

        AiNumber? ai = Gs1AppIdentifiers.FindAi(Convert.ToInt32(tup.Ai));

        if(!ai.HasValue)
          {
            // unknown AI - error.
            return null;
          }
        AiNumber theAI = ai.Value;

        string theValueText;
        // does a check digit need to be added?
        if (theAI.RequiresCheckDigit)
        {
          // yes. have to add a check digit to result.
          // first verify that we have enough values:
          if (tup.Value.Length < theAI.CheckDigitPosition - 1)
          {
            return null;
          }

          // create the string without the check digit and check out the rest of the string...
          string inputNoCheck = tup.Value.Substring(0, theAI.CheckDigitPosition - 1);
          string restOfString = "";
          if (tup.Value.Length >= theAI.CheckDigitPosition)
          {
            restOfString = tup.Value.Substring(theAI.CheckDigitPosition);
          }
          string theCheckDigit = Mod10(inputNoCheck);
          if (theCheckDigit == "")
          {
            return null;
          }

          theValueText = inputNoCheck + theCheckDigit + restOfString;
        }
        else
        {
          theValueText = tup.Value;
        }

        // Check the length of the value. d:look at number of characters, regardless of text and numeric parts
        int lengthMin = theAI.MinLengthNumeric + theAI.MinLengthText;
        int lengthMax = theAI.MaxLengthNumeric + theAI.MaxLengthText;
        int realLength = theValueText.Length;
        if (realLength < lengthMin || realLength > lengthMax)
        {
          return null;
        }

        // create the AiWithValue at the index again with the AI and the Value with the check digit.
        aiAndValueList[aiIndex] = new AiWithValue(theAI.AiAsText, theValueText);
      }
      return aiAndValueList;
    }

    private string ConvertToCode128InputString(List<AiWithValue> tupleList)
    {
      if (tupleList == null)
      {
        return "";
      }

      string code128 = @"\FNC1";
      int count = tupleList.Count;
      for (int i = 0; i < count; i++)
      {
        AiNumber? ainumberNullable = Gs1AppIdentifiers.FindAi(Convert.ToInt32(tupleList[i].Ai));
        if (!ainumberNullable.HasValue)
        {
          return "";
        }
        code128 += ainumberNullable.Value.AiAsText + tupleList[i].Value;
        if ((ainumberNullable.Value.MustUseFnc1) && (i < count - 1))
        {
          code128 += @"\FNC1";
        }
      }
      return code128;
    }

    private static string Mod10(string input)
    {
      if (string.IsNullOrEmpty(input))
      {
        return "";
      }

      int length = input.Length;
      int sum = 0;
      for (int pos = length - 1; pos >= 0; pos--)
      {
        int digit = input[pos] - '0';
        if ((digit < 0) || (digit > 9))
        {
          return "";
        }
        if (((length - pos) % 2) == 0)
        {
          sum += digit;
        }
        else
        {
          sum += 3 * digit;
        }
        sum %= 10;
      }
      int checkDigit = 10 - sum;
      if (checkDigit == 10)
      {
        checkDigit = 0;
      }
      return checkDigit.ToString();
    }

    private List<AiWithValue> ConvertFromParenths(string parenthAndValues)
    {
      List<AiWithValue> returnValue = new List<AiWithValue>();
      MatchCollection matches = Regex.Matches(parenthAndValues, @"\((?<ai>[0-9]{2,4})\)(?<data>[^(]+)");

      int totalLengthAnalyzed = 0;
      foreach (Match m in matches)
      {
        if (string.IsNullOrEmpty(m.Value))
          continue;
        totalLengthAnalyzed += m.Value.Length;
        string ai = m.Groups["ai"].Captures[0].Value;
        string data = m.Groups["data"].Captures[0].Value;

        returnValue.Add(new AiWithValue(ai, data));
      }

      // check our work - did we catch all the data in the Regex?
      if (totalLengthAnalyzed != parenthAndValues.Length)
      {
        return null;
      }

      return returnValue;
    }

    // inputs that have no parenthsies; use fixed lengths and fnc1s.
    private List<AiWithValue> ConvertFromNormalInput(string input)
    {
      if (input.StartsWith(@"\FNC1", StringComparison.InvariantCultureIgnoreCase))
      {
        input = input.Substring(5);
      }

      List<AiWithValue> returnValue = new List<AiWithValue>();
      BarcodeData bd = new BarcodeData(input);

      int length = bd.TheInts.Count;
      int i = 0;
      while (i < length)
      {
        // not enough characters left for an AI and its data: error.
        if (i + 2 >= length)
        {
          return null;
        }

        // get the AI as an integer.
        int firstDigit = bd.TheInts[i++] - '0';
        int secondDigit = bd.TheInts[i++] - '0';
        int ai = (firstDigit * 10) + secondDigit;
        AiNumber? aiNumber = Gs1AppIdentifiers.FindAi(ai);
        // try to read ahead to get the AI number.
        if (!aiNumber.HasValue && (i + 1 < length))
        {
          // not a 2-digit; try a 3-digit.
          ai = (ai * 10) + bd.TheInts[i++] - '0';
          aiNumber = Gs1AppIdentifiers.FindAi(ai);
        }

        if (!aiNumber.HasValue && (i + 1 < length))
        {
          // try a 4 digit.
          ai = (ai * 10) + bd.TheInts[i++] - '0';
          aiNumber = Gs1AppIdentifiers.FindAi(ai);
        }

        if (!aiNumber.HasValue)
        {
          // output some kind of input invalid result.
          return null;
        }

        // now get the data for the AI:
        string theValue = "";
        int dataLengthToGet = 0;

        int startDataIndex = i;

        // since we got the AI, get the next value:
        // in the www.gs1.org Element String Syntax;
        // if data must be used in a FNC1 field, then find it. 
        // else (otherwise) get the AI's MaxLengthNumeric + MaxLengthText.
        // Note that we don't get the exact number of numeric and text values since
        // we want to be flexible in input.
        if (aiNumber.Value.MustUseFnc1)
        {
          // get rest of fnc1 data seperated by \FNC1
          while (i < length && bd.TheInts[i++] != BarcodeData.Fnc1)
          {
            dataLengthToGet++;
          }
        }
        else
        {
          // don't use FNC1, so just get the number of chars.
          // this only works well for when the AIs don't require check digits.
          dataLengthToGet = aiNumber.Value.MaxLengthNumeric + aiNumber.Value.MaxLengthText;
          i += dataLengthToGet;
        }

        for (int j = startDataIndex; j < startDataIndex + dataLengthToGet; j++)
        {
          if (startDataIndex + dataLengthToGet > length)
          {
            return null;
          }
          theValue += ((char)(bd.TheInts[j])).ToString();
        }

        AiWithValue atuple = new AiWithValue(aiNumber.Value.AiAsText, theValue);
        returnValue.Add(atuple);
      }

      return returnValue;
    }

    private string SetDisplayTextFormat(string csiCode128Input, string formatString)
    {
      BarcodeData csiBarcodeData = new BarcodeData(csiCode128Input);
      string aiCode128Text = csiBarcodeData.DisplayText;

      string returnValue = "";
      int aiTextIndex = 0;

      foreach (char theChar in formatString)
      {
        // stop once all the unformatted text is used.
        if (aiTextIndex >= aiCode128Text.Length)
        {
          break;
        }

        // it's '?'? then take the unformatted text.
        if (theChar == '?')
        {
          returnValue += aiCode128Text[aiTextIndex++]; 
        }
        else
        {
          // otherwise add in the format character
          returnValue += theChar;
        }
      }

      // add in the last part of text if required.
      if (aiTextIndex < aiCode128Text.Length)
      {
        returnValue += aiCode128Text.Substring(aiTextIndex);
      }

      return returnValue;
    }

    private string GetFormatNew(List<AiWithValue> aiAndValues, Gs1AiTextFormat format, bool useMultilines = false)
    {
      string separator = "";

      switch (format)
       {
        case Gs1AiTextFormat.Parentheses:
          separator = "";
          break;
        case Gs1AiTextFormat.ParenthesesAndSpaces:
          separator = " ";
          break;
        case Gs1AiTextFormat.GroupByFour:
          return @"???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ????";
      }


      string placeholders = new string('?', 200);
      string formatString = "";

      for (int index = 0; index < aiAndValues.Count; index++)
      {
        AiWithValue aiTuple = aiAndValues[index];

        if (!string.IsNullOrEmpty(formatString) && !useMultilines)
        {
          formatString += separator;
        }

        if (format == Gs1AiTextFormat.None)
        {
          formatString += new string('?', (aiTuple.Ai.Length + aiTuple.Value.Length));
        }
        else if ((format == Gs1AiTextFormat.ParenthesesAndSpaces) && (aiTuple.Ai == @"(11)"))
        {
          formatString += @"?????? ";
        }
        else if ((format == Gs1AiTextFormat.ParenthesesAndSpaces) && (aiTuple.Ai == @"(91)"))
        {
          formatString += @"??? =2";
        }
        else
        { 
          formatString += @"(" + placeholders.Substring(0, aiTuple.Ai.Length) + @")" + separator + placeholders.Substring(0, aiTuple.Value.Length);
        }

        // add newlines as appropriate...
        if (useMultilines && index != aiAndValues.Count - 1)
        {
          formatString += Environment.NewLine;
        }
      }

      return formatString;
    }
  }
}
