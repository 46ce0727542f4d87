/*
 * Builds the font character string for a Code 128 barcode from plain text. Encode parses the input
 * through BarcodeData with the Plain symbology and stores it, with the requested subset, in
 * instance fields; CheckValid and BuildPattern then dispatch on that subset to a validator and an
 * encoder. Each encoder emits a start symbol, the data symbols, a position-weighted modulo 103
 * checksum and a stop symbol. Symbol values reach the output through EncodeValueIntoFont or
 * C128ToBars. Auto mode moves between subsets A, B and C, guided by the counting helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

// ReSharper disable once CheckNamespace

namespace EvteNix
{
    internal partial class Code128F
    {
        #region Fields

        /// <summary>
        /// Start and stop symbols held as their Code 128 values in char form: 'g' is 103, 'h' 104,
        /// 'i' 105, 'j' 106. Other letters below follow the same scheme: 'b' 98 for shift, then 'c'
        /// 99, 'd' 100, 'e' 101 and 'f' 102.
        /// </summary>
        private const char StartA = 'g';
        private const char StartB = 'h';
        private const char StartC = 'i';
        private const char StopChar = 'j';

        /// <summary>
        /// Set by every Encode call and read by CheckValid and BuildPattern, so those two only ever
        /// see the most recent input on this instance.
        /// </summary>
        private BarcodeData _barcodeData;


        private Code128Subset _subset;

        #endregion Fields

        private enum Subset
        {
            CodeA = 0,
            CodeB = 1,
            CodeC = 2
        }

        #region Methods

        /// <summary>
        /// Empty input and invalid input both produce an empty string.
        /// </summary>
        public string Encode(string data, Code128Subset subset)
        {
            _barcodeData = new BarcodeData(BarcodeData.Symbology.Plain);
            _barcodeData.Set(data, true);
            _subset = subset;

            return CheckValid() ? BuildPattern() : "";
        }

        /// <summary>
        /// Maps a symbol value 0..106 to the font's character code. Values 1..94 shift up by 32 (33
        /// becomes 65, 'A'), 95..99 become 227..231, 0 becomes 232 and 100..106 become 200..206, so
        /// start B (104) becomes 204. Any other value returns -1.
        /// </summary>
        private static int EncodeValueIntoFont(int value)
        {
            if (value >= 1 && value <= 94) return value + 32;

            if (value >= 95 && value <= 99) return value + 132;

            switch (value)
            {
                case 0:
                    return 232;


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

            return -1;
        }

        private bool CheckValid()
        {
            bool returnValue;

            // An empty code list is rejected before the subset is looked at.
            if (_barcodeData.TheInts.Count == 0)
            {
                returnValue = false;
            }
            else
            {
                switch (_subset)
                {
                    case Code128Subset.Auto:
                        returnValue = IsValidAuto(_barcodeData.TheInts);
                        break;
                    case Code128Subset.SubsetA:
                        returnValue = IsValidA(_barcodeData.TheInts);
                        break;
                    case Code128Subset.SubsetB:
                        returnValue = IsValidB(_barcodeData.TheInts);
                        break;
                    case Code128Subset.SubsetC:
                        returnValue = IsValidC(_barcodeData.TheInts);
                        break;
                    default:
                        throw new InvalidEnumArgumentException("Invalid Code128Subset");

                }
            }

            return returnValue;

        }

        private string BuildPattern()
        {
            switch (_subset)
            {
                case Code128Subset.Auto:
                    return Code128Auto(_barcodeData.TheInts);
                case Code128Subset.SubsetA:
                    return Code128A(_barcodeData.TheInts);
                case Code128Subset.SubsetB:
                    return Code128B(_barcodeData.TheInts);
                case Code128Subset.SubsetC:
                    return Code128C(_barcodeData.TheInts);
                default:
                    throw new InvalidEnumArgumentException("Invalid Code128Subset");

            }
        }

        /// <summary>
        /// Accepts 0..127 plus FNC1..FNC4. Any byte above 127 fails, and so does the -1 that
        /// BarcodeData adds for a failed escape.
        /// </summary>
        private static bool IsValidAuto(IEnumerable<int> asciiCodesToTest)
        {
            foreach (var num in asciiCodesToTest)
                if (num < 0 || num > 127)
                    if (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4)
                        return false;

            return true;
        }

        /// <summary>
        /// Subset A covers only 0..95, so codes 96..127 are rejected here; this keeps EncodeCharInA
        /// in Code128A from throwing.
        /// </summary>
        private static bool IsValidA(IEnumerable<int> asciiCodesToTest)
        {
            foreach (var num in asciiCodesToTest)
                if (num < 0 || num > 95)
                    if (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4)
                        return false;

            return true;
        }

        /// <summary>
        /// Control codes 0..31 are allowed too, because Code128B sends them through a shift into
        /// subset A.
        /// </summary>
        private static bool IsValidB(IEnumerable<int> asciiCodesToTest)
        {
            foreach (var num in asciiCodesToTest)
                if (num < 0 || num > 127)
                    if (num != BarcodeData.Fnc1 && num != BarcodeData.Fnc2 && num != BarcodeData.Fnc3 && num != BarcodeData.Fnc4)
                        return false;

            return true;
        }

        /// <summary>
        /// Only digits and FNC1 pass. Each digit run ending at an FNC1, and the final run, must
        /// pass the MyMath parity checks, so every digit can be paired. For example, "12", FNC1,
        /// "3456" passes while "123" fails.
        /// </summary>
        private static bool IsValidC(IEnumerable<int> asciiCodesToTest)
        {
            var count = 0;

            foreach (var item in asciiCodesToTest)
                if (item >= 48 && item <= 57)
                {
                    count += 1;
                }

                else if (item == BarcodeData.Fnc1)
                {
                    if (MyMath.IsOdd(count)) return false;
                    count = 0;
                }

                else
                {
                    return false;
                }

            return MyMath.IsEven(count);
        }

        /// <summary>
        /// Use this to encode the barcode, if the subset is B.
        /// </summary>
        /// <param name="mylist">A list of ascii codes of the barcode data.</param>
        /// <returns>A string representing the text that will be converted into a barcode.
        /// Convert it using the Code128B font.</returns>
        private static string Code128B(IEnumerable<int> mylist)
        {
            // Checksum: the start value plus each data symbol value times its 1-based position,
            // modulo 103. For "AB" that is 104 + 33*1 + 34*2 = 205, and 205 % 103 = 102.
            int sum = StartB; // the START B value is 104, the checksum formula expects a start value.

            var sb = new StringBuilder();
            sb.Append((char) EncodeValueIntoFont(StartB));

            var multiplier = 1;

            foreach (int t in mylist)
            {
                // Codes 0..31 exist only in subset A, so each costs two symbols: shift 98 and then
                // the subset A value. Both count in the checksum with consecutive weights.
                if (IsSubsetAExclusive(t)) // then encode an 98 shift, the next value will be A
                {
                    sb.Append((char) EncodeValueIntoFont(98));
                    sum += (98*multiplier);
                    multiplier++;

                    // now encode A

                    int next = EncodeCharInA(t);

                    sb.Append(C128ToBars((char) next));
                    sum += (next*multiplier);
                    multiplier++;
                }

                else // subset B Valid
                {
                    int nextValue = EncodeCharInB(t);

                    sb.Append((char) EncodeValueIntoFont(nextValue));
                    sum += (nextValue*multiplier);
                    multiplier++;
                }
            }

            sum = sum%103;

            // The checksum value 0..102 is written as width characters by C128ToBars.
            sb.Append(C128ToBars((char) sum));
            sb.Append((char) EncodeValueIntoFont(StopChar));
            return sb.ToString();
        }

        /// <summary>
        /// Use this to encode the barcode, if the subset is A.
        /// </summary>
        /// <param name="mylist">A list of ascii codes of the barcode data.</param>
        /// <returns>A string representing the text that will be converted into a barcode.
        /// Convert it using the Code128A font.</returns>
        private static string Code128A(IEnumerable<int> mylist)
        {
            int sum = StartA; // the START A value is 103, the checksum formula expects a start value.

            var sb = new StringBuilder();
            sb.Append((char) EncodeValueIntoFont(StartA));

            var multiplier = 1;

            foreach (int t in mylist)
            {
                // No shift handling is needed, because IsValidA has already limited the input to
                // codes that EncodeCharInA accepts.
                int next = EncodeCharInA(t);

                sb.Append((char) EncodeValueIntoFont(next));
                sum += (next*multiplier);
                multiplier++;
            }

            sum = sum%103;

            sb.Append(C128ToBars((char) sum));
            sb.Append((char) EncodeValueIntoFont(StopChar));
            return sb.ToString();
        }

        /// <summary>
        /// Use this to encode the barcode, if the subset is C.
        /// </summary>
        /// <param name="mylist">A list of ascii codes of the barcode data.</param>
        /// <returns>A string representing the text that will be converted into a barcode.
        /// Convert it using the Code128B font.</returns>
        private static string Code128C(List<int> mylist)
        {
            int sum = StartC; // the START C value is 105, the checksum formula expects a start value.

            var sb = new StringBuilder();
            sb.Append((char) EncodeValueIntoFont(StartC));

            int count = mylist.Count;
            int multiplier = 1;

            int pairValue = 0;
            bool isFirstChar = true;
            bool encodeTwoCharsInC = false;

            for (int i = 0; i < count; i++)
            {



                // A pair is built over two iterations: the first digit's MyMath.ToDigit value
                // times ten, plus the second's. An FNC1 in first position is emitted at once as
                // 102. The even-run rule in IsValidC keeps an FNC1 out of the second position.
                if (isFirstChar)
                {
                    if (mylist[i] == BarcodeData.Fnc1)
                    {
                        pairValue = BarcodeData.Fnc1;
                        encodeTwoCharsInC = true;
                    }

                    else
                    {
                        pairValue = MyMath.ToDigit((char) mylist[i])*10;
                    }

                    isFirstChar = false;
                }
                else
                {
                    pairValue += MyMath.ToDigit((char) mylist[i]);
                    encodeTwoCharsInC= true;
                }
                
                
                if(encodeTwoCharsInC)
                {
                    int next = EncodeTwoCharsInC(pairValue);
                    sb.Append((char)EncodeValueIntoFont(next));
                    sum += (next * multiplier);
                    multiplier++;

                    encodeTwoCharsInC = false;
                    isFirstChar = true;
                }
            }

            sum = sum%103;

            sb.Append(C128ToBars((char) sum));
            sb.Append((char) EncodeValueIntoFont(StopChar));
            return sb.ToString();
        }

        /// <summary>
        /// Use this to encode the barcode, if the subset is Auto.
        /// </summary>
        /// <param name="mylist">A list of ascii codes of the barcode data.</param>
        /// <returns>A string representing the text that will be converted into a barcode.
        /// Convert it using the Code128Auto font.</returns>
        private static string Code128Auto(List<int> mylist)
        {
            // Symbols are gathered as raw Code 128 values in char form and only mapped to font
            // characters at the end, so the checksum loop can read the values directly.
            var returnList = new StringBuilder();

            // Create a start character
            var currentSubset = DetermineStartSubset(mylist);
            switch (currentSubset)
            {
                case Subset.CodeA:
                    returnList.Append(StartA);
                    break;
                case Subset.CodeB:
                    returnList.Append(StartB);
                    break;
                case Subset.CodeC:
                    returnList.Append(StartC);
                    break;
                default:
                    break;
            }



            // i advances only when data is consumed. A pass that only appends a subset switch
            // leaves i alone, so the next pass re-reads the same data in the new subset.
            int i = 0;
            while (i < mylist.Count)
            {
                var myRemainingList = mylist.GetRange(i, mylist.Count - i);

                if (currentSubset == Subset.CodeC)
                {
                    // Counts the leading digits, with FNC1 counted as one element. Digits are
                    // paired from the start of the run, and an FNC1 becomes 102 alone. A final odd
                    // digit is left for another subset: for "123A", 12 is emitted,
                    // actualDigitsCount is 2 against 3, and the switch is chosen from '3' alone,
                    // which gives B.
                    var numberOfDigitsRemaining = CountConsecutiveDigitsOrFnc1AsOneDigit(myRemainingList);

                    int actualDigitsCount = 0;
                    for (int j = 0; j < numberOfDigitsRemaining; j++)
                    {
                        if (myRemainingList[j] == BarcodeData.Fnc1)
                        {
                            returnList.Append(EncodeTwoCharsInC(BarcodeData.Fnc1));
                            actualDigitsCount++;
                        }

                        else // must be 48-57
                        {
                            if (j + 1 < numberOfDigitsRemaining)
                            {
                                var nextValue = (myRemainingList[j] - 48)*10 + (myRemainingList[j + 1] - 48);
                                returnList.Append(EncodeTwoCharsInC(nextValue));
                                j++;
                                actualDigitsCount += 2;
                            }
                        }
                    }

                    i += actualDigitsCount;
                    // If the run was fully consumed but data remains, this pass appends nothing
                    // more. The next pass then finds zero digits and takes the second branch,
                    // switching to the subset that suits the rest.
                    if (actualDigitsCount != numberOfDigitsRemaining && i < mylist.Count)
                    {
                        var nextList = new List<int> {myRemainingList[actualDigitsCount]};
                        currentSubset = DetermineStartSubset(nextList);
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }
                    else if (i < mylist.Count && numberOfDigitsRemaining == 0)
                    {
                        currentSubset = DetermineStartSubset(mylist.GetRange(i, mylist.Count - i));
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }



                }

                else if (currentSubset == Subset.CodeA)
                {
                    // A run worth at least four digits (an FNC1 counts as two) moves to C. A
                    // single leading code in 96..127 is sent with shift 'b' (98) as a B value
                    // without leaving A. Two or more such codes switch to B with 'd' (100).
                    if (CountConsecutiveDigitsOrFnc1(myRemainingList) >= 4)
                    {
                        currentSubset = Subset.CodeC;
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }

                    else if (CountSubsetBExclusiveChars(myRemainingList) == 1)
                    {
                        returnList.Append('b');
                        var crt = myRemainingList[0];
                        returnList.Append(EncodeCharInB(crt));
                        i += 1;
                    }

                    else if (CountSubsetBExclusiveChars(myRemainingList) > 1)
                    {
                        currentSubset = Subset.CodeB;
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }

                    else
                    {
                        var crt = myRemainingList[0];
                        returnList.Append(EncodeCharInA(crt));
                        i += 1;
                    }
                }

                else if (currentSubset == Subset.CodeB)
                {
                    // Mirrors the A branch: a single leading control code 0..31 is shifted into A,
                    // and two or more switch to A with 'e' (101).
                    int charsCount = CountConsecutiveDigitsOrFnc1(myRemainingList);

                    if (charsCount >= 4)
                    {
                        currentSubset = Subset.CodeC;
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }

                    else if (CountSubsetAExclusiveChars(myRemainingList) == 1)
                    {
                        returnList.Append('b');
                        var crt = myRemainingList[0];
                        returnList.Append(EncodeCharInA(crt));
                        i += 1;
                    }

                    else if (CountSubsetAExclusiveChars(myRemainingList) > 1)
                    {
                        currentSubset = Subset.CodeA;
                        returnList.Append(GetSubsetSwitchChar(currentSubset));
                    }

                    else
                    {
                        var crt = myRemainingList[0];
                        returnList.Append(EncodeCharInB(crt));
                        i += 1;
                    }
                }
            }


            // Index 0 (the start symbol) and index 1 both get weight 1, then 2, 3 and so on. For
            // "1234", Auto starts in C: 105*1 + 12*1 + 34*2 = 185, and 185 % 103 = 82.
            int sum = 0;
            for (int index = 0; index < returnList.Length; index++)
            {
                var ch = returnList[index];
                int m = index == 0 ? 1 : index; // index==0 needs to be mutiplier of 1;
                sum += ch*m;
            }

            sum = sum%103;

            returnList.Append((char) sum); // Append the check sum, no need to select the proper subset.
            returnList.Append(StopChar);
            

            // Every symbol, the checksum included, is mapped through EncodeValueIntoFont here.
            string returnString = "";
            foreach (var ch in returnList.ToString())
            {
                returnString += (char)EncodeValueIntoFont(ch);
            }

            return returnString;
        }

        /// <summary>
        /// Counts leading digits, adding two for an FNC1 when the count so far passes
        /// MyMath.IsEven. The run ends at an FNC1 otherwise, or at any other code. For "12", FNC1,
        /// "3" the result is 5.
        /// </summary>
        private static int CountConsecutiveDigitsOrFnc1(IList<int> mylist)
        {
            int returnValue = 0;

            foreach (int num in mylist)
            {
                if (num >= 48 && num <= 57) returnValue += 1;

                else if (num == BarcodeData.Fnc1)
                {
                    if (MyMath.IsEven(returnValue)) returnValue += 2;

                    else return returnValue;
                }

                else
                {
                    return returnValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Here FNC1 counts as one, and the parity tracked is that of the digits since the last
        /// FNC1, matching how the C branch walks the run element by element. For "12", FNC1, "3"
        /// the result is 4.
        /// </summary>
        private static int CountConsecutiveDigitsOrFnc1AsOneDigit(IList<int> mylist)
        {
            int returnValue = 0;


            int digitsCount = 0;
            foreach (int num in mylist)
            {
                if (num >= 48 && num <= 57)
                {
                    returnValue += 1;
                    digitsCount++;
                }

                else if (num == BarcodeData.Fnc1)
                {
                    if (MyMath.IsEven(digitsCount))
                    {
                        returnValue += 1;
                        digitsCount = 0;
                    }
                    else
                    {
                        return returnValue;
                    }
                }

                else
                {
                    return returnValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Two leading digits, or four or more, choose C, so "12A" starts in C while "123A" does
        /// not. Otherwise the first exclusive code anywhere decides: a control code 0..31 seen
        /// before any 96..127 code selects A. Everything else selects B, including input with no
        /// exclusive codes.
        /// </summary>
        private static Subset DetermineStartSubset(IList<int> myInts)
        {
            int numDigits = CountConsecutiveDigitsOrFnc1(myInts);

            if (numDigits == 2) return Subset.CodeC; // always C

            if (numDigits >= 4) return Subset.CodeC;

            bool isInBGroup = false;


            foreach (int crt in myInts)
            {
                if (IsSubsetBExclusive(crt)) isInBGroup = true;

                if (!isInBGroup && IsSubsetAExclusive(crt)) return Subset.CodeA;
            }

            return Subset.CodeB;
        }

        /// <summary>
        /// 101, 100 and 99 switch to A, B and C. The same 101 and 100 also serve as FNC4 in subsets
        /// A and B respectively, as the two EncodeCharIn methods show.
        /// </summary>
        private static char GetSubsetSwitchChar(Subset subset)
        {
            switch (subset)
            {
                case Subset.CodeA:
                    return 'e';
                case Subset.CodeB:
                    return 'd';
                case Subset.CodeC:
                    return 'c';
            }

            throw new ArgumentException("Invalid Subset Switched");
        }

        /// <summary>
        /// Subset A values: 32..95 map to 0..63 (space to 0, 'A' to 33), and control codes 0..31
        /// map to 64..95 (tab 9 to 73). FNC1, FNC2, FNC3 and FNC4 become 102, 97, 96 and 101.
        /// </summary>
        private static char EncodeCharInA(int asciiValue)
        {
            char r;
            if (asciiValue >= 32 && asciiValue <= 95)
            {
                r = ((char) (asciiValue - 32));
            }
            else if (asciiValue >= 0 && asciiValue <= 31)
            {
                r = ((char) (asciiValue + 64));
            }
            else
            {
                switch (asciiValue)
                {
                    case BarcodeData.Fnc1:
                        r = ('f');
                        break;
                    case BarcodeData.Fnc2:
                        r = ('a');
                        break;
                    case BarcodeData.Fnc3:
                        r = '`';
                        break;
                    case BarcodeData.Fnc4:
                        r = ('e');
                        break;
                    default:
                        throw new ArgumentException("Invalid character for subset a");
                }
            }
            return r;
        }

        /// <summary>
        /// Subset B values: 32..127 map to 0..95 ('a' 97 becomes 65), and FNC4 is 100 here. It
        /// throws for control codes, so callers must route those through subset A.
        /// </summary>
        private static char EncodeCharInB(int asciiValue)
        {

            char r;
            if (asciiValue >= 32 && asciiValue <= 127)
            {
                r = ((char) (asciiValue - 32));
            }
            else
            {
                switch (asciiValue)
                {
                    case BarcodeData.Fnc1:
                        r = ('f');
                        break;

                    case BarcodeData.Fnc2:
                        r = ('a');
                        break;

                    case BarcodeData.Fnc3:
                        r = '`';
                        break;

                    case BarcodeData.Fnc4:
                        r = ('d');
                        break;

                    default:
                        throw new ArgumentException("Invalid character for subset b");
                }
            }
            return r;
        }

        /// <summary>
        /// Takes a pair already combined into 0..99 and uses it directly as the symbol value; FNC1
        /// becomes 102.
        /// </summary>
        private static char EncodeTwoCharsInC(int twoCharsAsInt)
        {
            if (twoCharsAsInt >= 0 && twoCharsAsInt <= 99)
                return ((char) twoCharsAsInt);

            if (twoCharsAsInt == BarcodeData.Fnc1) return ('f');

            throw new ArgumentException("Invalid character for subset c");
        }

        /// <summary>
        /// Counts only the leading run of exclusive codes, stopping at the first other code.
        /// </summary>
        private static int CountSubsetAExclusiveChars(IEnumerable<int> mylist)
        {
            int count = 0;
            foreach (int t in mylist)
            {
                if (IsSubsetAExclusive(t))
                    count += 1;
                else
                    return count;
            }
            return count;
        }

        private static int CountSubsetBExclusiveChars(IEnumerable<int> mylist)
        {
            int count = 0;
            foreach (int t in mylist)
            {
                if (IsSubsetBExclusive(t))
                    count += 1;
                else
                    return count;
            }

            return count;
        }

        private static bool IsSubsetAExclusive(int asciiCode)
        {
            return ((asciiCode >= 0) && (asciiCode <= 31));
        }

        private static bool IsSubsetBExclusive(int asciiCode)
        {
            return ((asciiCode >= 96) && (asciiCode <= 127));
        }

        /// <summary>
        /// Expands one symbol value into six characters read from Message.C128Bars at index
        /// value*6, so that table needs at least value*6+6 entries. Each entry's digit minus one is
        /// offset by 180 at even positions and by 184 at odd positions: '2' gives 181 or 185.
        /// </summary>
        private static string C128ToBars(char data)
        {
            int n = data*6;

            string s = "";
            for (int i = 0; i < 6; i++)
            {
                int width = Message.C128Bars[n + i] - '0' - 1;

                if (i%2 == 0)
                    width += 180;
                else
                    width += 184;


                s += (char) width;
            }

            return s;
        }

        #endregion Methods
    }
}
