using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvteNix
{
    /// <summary>
    /// This class assists in Code128 GS1-128 EAN-128 encoding.
    /// </summary>
    internal partial class Gs1128
    {
        /// <summary>
        /// Converts the GS1 data to a Code128 input string.
        /// </summary>
        /// <param name="input">Whole Input Text (string).</param>
        public static string GetAsCode128InputString(string input)
        {
            if (string.IsNullOrEmpty(input))
                return CONST_EMPTYSTR;
            return ConvertToCode128InputString(AddCheckDigits(input));
        }

        /// <summary>
        /// Converts the GS1 data to an input string without the leading FNC1.
        /// </summary>
        /// <param name="input">Whole input data (string).</param>
        public static string GetAsQrInputString(string input)
        {
            string res = GetAsCode128InputString(input);
            if (res.Length < 3)
                return res;
            return res.Remove(0, 3);
        }

        /// <summary>
        /// This method returns the display text of the GS1 data, formatted as requested.
        /// Please use Code128 barcode type when using this method.
        /// </summary>
        /// <param name="input">the Gs1128 data (string).</param>
        /// <param name="gs1TextFormat">text formatting: without AIs, with parenths or with spaces, newlines, etc.</param>
        /// <param name="useMultilines">when set, no separator is put between the AIs and each AI goes on its own line.</param>
        /// <returns>Formatted Text.</returns>

        public static string EncodeText(
            string input, Gs1AiTextFormat gs1TextFormat, bool useMultilines = false
        )
        {
            if (string.IsNullOrEmpty(input))
                return CONST_EMPTYSTR;

            List<AiWithValue> aiList = AddCheckDigits(input);
            if (aiList == null)
                return CONST_EMPTYSTR;

            string hiddenCode128String = ConvertToCode128InputString(aiList);

            string formatString = GetFormatNew(aiList, gs1TextFormat, useMultilines);

            return SetDisplayTextFormat(hiddenCode128String, formatString);
        }

        /// <summary>
        /// This method returns the display text of the GS1 data, formatted by a formatting string
        /// (each "?" is replaced by the next data character).
        /// Please use Code128 barcode type when using this method.
        /// </summary>
        /// <param name="input">GS1-128 string here</param>
        /// <param name="formattingString">Formatting string here (one character per "barcode character", placeholder: "?")</param>
        /// <returns>Formatted Text.</returns>

        public static string EncodeText(string input, string formattingString)
        {
            if (string.IsNullOrEmpty(input))
                return CONST_EMPTYSTR;

            List<AiWithValue> aiList = AddCheckDigits(input);
            if (aiList == null)
                return CONST_EMPTYSTR;

            string hiddenCode128String = ConvertToCode128InputString(aiList);

            return SetDisplayTextFormat(hiddenCode128String, formattingString);
        }

        /// <summary>
        /// An application identifier with its value.
        /// </summary>
        private struct AiWithValue
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string mAi;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string mValue;

            public AiWithValue(string ai, string value)
            {
                Ai = ai;
                Value = value;
            }

            public string Ai { get => mAi; private set => mAi = value; }
            public string Value { get => mValue; private set => mValue = value; }
        }

        /// <summary>
        /// Do the "smart" modulo10 conversion
        /// </summary>
        private static List<AiWithValue> AddCheckDigits(string input)
        {
            List<AiWithValue> retList = input.StartsWith(CONST_OPENBRACKET) ? ConvertFromParenths(input) : ConvertFromNormalInput(input);
            if (retList == null || retList.Count == 0)
                return null;
            int aiEnd = retList.Count;
            for (int b = 0; b < aiEnd; b++)
            {
                AiWithValue aiWithValue = retList[b];
                AiNumber? found = Gs1AppIdentifiers.FindAi(System.Convert.ToInt32(aiWithValue.Ai));
                if (found != null)
                {
                    AiNumber theAi = found.Value;
                    string checkedValue;
                    if (theAi.RequiresCheckDigit)
                    {
                        if (aiWithValue.Value.Length < theAi.CheckDigitPosition - 1)
                            return null;

                        string aiValue = aiWithValue.Value.Substring(0, theAi.CheckDigitPosition - 1);
                        string aiEndValue = "";

                        if (aiWithValue.Value.Length >= theAi.CheckDigitPosition)
                        {
                            aiEndValue = aiWithValue.Value.Substring(theAi.CheckDigitPosition);
                        }
                        string checkDigit = Mod10(aiValue);

                        if (checkDigit == "")
                            return null;

                        checkedValue = aiValue + checkDigit + aiEndValue;
                    }
                    else
                    {
                        checkedValue = aiWithValue.Value;
                    }

                    int minLength = theAi.MinLengthNumeric + theAi.MinLengthText;
                    int maxLength = theAi.MaxLengthNumeric + theAi.MaxLengthText;
                    int len = checkedValue.Length;
                    if (len < minLength || len > maxLength)
                        return null;

                    retList[b] = new AiWithValue(theAi.AiAsText, checkedValue);
                }
                else
                {
                    return null;
                }
            }
            return retList;
        }

        /// <summary>
        /// Builds the Code128 input string from the list of AIs and values.
        /// </summary>
        private static string ConvertToCode128InputString(List<AiWithValue> aiList)
        {
            if (aiList == null)
                return CONST_EMPTYSTR;
            string result = CONST_FNC1;

            int aiLength = aiList.Count;
            for (int a = 0; a < aiLength; a++)
            {
                AiNumber? tmp = Gs1AppIdentifiers.FindAi(System.Convert.ToInt32(aiList[a].Ai));
                if (tmp == null) return CONST_EMPTYSTR;
                result += tmp.Value.AiAsText + aiList[a].Value;

                if (tmp.Value.MustUseFnc1 && a < aiLength - 1)
                {
                    result += CONST_FNC1;
                }
            }
            return result;
        }

        /// <summary>
        /// Calculates the modulo 10 check digit.
        /// </summary>
        private static string Mod10(string data)
        {
            if (string.IsNullOrEmpty(data))
                return CONST_EMPTYSTR;
            int dataLength = data.Length;
            int checkSum = 0;

            for (int a = dataLength - 1; a >= 0; a--)
            {
                int tmp = data[a] - '0';

                if (tmp < 0 || tmp > 9)
                    return CONST_EMPTYSTR;

                if ((dataLength - a) % 2 == 0)
                    checkSum += tmp;
                else
                    checkSum += 3 * tmp;
                checkSum %= 10;
            }

            int result = 10 - checkSum;
            if (result == 10) result = 0;
            return result.ToString();
        }

        /// <summary>
        /// Extracts data from input. Must be in Brackets "(Ai)Value" !
        /// </summary>
        private static List<AiWithValue> ConvertFromParenths(string input)
        {
            List<AiWithValue> ret = new List<AiWithValue>();

            MatchCollection matchCollection = Regex.Matches(input, CONST_BRACKETREGEX);

            int totlen = 0;
            foreach (Match theMatch in matchCollection)
            {
                if (string.IsNullOrEmpty(theMatch.Value))
                    continue;

                totlen += theMatch.Value.Length;
                string ai = theMatch.Groups[CONST_AI].Captures[0].Value;
                string value = theMatch.Groups[CONST_VALUE].Captures[0].Value;
                ret.Add(new AiWithValue(ai, value));
            }

            //if whole string not processed?
            if (totlen != input.Length)
                return null;

            return ret;
        }

        /// <summary>
        /// Extracts data from input without brackets.
        /// </summary>
        private static List<AiWithValue> ConvertFromNormalInput(string input)
        {
            if (input.StartsWith(CONST_FNC1, StringComparison.InvariantCultureIgnoreCase))
            {
                input = input.Substring(3);
            }

            List<AiWithValue> ret = new List<AiWithValue>();

            BarcodeData bd = new BarcodeData(BarcodeData.Symbology.Plain);
            bd.Set(input, true);

            int numbElements = bd.TheInts.Count;
            int d = 0;

            while (d < numbElements)
            {
                //En.Wiki.org/wiki/GS1-128 says:
                //Two digit Ai's may be followed by 1 digit which is also an Ai
                //Three digit Ai's may be followed by 1 or 2 digits which is also an Ai

                if (d + 2 >= numbElements)
                    return null;

                int f = bd.TheInts[d++];
                int g = bd.TheInts[d++];
                if (!f.IsDigit() || !g.IsDigit())
                    return null;

                f -= '0';
                g -= '0';
                int ai = f * 10 + g;
                AiNumber? potentialAi = Gs1AppIdentifiers.FindAi(ai);

                //See En.Wiki explanation above
                if (potentialAi == null && d + 1 < numbElements)
                {
                    int h = bd.TheInts[d++];
                    if (!h.IsDigit())
                        return null;
                    h -= '0';
                    ai = ai * 10 + h;
                    potentialAi = Gs1AppIdentifiers.FindAi(ai);
                }

                // 2nd try
                if (potentialAi == null && d + 1 < numbElements)
                {
                    int h = bd.TheInts[d++];
                    if (!h.IsDigit())
                        return null;
                    h -= '0';
                    ai = ai * 10 + h;
                    potentialAi = Gs1AppIdentifiers.FindAi(ai);
                }

                if (potentialAi == null)
                    return null;

                // Found AppIdentifier and number of Values
                string value = CONST_EMPTYSTR;
                int valueCounter = 0;
                int valueStart = d; // save start
                if (potentialAi.Value.MustUseFnc1)
                {
                    //Finish value with FNC1 !
                    while (d < numbElements && bd.TheInts[d++] != BarcodeData.Fnc1)
                    {
                        valueCounter++;
                    }
                }
                else
                {
                    valueCounter = potentialAi.Value.MaxLengthNumeric + potentialAi.Value.MaxLengthText;
                    d += valueCounter;
                }

                for (int i = valueStart; i < valueStart + valueCounter; i++)
                {
                    if (valueStart + valueCounter > numbElements)
                        return null;
                    value += ((char)bd.TheInts[i]).ToString();
                }

                AiWithValue toReturn = new AiWithValue(potentialAi.Value.AiAsText, value);

                ret.Add(toReturn);
            }

            return ret;
        }

        /// <summary>
        /// Makes final visible formatted text... using the format text (if supplied)
        /// </summary>
        private static string SetDisplayTextFormat(string activeString, string formatText)
        {
            BarcodeData bd = new BarcodeData(BarcodeData.Symbology.Plain);
            bd.Set(activeString, true);

            string theData = bd.DisplayText;

            int dataLen = theData.Length;
            int cnt = 0;
            string result = CONST_EMPTYSTR;

            for (int i = 0; i < formatText.Length; i++)
            {
                char tmp = formatText[i];
                if (cnt >= dataLen)
                {
                    break;
                }

                if (tmp == '?')
                    result += theData[cnt++].ToString();
                else
                    result += tmp;
            }

            if (cnt < dataLen)
            {
                result += theData.Substring(cnt);
            }
            return result;
        }

        /// <summary>
        /// Gs1128 text formatter: Get the "?"-characters in to the correct positions.
        /// </summary>
        private static string GetFormatNew(
            List<AiWithValue> input, Gs1AiTextFormat valueFormatType, bool useMultilines = false
        )
        {
            string sepValue = CONST_EMPTYSTR;
            switch (valueFormatType)
            {
                case Gs1AiTextFormat.Parentheses:
                    sepValue = CONST_EMPTYSTR;
                    break;
                case Gs1AiTextFormat.ParenthesesAndSpaces:
                    sepValue = CONST_VALUESEPARATOR;
                    break;
                case Gs1AiTextFormat.GroupByFour:
                    return CONST_GROUPBYFOUR;
            }

            string inputFormat = new string('?', 200);

            string resultA = CONST_EMPTYSTR;

            for (int i = 0; i < input.Count; i++)
            {
                AiWithValue temp = input[i];

                if (!string.IsNullOrEmpty(resultA) && !useMultilines)
                    resultA += sepValue;

                if (valueFormatType == Gs1AiTextFormat.None)
                {
                    resultA += new string('?', temp.Ai.Length + temp.Value.Length);
                }
                else if (valueFormatType == Gs1AiTextFormat.ParenthesesAndSpaces && temp.Ai == "8020_")
                {
                    resultA += CONST_08020formatString;
                }
                else if (valueFormatType == Gs1AiTextFormat.ParenthesesAndSpaces && 
                    temp.Ai == "8410_")
                {
                    resultA += CONST_08410formatString;
                }
                else
                {
                    resultA +=
                        CONST_OPENBRACKET + inputFormat.Substring(0, temp.Ai.Length) + CONST_CLOSEBRACKET + sepValue + inputFormat.Substring(0, temp.Value.Length);
                }

                if (useMultilines && i != input.Count - 1)
                {
                    resultA += Environment.NewLine;
                }
            }
            return resultA;
        }
    }
}
