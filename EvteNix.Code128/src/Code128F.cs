/*
 * Turns text into the character string a Code128 barcode font draws, using a forced subset A, B or
 * C or an automatically chosen mix. Encode stores the parsed input and the subset in two fields,
 * and CheckValid and BuildPattern both read them, so they work only after Encode has set them;
 * each call replaces them. Each builder starts its checksum from the start value, adds every
 * symbol value times its position, reduces the sum modulo 103, then appends the check symbol and
 * the stop symbol. Auto mode collects raw symbol values and maps them to font characters at the
 * end, while the fixed-subset builders map through EncodeValueIntoFont as they go. C128ToBars
 * instead emits six width characters looked up from Message.C128Bars.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace EvteNix
{
    class Code128F
    {
        /// <summary>
        /// Set by Encode and read by CheckValid and BuildPattern; each Encode call overwrites both.
        /// </summary>
        BarcodeData theBarcode;
        Code128Subset theSubset;
        /// <summary>
        /// These char constants have the numeric values 103 to 106, the Code128 start A, start B,
        /// start C and stop values. They are used both as symbol values and, through
        /// EncodeValueIntoFont, as font characters.
        /// </summary>
        private const char StartA = 'g';
        private const char StartB = 'h';
        private const char StartC = 'i';
        private const char StopChar = 'j';
        /// <summary>
        /// Returns an empty string for empty or invalid input instead of throwing. A subset value
        /// outside the four handled ones throws InvalidEnumArgumentException from CheckValid.
        /// </summary>
        public string Encode(string data, Code128Subset subset)
        {
            // Parses the text into TheInts; the validators below expect plain character codes or
            // the BarcodeData.Fnc1 to Fnc4 markers.
            theBarcode = new BarcodeData(data, null);
            theSubset = subset;
            if (CheckValid())
            {
                return BuildPattern();
            }
            return "";
        }

        //Takes a value from 0 to 106 and returns the character that represents it in the barcode font
        static int EncodeValueIntoFont(int i)
        {
            // Maps symbol values to font character codes: 1 to 94 move up by 32 (value 34 gives
            // 66, 'B'), 95 to 99 move up by 132 to 227 to 231, 0 becomes 232, and 100 to 106
            // become 200 to 206. The loop is a linear range test for 1 to 94.
            for (int j = 1; j <= 94; j++)
            {
                if (i == j)
                {
                    return i + 32;
                }
            }
            if (i >= 95 && i <= 99)
            {
                return i + 132;
            }
            if (i == 0)
            {
                return 232;
            }

            switch (i)
            {
                case 100:
                    return 200;
                case 101:
                    return 201;
                case 102:
                    return 202;
                case 103:
                    return 203;
                case 104:
                    return 204;
                case 105:
                    return 205;
                case 106:
                    return 206;
            }
            // Any other value, including negatives, gives -1, so callers are expected to pass only
            // 0 to 106.
            return -1;
        }

        bool CheckValid()
        {
            // Empty input is rejected here, so the builders never receive an empty list.
            if (theBarcode.TheInts.Count == 0)
            {
                return false;
            }
            switch (theSubset)
            {
                case Code128Subset.Auto:
                    return IsValidAuto(theBarcode.TheInts);
                case Code128Subset.SubsetA:
                    return IsValidA(theBarcode.TheInts);
                case Code128Subset.SubsetB:
                    return IsValidB(theBarcode.TheInts);
                case Code128Subset.SubsetC:
                    return IsValidC(theBarcode.TheInts);
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        string BuildPattern()
        {
            switch (theSubset)
            {
                case Code128Subset.Auto:
                    return Code128Auto(theBarcode.TheInts);
                case Code128Subset.SubsetA:
                    return Code128A(theBarcode.TheInts);
                case Code128Subset.SubsetB:
                    return Code128B(theBarcode.TheInts);
                case Code128Subset.SubsetC:
                    return Code128C(theBarcode.TheInts);
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Accepts the four function markers and any code from 0 to 127; a single code outside that
        /// range makes the whole input invalid.
        /// </summary>
        static bool IsValidAuto(IEnumerable<int> i)
        {
            foreach (int j in i)
            {
                switch (j)
                {
                    case BarcodeData.Fnc1:
                    case BarcodeData.Fnc2:
                    case BarcodeData.Fnc3:
                    case BarcodeData.Fnc4:
                        continue;
                    default:
                        if (j >= 0 && j <= 127)
                        {
                            continue;
                        }
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Subset A covers codes 0 to 95 only, so codes 96 to 127, such as lowercase letters, fail
        /// here; the A builder never shifts to B.
        /// </summary>
        static bool IsValidA(IEnumerable<int> i)
        {
            foreach (int j in i)
            {
                switch (j)
                {
                    case BarcodeData.Fnc1:
                    case BarcodeData.Fnc2:
                    case BarcodeData.Fnc3:
                    case BarcodeData.Fnc4:
                        continue;
                    default:
                        if (j >= 0 && j <= 95)
                        {
                            continue;
                        }
                        return false;
                }
            }
            return true;
        }
        static bool IsValidB(IEnumerable<int> i)
        {
            foreach (int j in i)
            {
                switch (j)
                {
                    case BarcodeData.Fnc1:
                    case BarcodeData.Fnc2:
                    case BarcodeData.Fnc3:
                    case BarcodeData.Fnc4:
                        continue;
                    default:
                        if (j >= 0 && j <= 127)
                        {
                            continue;
                        }
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Accepts only digits and FNC1, and requires an even number of digits before each FNC1 and
        /// at the end, so every digit falls into a pair. For example "12", FNC1, "34" passes, while
        /// "123", FNC1 fails at the FNC1.
        /// </summary>
        static bool IsValidC(IEnumerable<int> i)
        {
            int count = 0;
            foreach (int item in i)
            {
                if (item >= '0' && item <= '9')
                {
                    count++;
                }
                else if (item == BarcodeData.Fnc1)
                {
                    if (MyMath.IsOdd(count))
                    {
                        return false;
                    }
                    count = 0;
                }
                else
                {
                    return false;
                }
            }
            return MyMath.IsEven(count);
        }

        /// <summary>
        /// The outer for loop runs once and only scopes pos, the weight of the next symbol. pos
        /// starts at 1 after the start value, which enters the checksum with weight 1.
        /// </summary>
        string Code128B(IEnumerable<int> i)
        {
            int checkDigit = StartB;
            StringBuilder result = new StringBuilder().Append((char)EncodeValueIntoFont(StartB));
            for (int pos = 1; ; pos++)
            {
                foreach (int c in i)
                {
                    // Codes 0 to 31 have no B value, so a shift symbol (98) comes first and the
                    // character is encoded from subset A. Both take a position, so pos advances
                    // twice.
                    if (IsSubsetAExclusive(c))
                    {
                        result.Append((char)EncodeValueIntoFont(98));
                        checkDigit += 98 * pos;
                        pos++;
                        int tmp2 = EncodeCharInA(c);
                        // The shifted character goes through C128ToBars, which appends six width
                        // characters rather than one font character.
                        result.Append(C128ToBars((char)tmp2));
                        checkDigit += (tmp2 * pos);
                        pos++;
                        continue;
                    }
                    {
                        int tmp = EncodeCharInB(c);
                        result.Append((char)EncodeValueIntoFont(tmp));
                        // Example: "AB" gives 104 + 33*1 + 34*2 = 205, and 205 mod 103 = 102 as
                        // the check value.
                        checkDigit += (tmp * pos);
                        pos++; //the next item needs to know where it is located
                        continue;
                    }
                }
                checkDigit %= 103;
                // The check value is written as bar widths through C128ToBars, while start and
                // stop go through EncodeValueIntoFont.
                result.Append(C128ToBars((char)checkDigit));
                break;
            }
            result.Append((char)EncodeValueIntoFont(StopChar));
            return result.ToString();
        }

        /// <summary>
        /// Follows the same scheme as Code128B, with start A and no shift. Every item, including
        /// codes 0 to 31 and the function markers, is encoded from subset A, so the input must have
        /// passed IsValidA or EncodeCharInA throws.
        /// </summary>
        static string Code128A(IEnumerable<int> i)
        {
            int checkDigit = StartA;
            StringBuilder result = new StringBuilder().Append((char)EncodeValueIntoFont(StartA));
            for (int pos = 1; ; pos++)
            {
                foreach (int c in i)
                {
                    {
                        int tmp = EncodeCharInA(c);
                        result.Append((char)EncodeValueIntoFont(tmp));
                        checkDigit += (tmp * pos);
                        pos++; //the next item needs to know where it is located
                        continue;
                    }
                }
                checkDigit %= 103;
                result.Append(C128ToBars((char)checkDigit));
                break;
            }
            result.Append((char)EncodeValueIntoFont(StopChar));
            return result.ToString();
        }

        /// <summary>
        /// Pairs digits into values 0 to 99 and gives each FNC1 a symbol of its own. It relies on
        /// IsValidC having guaranteed even digit runs.
        /// </summary>
        static string Code128C(List<int> i)
        {
            int checkDigit = StartC;
            StringBuilder result = new StringBuilder().Append((char)EncodeValueIntoFont(StartC));
            for (int pos = 1; ; pos++)
            {
                int tmp = 0;
                bool needToTakeChar = true;
                bool foundChar = false;
                for (int index = 0, count = i.Count; index < count; index++)
                {
                    // needToTakeChar marks the first slot of a pair: a digit there is scaled by
                    // ten and held in tmp, and the next digit completes it.
                    if (needToTakeChar)
                    {
                        // FNC1 can only arrive in the first slot and is flushed at once as a
                        // single symbol.
                        if (i[index] == BarcodeData.Fnc1)
                        {
                            tmp = BarcodeData.Fnc1;
                            foundChar = true;
                        }
                        else
                        {
                            tmp = MyMath.ToDigit((char)i[index]) * 10;
                        }
                        needToTakeChar = false;
                    }
                    else
                    {
                        tmp += MyMath.ToDigit((char)i[index]);
                        foundChar = true;
                    }
                    // Example: "1234" emits 12 at weight 1 and 34 at weight 2, so the checksum is
                    // 105 + 12 + 68 = 185, and 185 mod 103 = 82.
                    if (foundChar)
                    {
                        int tmp2 = EncodeTwoCharsInC(tmp);
                        result.Append((char)EncodeValueIntoFont(tmp2));
                        checkDigit += (tmp2 * pos);
                        pos++;
                        foundChar = false;
                        needToTakeChar = true;
                    }
                }
                checkDigit %= 103;
                break;
            }
            result.Append(C128ToBars((char)checkDigit));
            result.Append((char)EncodeValueIntoFont(StopChar));
            return result.ToString();
        }

        /// <summary>
        /// Collects raw values 0 to 106 as chars in data, switching subsets as the remaining input
        /// changes. It then computes the checksum and maps every value to a font character in one
        /// pass at the end.
        /// </summary>
        static string Code128Auto(List<int> i)
        {
            StringBuilder data = new StringBuilder();
            // The start subset is chosen from the whole input, using the rules in
            // DetermineStartSubset.
            Subset currentSubset = DetermineStartSubset(i);

            switch (currentSubset)
            {
                case Subset.CodeA:
                    data.Append(StartA);
                    break;
                case Subset.CodeB:
                    data.Append(StartB);
                    break;
                case Subset.CodeC:
                    data.Append(StartC);
                    break;
            }

            // numConsumed grows only when input is encoded. An iteration that just appends a
            // switch symbol consumes nothing, and the next iteration runs under the new subset.
            for (int numConsumed = 0; numConsumed < i.Count; )
            {
                // remaining is a fresh copy of the unconsumed tail, rebuilt on every iteration.
                List<int> remaining = i.GetRange(numConsumed, i.Count - numConsumed);
                if (currentSubset == Subset.CodeC)
                {
                    // numDigits counts digits plus each FNC1 as one item, and stops before an FNC1
                    // that would split a pair.
                    int numDigits = CountConsecutiveDigitsOrFnc1AsOneDigit(remaining);
                    int digitCount = 0;
                    for (int j = 0; j < numDigits; j++)
                    {
                        if (remaining[j] == BarcodeData.Fnc1)
                        {
                            data.Append(EncodeTwoCharsInC(BarcodeData.Fnc1));
                            digitCount++;
                            continue;
                        }
                        // A final digit without a partner is left unencoded, so digitCount falls
                        // short of numDigits.
                        if (j + 1 < numDigits)
                        {
                            int code = (((remaining[j]) - '0') * 10) +
                                    (((remaining[j + 1]) - '0'));
                            data.Append(EncodeTwoCharsInC(code));
                            j++;
                            digitCount += 2;
                        }
                    }
                    numConsumed += digitCount;
                    // Example: "12345" starts in C, emits 12 and 34 and leaves the 5. For that
                    // single digit DetermineStartSubset chooses B, so code B (100) is appended and
                    // the 5 is encoded next as 21.
                    if ((digitCount != numDigits) && (numConsumed < i.Count))
                    {
                        currentSubset = DetermineStartSubset(new List<int>() { remaining[digitCount] });
                        data.Append(GetSubsetSwitchChar(currentSubset));
                    }
                    else if ((numConsumed < i.Count) && (numDigits == 0))
                    {
                        // Reached when C is current but the next item is neither a digit nor a
                        // usable FNC1, so the subset is chosen from the whole rest of the input.
                        currentSubset = DetermineStartSubset(i.GetRange(numConsumed, i.Count - numConsumed));
                        data.Append(GetSubsetSwitchChar(currentSubset));
                    }
                }
                else if (currentSubset == Subset.CodeA)
                {
                    // A run worth four or more digit slots, where an FNC1 counts as two, triggers
                    // a switch to C. The switch consumes nothing, so the C branch encodes the run
                    // on the next pass.
                    if (CountConsecutiveDigitsOrFnc1(remaining) >= 4)
                    {
                        currentSubset = Subset.CodeC;
                        data.Append(GetSubsetSwitchChar(currentSubset));
                        continue;
                    }
                    else if (CountSubsetBExclusiveChars(remaining) == 1)
                    {
                        // Exactly one leading character from 96 to 127 is sent after a single
                        // shift (98), and the subset stays A.
                        data.Append('b');
                        data.Append(EncodeCharInB(remaining[0]));
                        numConsumed++;
                    }
                    else if (CountSubsetBExclusiveChars(remaining) > 1)
                    {
                        // Two or more such characters in a row switch the subset to B instead.
                        currentSubset = Subset.CodeB;
                        data.Append(GetSubsetSwitchChar(currentSubset));
                    }
                    else
                    {
                        data.Append(EncodeCharInA(remaining[0]));
                        numConsumed++;
                    }
                }
                else if (currentSubset == Subset.CodeB)
                {
                    // Mirrors the A branch: a long digit run switches to C, and the next pass
                    // encodes it.
                    if (CountConsecutiveDigitsOrFnc1(remaining) >= 4)
                    {
                        currentSubset = Subset.CodeC;
                        data.Append(GetSubsetSwitchChar(Subset.CodeC));
                    }
                    else if (CountSubsetAExclusiveChars(remaining) == 1)
                    {
                        // 'b' is the shift value 98; a lone code from 0 to 31 is encoded from A,
                        // and the subset stays B.
                        data.Append('b');
                        data.Append(EncodeCharInA(remaining[0]));
                        numConsumed++;
                    }
                    else if (CountSubsetAExclusiveChars(remaining) > 1)
                    {
                        currentSubset = Subset.CodeA;
                        data.Append(GetSubsetSwitchChar(currentSubset));
                    }
                    else
                    {
                        data.Append(EncodeCharInB(remaining[0]));
                        numConsumed++;
                    }
                }
            }
            // The start value at index 0 and the first data value at index 1 both get weight 1;
            // after that the weight is the index. For "12345" the values 105, 12, 34, 100, 21 give
            // 105 + 12 + 68 + 300 + 84 = 569, and 569 mod 103 = 54.
            int totalValue = 0;
            for (int j = 0; j < data.Length; j++)
            {
                totalValue += (data[j] * (j == 0 ? 1 : j));
            }
            totalValue %= 103;
            data.Append((char)totalValue);
            data.Append(StopChar);
            string result = "";
            // The raw values become font characters only here, and the check and stop values are
            // mapped the same way.
            foreach (char d in data.ToString())
            {
                result += (char)EncodeValueIntoFont(d);
            }
            return result;
        }

        /// <summary>
        /// Counts the leading digits and adds two for each FNC1 met after an even count. It stops
        /// at any other item, or at an FNC1 after an odd count. Example: "12", FNC1, "34" gives 2,
        /// then 4, then 6.
        /// </summary>
        static int CountConsecutiveDigitsOrFnc1(List<int> i)
        {
            int count = 0;
            foreach (int c in i)
            {
                if (c >= '0' && c <= '9')
                {
                    count++;
                }
                else if (c == BarcodeData.Fnc1)
                {
                    if (MyMath.IsEven(count))
                    {
                        //two more characters have been reserved; one is occupied by the code
                        count += 2;
                    }
                    else
                    {
                        return count;
                    }
                }
                else
                {
                    return count;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts items rather than digit slots: each digit and each accepted FNC1 adds one, and
        /// the parity test uses only the digits since the last FNC1. Example: "12", FNC1, "345"
        /// gives 6; the Code C branch then pairs 12 and 34, emits the FNC1 and leaves the 5.
        /// </summary>
        static int CountConsecutiveDigitsOrFnc1AsOneDigit(List<int> i)
        {
            int countReal = 0;
            int countRealDigits = 0;
            foreach (int c in i)
            {
                switch (c)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        countReal++;
                        countRealDigits++;
                        continue;
                    default:
                        if (c == BarcodeData.Fnc1)
                        {
                            if (MyMath.IsEven(countRealDigits))
                            {
                                countReal++;
                                countRealDigits = 0;
                            }
                            else
                            {
                                return countReal;
                            }
                        }
                        else
                        {
                            return countReal;
                        }
                        continue;
                }
            }
            return countReal;
        }

        /// <summary>
        /// Picks C when the leading run is exactly 2 or at least 4 digit slots. Otherwise it picks
        /// A if a code from 0 to 31 appears before any code from 96 to 127, and B in every other
        /// case, including empty input.
        /// </summary>
        static Subset DetermineStartSubset(List<int> i)
        {
            int numDigits = CountConsecutiveDigitsOrFnc1(i);
            switch (numDigits)
            {
                case 2:
                    return Subset.CodeC;
                default:
                    if (numDigits >= 4)
                    {
                        return Subset.CodeC;
                    }
                    else
                    {
                        bool encounteredB = false;
                        foreach (int c in i)
                        {
                            if (IsSubsetBExclusive(c))
                            {
                                encounteredB = true;
                            }
                            if (encounteredB)
                            {
                                continue;
                            }
                            if (IsSubsetAExclusive(c))
                            {
                                return Subset.CodeA;
                            }
                        }
                        return Subset.CodeB;
                    }
            }
        }

        /// <summary>
        /// These chars hold the raw switch values 101, 100 and 99, which Code128Auto appends to
        /// data before the final mapping.
        /// </summary>
        private static char GetSubsetSwitchChar(Subset s)
        {
            switch (s)
            {
                case Subset.CodeA:
                    return 'e';
                case Subset.CodeB:
                    return 'd';
                case Subset.CodeC:
                    return 'c';
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Maps codes 32 to 95 to values 0 to 63 and control codes 0 to 31 to 64 to 95; for example
        /// 'A' (65) gives 33 and a tab (9) gives 73. FNC1 to FNC4 become 102, 97, 96 and 101, and
        /// anything else throws ArgumentException.
        /// </summary>
        static char EncodeCharInA(int i)
        {
            for (int j = 32; j <= 95; j++)
            {
                if (i == j)
                {
                    return (char)(i - 32);
                }
            }
            for (int j = 0; j <= 63; j++)
            {
                if (i == j)
                {
                    return (char)(i + 64);
                }
            }
            switch (i)
            {
                case BarcodeData.Fnc1:
                    return 'f';
                case BarcodeData.Fnc2:
                    return 'a';
                case BarcodeData.Fnc3:
                    return '`';
                case BarcodeData.Fnc4:
                    return 'e';
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Codes 32 to 127 become 0 to 95, so a space gives 0 and 'a' (97) gives 65. FNC4 is 100 in
        /// this subset instead of 101, and anything else throws.
        /// </summary>
        static char EncodeCharInB(int i)
        {
            for (int j = 32; j <= 127; j++)
            {
                if (i == j)
                {
                    return (char)(i - 32);
                }
            }
            switch (i)
            {
                case BarcodeData.Fnc1:
                    return 'f';
                case BarcodeData.Fnc2:
                    return 'a';
                case BarcodeData.Fnc3:
                    return '`';
                case BarcodeData.Fnc4:
                    return 'd';
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Values 0 to 99 pass through unchanged as one double-digit symbol, FNC1 becomes 102, and
        /// anything else throws.
        /// </summary>
        static char EncodeTwoCharsInC(int i)
        {
            for (int j = 0; j <= 99; j++)
            {
                if (i == j)
                {
                    return (char)i;
                }
            }
            switch (i)
            {
                case BarcodeData.Fnc1:
                    return 'f';
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Counts only the leading run of codes 0 to 31 and stops at the first other item, so a
        /// later run is not counted.
        /// </summary>
        static int CountSubsetAExclusiveChars(IEnumerable<int> i)
        {
            int result = 0;
            foreach (int j in i)
            {
                if (IsSubsetAExclusive(j))
                {
                    result++;
                }
                else
                {
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts only the leading run of codes 96 to 127, with the same early stop.
        /// </summary>
        static int CountSubsetBExclusiveChars(IEnumerable<int> i)
        {
            int result = 0;
            foreach (int j in i)
            {
                if (IsSubsetBExclusive(j))
                {
                    result++;
                }
                else
                {
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts leading ASCII digits, with none of the FNC1 handling of the two counters above.
        /// </summary>
        static int CountConsecutiveDigits(IEnumerable<int> i)
        {
            int count = 0;
            foreach (int j in i)
            {
                if (j >= '0' && j <= '9')
                {
                    count++;
                }
                else
                {
                    return count;
                }
            }
            return count;
        }


        /// <summary>
        /// Control codes 0 to 31 exist in subset A but not in B.
        /// </summary>
        static bool IsSubsetAExclusive(int i)
        {
            if (i >= 0 && i <= 31)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Codes 96 to 127 exist in subset B but not in A.
        /// </summary>
        static bool IsSubsetBExclusive(int i)
        {
            if (i >= 96 && i <= 127)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads six digits for symbol value i from Message.C128Bars, starting at i * 6. A digit d
        /// becomes d - 1 + 180 at an even position and d - 1 + 184 at an odd one, so a '2' in the
        /// first slot gives 181. Bars and spaces therefore use separate character ranges.
        /// </summary>
        static string C128ToBars(char i)
        {
            string result = "";
            for (int j = 0; j < 6; j++)
            {
                int width = Message.C128Bars[i * 6 + j] - '0' - 1;
                if (j % 2 == 0)
                {
                    width += 180;
                }
                else
                {
                    width += 184;
                }
                result += (char)width;
            }
            return result;
        }

        /// <summary>
        /// Tracks the current subset inside Auto mode only; it is separate from the public
        /// Code128Subset option.
        /// </summary>
        enum Subset
        {
            CodeA,
            CodeB,
            CodeC
        }
    }
}
