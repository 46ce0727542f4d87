/*
 * Turns a digit string into a UPC-A, UPC-E, EAN-13 or EAN-8 symbol string. Each public builder
 * trims the input when csr is true, rejects non-digits, picks a layout from the input length,
 * recomputes the check digit through CheckDigit and appends an optional 2- or 5-digit add-on built
 * by AddOn. GetChar assembles the symbol by using each digit as an index into one of the decoded
 * lookup strings held in the static fields; fixed guard and end strings are joined between these
 * lookups. EAN-13 and UPC-E pick, for each left-hand digit, between two lookup strings as
 * GetParity says. Rejected inputs yield an empty string.
 */
using System;

namespace EvteNix
{
    internal static class UpcEanEncoder
    {
        private enum UpcEanBarcodeType
        {
            UpcA = 1,
            UpcE = 2,
            Ean13 = 3,
            Ean8 = 4
        }

        /// <summary>
        /// These lookup and guard strings are decoded once, when the class is first used. Maps
        /// passed to GetChar are indexed by digit value, so each is read at offsets 0 to 9.
        /// </summary>
        private static readonly string CODE = StringDecoder.Decode("", 59249);
        private static readonly string GUARDBAR = StringDecoder.Decode("", 59971);
        private static readonly string GUARDBAR2 = StringDecoder.Decode("", 58649);
        private static readonly string GUARDBAR10 = StringDecoder.Decode("", 58079);
        private static readonly string CODE_LHS = StringDecoder.Decode("", 59548);
        private static readonly string GUARDBAR_CTR = StringDecoder.Decode("", 63581);
        private static readonly string CODE_RHS = StringDecoder.Decode("", 58507);
        private static readonly string CHK_RHS = StringDecoder.Decode("", 63570);

        private static readonly string SYSTEM9_SC_LHS = StringDecoder.Decode("", 63082);
        private static readonly string EAN13_SYSTEM9ENDCAP = StringDecoder.Decode("", 61464);
        private static readonly string EAN13_ENDCAP = StringDecoder.Decode("", 60052);
        private static readonly string EAN13_CODE_LHSEV = StringDecoder.Decode("", 59975);
        private static readonly string EAN13_CODE_LHSOD = StringDecoder.Decode("", 63284);
        private static readonly string EAN13_GUARDBAR_CTR = StringDecoder.Decode("", 63407);
        private static readonly string EAN13_CODE_RHS = StringDecoder.Decode("", 62368);
        private static readonly string EAN13_ADDON = StringDecoder.Decode("", 60387);

        private static readonly string UPCE_CODE = StringDecoder.Decode("", 58088);
        private static readonly string UPCE_GUARDBAR = StringDecoder.Decode("", 58067);
        private static readonly string UPCE_ENDCAP = StringDecoder.Decode("", 63519);
        private static readonly string UPCE_CODE_LHSOD = StringDecoder.Decode("", 62186);
        private static readonly string UPCE_CODE_LHSEV = StringDecoder.Decode("", 61726);
        private static readonly string UPCE_GUARDBAR_CTR = StringDecoder.Decode("", 60757);

        private static readonly string EAN8_EC_GBL = StringDecoder.Decode("", 58731);
        private static readonly string EAN8_CODE_LHS = StringDecoder.Decode("", 60432);
        private static readonly string EAN8_GBC_C = StringDecoder.Decode("", 62708);
        private static readonly string EAN8_CODE_RHS = StringDecoder.Decode("", 58854);
        private static readonly string EAN8_EC_ADD = StringDecoder.Decode("", 62766);

        /// <summary>
        /// AddOn reads PARITYTABLE1 and PARITYTABLE2 in 2- and 5-character slices. GetParity reads
        /// PARITYTABLE3 and PARITYTABLE4 in 6-character rows. Callers compare single entries with
        /// "O" or "E".
        /// </summary>
        private static readonly string PARITYTABLE1 = StringDecoder.Decode("", 63447);
        private static readonly string PARITYTABLE2 = StringDecoder.Decode("", 57407);
        private static readonly string ADDON_ENDCAP = StringDecoder.Decode("", 63113);
        private static readonly string PARITY_ODD = StringDecoder.Decode("", 59966);
        private static readonly string PARITY_EVEN = StringDecoder.Decode("", 62231);
        private static readonly string ADDON_GUARDBAR = StringDecoder.Decode("", 57585);

        private static readonly string PARITYTABLE3 = StringDecoder.Decode("", 57467);
        private static readonly string PARITYTABLE4 = StringDecoder.Decode("", 58235);

        # region UPC_A
        /// <summary>
        /// Builds a UPC-A symbol. It accepts 11 or 12 digits (plain), 7 or 8 (a UPC-E value
        /// expanded to UPC-A), 13 or 14 (2-digit add-on taken from the end) and 16 or 17 (5-digit
        /// add-on). Any other length, or a non-digit, returns an empty string. The 12th digit is
        /// always recomputed from the first 11.
        /// </summary>
        public static string ZALRONOR_UPCA(string value, bool csr)
        {
            string barcodeString, addOn;
            string Code128Barcode;

            // Spaces are removed only when csr is true; otherwise a space makes IsNumeric fail and
            // the result is empty.
            if (csr == true)
                value = value?.Trim();

            if (!IsNumeric(value)) { return ""; }

            barcodeString = "";
            addOn = "";

            switch (value.Length)
            {
                case 11:
                case 12: //UPC-A without check digit:  needs to pad and calc chk
                    // Substring(0, 11) drops any supplied 12th digit, so the computed check digit
                    // takes its place. For 036000291452 the rebuilt string is unchanged.
                    barcodeString = value.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcA, value.Substring(0, 11)) + "";
                    addOn = "";
                    break;
                case 7:
                case 8: //UPCE:  needs to blow it up to UPCA, THEN check digit
                    // Only the first seven characters are expanded. UPCEtoUPCA returns 11 digits
                    // whose first is always 0, and the check digit is computed on that expansion.
                    barcodeString = UPCEtoUPCA(value.Substring(0, 7));
                    barcodeString = barcodeString + CheckDigit(UpcEanBarcodeType.UpcA, barcodeString);
                    break;
                case 13:
                case 14: //UPCA with 2-Digit Add-On Character
                    barcodeString = value.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcA, value.Substring(0, 11));
                    // With 13 characters the digits split 11 + 2, and with 14 they split 12 + 2.
                    // The add-on is always the last two characters.
                    addOn = AddOn(value.Substring(value.Length - 2 - 0));
                    break;
                case 16:
                case 17: //UPCA with 5-Digit Add-On Character
                    barcodeString = value.Substring(0, 11) + CheckDigit(UpcEanBarcodeType.UpcA, value.Substring(0, 11));
                    addOn = AddOn(value.Substring(value.Length - 5));
                    break;
                default:
                    return "";
            }

            // The order of these concatenations is the output order. First comes the first digit
            // from CODE, then guards, then the same digit from GUARDBAR10. Digits 1 to 5 come from
            // CODE_LHS, then the centre guard, then digits 6 to 10 from CODE_RHS. The check digit
            // follows from CHK_RHS, then the closing guards, then the check digit again from CODE.
            Code128Barcode = GetChar(UpcEanEncoder.CODE, barcodeString.Substring(0, 1)) + UpcEanEncoder.GUARDBAR;
            Code128Barcode = Code128Barcode + UpcEanEncoder.GUARDBAR2;
            Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.GUARDBAR10, barcodeString.Substring(0, 1));
            for (var idx = 1; idx <= 6 - 1; idx++)
            {
                Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.CODE_LHS, barcodeString.Substring(idx, 1));
            }
            Code128Barcode = Code128Barcode + UpcEanEncoder.GUARDBAR_CTR;
            for (var idx2 = 6; idx2 <= 11 - 1; idx2++)
            {
                Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.CODE_RHS, barcodeString.Substring(idx2, 1));
            }
            Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.CHK_RHS, barcodeString.Substring(11, 1));
            Code128Barcode = Code128Barcode + UpcEanEncoder.GUARDBAR2;
            Code128Barcode = Code128Barcode + UpcEanEncoder.GUARDBAR;
            Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.CODE, barcodeString.Substring(11, 1));

            // addOn is empty for the plain and UPC-E-sized inputs, so nothing follows the closing
            // parts.
            if (addOn.Length > 0)
            {
                Code128Barcode = Code128Barcode + UpcEanEncoder.GUARDBAR + addOn;
            }
            return Code128Barcode;
        }
        #endregion

        #region  EAN-13

        /// <summary>
        /// Follows the same scheme as UPC-A. It takes 12 or 13 digits plain, 14 or 15 with a
        /// 2-digit add-on, or 17 or 18 with a 5-digit add-on. The 13th digit is always recomputed
        /// from the first 12.
        /// </summary>
        public static string MakeEan13(string value, bool csr)
        {
            string barcodeString, addOn;
            string Code128Barcode;

            int systemChar;

            if (csr == true)
                value = value?.Trim();

            if (!IsNumeric(value)) { return ""; }
            barcodeString = "";
            addOn = "";

            switch (value.Length)
            {
                case 12:
                case 13: //EAN-13 without check digit:  needs to pad and calc chk
                    barcodeString = value.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.Ean13, value.Substring(0, 12)) + "";
                    addOn = "";
                    break;
                case 14:
                case 15: //EAN-13 with 2-Digit Add-On Character
                    barcodeString = value.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.Ean13, value.Substring(0, 12));
                    addOn = AddOn(value.Substring(value.Length - 2 - 0));
                    break;
                case 17:
                case 18: //EAN-13 with 5-Digit Add-On Character
                    barcodeString = value.Substring(0, 12) + CheckDigit(UpcEanBarcodeType.Ean13, value.Substring(0, 12));
                    addOn = AddOn(value.Substring(value.Length - 5));
                    break;
                default:
                    return "";
            }

            // The first digit is written from SYSTEM9_SC_LHS and has no coded position among the
            // left digits. Instead it selects the parity row that GetParity reads for digits 1 to
            // 6.
            Code128Barcode = GetChar(UpcEanEncoder.SYSTEM9_SC_LHS, barcodeString.Substring(0, 1)) + UpcEanEncoder.EAN13_SYSTEM9ENDCAP;
            Code128Barcode = Code128Barcode + EAN13_ENDCAP;
            systemChar = Convert.ToInt32(barcodeString.Substring(0, 1));
            for (var idx = 1; idx <= 7 - 1; idx++)
            {
                // Worked case: a first digit of 4 makes GetParity read PARITYTABLE3.Substring(24,
                // 6), and idx 1 to 6 picks characters 0 to 5 of that row. "E" chooses
                // EAN13_CODE_LHSEV; anything else chooses EAN13_CODE_LHSOD.
                if (GetParity(UpcEanBarcodeType.Ean13, idx, systemChar) == "E")
                {
                    Code128Barcode = Code128Barcode + GetChar(EAN13_CODE_LHSEV, barcodeString.Substring(idx, 1));
                }
                else
                {
                    Code128Barcode = Code128Barcode + GetChar(EAN13_CODE_LHSOD, barcodeString.Substring(idx, 1));
                }
            }
            Code128Barcode = Code128Barcode + EAN13_GUARDBAR_CTR;
            // Digits 7 to 12, the last of them the check digit, all use EAN13_CODE_RHS.
            for (var idx2 = 7; idx2 < 13; idx2++)
            {
                Code128Barcode = Code128Barcode + GetChar(EAN13_CODE_RHS, barcodeString.Substring(idx2, 1));
            }
            Code128Barcode = Code128Barcode + EAN13_ENDCAP;

            if (addOn.Length > 0)
            {
                Code128Barcode = Code128Barcode + EAN13_ADDON + addOn;
            }

            return Code128Barcode;
        }

        #endregion
        #region UPC_E
        /// <summary>
        /// Builds a UPC-E symbol. It takes 6 digits (a leading 0 is added), 7 or 8 digits that must
        /// start with 0, 9 or 10 with a 2-digit add-on, or 12 or 13 with a 5-digit add-on.
        /// barcodeString always ends up 8 characters: a leading 0, six digits and a recomputed
        /// check digit.
        /// </summary>
        public static string ZALRONOR_UPCE(string value, bool csr)
        {
            string barcodeString, addOn;
            string Code128Barcode;
            int systemChar;

            if (csr == true)
                value = value?.Trim();

            if (!IsNumeric(value)) { return ""; }

            barcodeString = "";
            addOn = "";

            switch (value.Length)
            {
                case 6: //UPCE without check digit: needs to prefix 0 and calc chk 
                    // CheckDigit receives the bare six digits; UPCEtoUPCA inside it adds the
                    // leading 0, so the check digit matches the 7-digit path.
                    barcodeString = "0" + value + CheckDigit(UpcEanBarcodeType.UpcE, value) + "";
                    break;
                case 7:
                case 8: //UPCE:  must start with a 0; calc chk
                    // A leading digit other than 0 is rejected here, and the same test repeats in
                    // the add-on cases below.
                    if (value.Substring(0, 1) == "0")
                    {
                        barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE, value.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    break;
                case 9:
                case 10: //UPCE:  must start with a 0; calc chk
                    //add on:  2
                    if (value.Substring(0, 1) == "0")
                    {
                        barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE, value.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    addOn = AddOn(value.Substring(value.Length - 2 - 0));
                    break;
                case 12:
                case 13: //UPCE:  must start with a 0; calc chk;
                         //add on:  5
                    if (value.Substring(0, 1) == "0")
                    {
                        barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.UpcE, value.Substring(0, 7));
                    }
                    else
                    {
                        return "";
                    }
                    addOn = AddOn(value.Substring(value.Length - 5));
                    break;
                default:
                    return "";
            }

            Code128Barcode = GetChar(UpcEanEncoder.UPCE_CODE, barcodeString.Substring(0, 1));
            Code128Barcode = Code128Barcode + UpcEanEncoder.UPCE_GUARDBAR + UpcEanEncoder.UPCE_ENDCAP;

            // Here the check digit at index 7 chooses the parity row, not the first digit as in
            // EAN-13. "O" picks UPCE_CODE_LHSOD; anything else picks UPCE_CODE_LHSEV.
            systemChar = Convert.ToInt32(barcodeString.Substring(7, 1));
            for (var idx = 1; idx <= 7 - 1; idx++)
            {
                if (GetParity(UpcEanBarcodeType.UpcE, idx, systemChar) == "O")
                {
                    Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.UPCE_CODE_LHSOD, barcodeString.Substring(idx, 1));
                }
                else
                {
                    Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.UPCE_CODE_LHSEV, barcodeString.Substring(idx, 1));
                }
            }

            Code128Barcode = Code128Barcode + UpcEanEncoder.UPCE_GUARDBAR_CTR;
            Code128Barcode = Code128Barcode + UpcEanEncoder.UPCE_GUARDBAR;
            // The check digit is written only through UPCE_CODE after the guards; it has no
            // position among the six parity-coded digits.
            Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.UPCE_CODE, barcodeString.Substring(7, 1));

            if (addOn.Length > 0)
            {
                Code128Barcode = Code128Barcode + UpcEanEncoder.UPCE_GUARDBAR + addOn;
            }

            return Code128Barcode;
        }
        #endregion

        #region EAN-8

        /// <summary>
        /// Builds an EAN-8 symbol from 7 or 8 digits, 9 or 10 with a 2-digit add-on, or 12 or 13
        /// with a 5-digit add-on. The eighth digit is always recomputed from the first seven.
        /// </summary>
        public static string MakeEan8(string value, bool csr)
        {
            string barcodeString, addOn;
            string Code128Barcode;

            if (csr == true)
                value = value?.Trim();

            if (!IsNumeric(value)) { return ""; }
            barcodeString = "";
            addOn = "";

            switch (value.Length)
            {
                case 7:
                case 8: //EAN-8 without check digit:  needs to pad and calc chk
                    barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.Ean8, value.Substring(0, 7));
                    break;
                case 9:
                case 10: //EAN-8 with 2-Digit Add-On Character
                    barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.Ean8, value.Substring(0, 7));
                    addOn = AddOn(value.Substring(value.Length - 2 - 0));
                    break;
                case 12:
                case 13: //EAN-8 with 5-Digit Add-On Character
                    barcodeString = value.Substring(0, 7) + CheckDigit(UpcEanBarcodeType.Ean8, value.Substring(0, 7));
                    addOn = AddOn(value.Substring(value.Length - 5));
                    break;
                default:
                    return "";
            }

            // EAN-8 has no parity selection. Digits 0 to 3 use EAN8_CODE_LHS, digits 4 to 7 (the
            // check digit last) use EAN8_CODE_RHS, and EAN8_EC_GBL both opens and closes the
            // symbol.
            Code128Barcode = UpcEanEncoder.EAN8_EC_GBL;
            for (var idx = 0; idx <= 4 - 1; idx++)
            {
                Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.EAN8_CODE_LHS, barcodeString.Substring(idx, 1));
            }
            Code128Barcode = Code128Barcode + UpcEanEncoder.EAN8_GBC_C;
            for (var idx2 = 4; idx2 <= 8 - 1; idx2++)
            {
                Code128Barcode = Code128Barcode + GetChar(UpcEanEncoder.EAN8_CODE_RHS, barcodeString.Substring(idx2, 1));
            }
            Code128Barcode = Code128Barcode + UpcEanEncoder.EAN8_EC_GBL;

            if (addOn.Length > 0)
            {
                Code128Barcode = Code128Barcode + UpcEanEncoder.EAN8_EC_ADD + addOn;
            }

            return Code128Barcode;
        }
        #endregion
        /// <summary>
        /// Expands a 6- to 8-digit UPC-E value to the 11-digit UPC-A body, first padding a 6-digit
        /// value with a leading 0. The digit at index 6 selects the pattern, and any eighth
        /// character is ignored. Example: 0123453 has 3 at index 6, so the result is 0 + 123 +
        /// 00000 + 45 = 01230000045. Each branch yields 11 digits starting with 0. Non-digits or
        /// other lengths give an empty string.
        /// </summary>
        private static string UPCEtoUPCA(string value)
        {
            if (!IsNumeric(value)) { return ""; }

            string fill = "0";
            switch (value.Length)
            {
                case 6: value = fill + value; break; //pad to seven
                case 7:
                case 8: break;

                default:
                    return "";
            }

            int iDigit = Convert.ToInt32(value.Substring(6, 1));
            string upcA = "";
            if (iDigit >= 0 & iDigit <= 2)
            {
                upcA = fill + value.Substring(1, 2) + iDigit.ToString() + "0000" + value.Substring(3, 3);
            }
            else if (iDigit == 3)
            {
                upcA = fill + value.Substring(1, 3) + "00000" + value.Substring(4, 2);
            }
            else if (iDigit == 4)
            {
                upcA = fill + value.Substring(1, 4) + "00000" + value.Substring(5, 1);
            }
            else if (iDigit >= 5 & iDigit <= 9)
            {
                upcA = fill + value.Substring(1, 5) + "0000" + value.Substring(6, 1);
            }
            else
            {
                return "";
            }

            return upcA;
        }

        /// <summary>
        /// Builds the add-on part for exactly 2 or 5 digits; other lengths give an empty string.
        /// The result starts with ADDON_ENDCAP. Each digit then comes from PARITY_ODD or
        /// PARITY_EVEN, as its parity letter says, with ADDON_GUARDBAR between digits but not after
        /// the last.
        /// </summary>
        private static string AddOn(string value)
        {

            if (!IsNumeric(value)) { return ""; }

            string addOnType, parityString;
            int i2Digit;
            int parityPos;

            switch (value.Length)
            {
                case 5:
                    addOnType = PARITYTABLE2;
                    i2Digit = 0;

                    // Five-digit weights alternate 3, 9, 3, 9, 3 from the left. For 52495 the sum
                    // is 15 + 18 + 12 + 81 + 15 = 141, and 141 % 10 = 1, so the 5-letter parity
                    // slice starts at offset 5.
                    for (int index = 1; index <= 5; index++)
                    {
                        int dMult = 3;
                        if (index % 2 == 0)
                            dMult = 9;

                        i2Digit = i2Digit + dMult * Convert.ToInt32(value.Substring(index - 1, 1));
                    }
                    parityPos = (i2Digit % 10) * 5;
                    parityString = addOnType.Substring(parityPos, 5);
                    break;
                case 2:
                    addOnType = PARITYTABLE1;
                    // Two-digit parity uses the value mod 4. For 34, 34 % 4 = 2, which gives the
                    // 2-letter slice at offset 4.
                    i2Digit = Convert.ToInt32(value) % 4;
                    parityPos = i2Digit * 2;
                    parityString = addOnType.Substring(parityPos, 2);
                    break;
                default:
                    return "";
            }

            var addOnBarcode = ADDON_ENDCAP;
            //spin thru parity string adding parity chars
            int parityStrLen = parityString.Length;

            for (int parityStringIdx = 0; parityStringIdx < parityStrLen; parityStringIdx++)
            {
                if (parityString.Substring(parityStringIdx, 1) == "O")
                {
                    addOnBarcode += GetChar(PARITY_ODD, value.Substring(parityStringIdx, 1));
                }
                else
                {
                    addOnBarcode += GetChar(PARITY_EVEN, value.Substring(parityStringIdx, 1));
                }

                if (parityStringIdx < parityStrLen - 1)
                {
                    addOnBarcode += ADDON_GUARDBAR;
                }
            }

            return addOnBarcode;
        }

        /// <summary>
        /// Derives a 10-character ISBN from a 13-digit EAN: it takes digits 3 to 11 and appends an
        /// ISBN check character. Any other length, or a non-digit, yields an empty string.
        /// </summary>
        private static string EAN13ToISBN(string value)
        {
            if (!IsNumeric(value)) { return ""; }
            int iLen = value.Length;
            switch (iLen)
            {
                case 13: break;
                default:
                    return "";
            }

            string iISBN = value.Substring(3, 9);
            long iCD = 0;
            // Weights run 1 to 9 from the left, the sum is taken mod 11, and a remainder of 10 is
            // written as X. For 9780306406157 the body is 030640615 and the sum is 145; 145 % 11 =
            // 2, so the result is 0306406152.
            for (var idx1 = 1; idx1 <= 9; idx1++)
            {
                iCD = iCD + (idx1 * Convert.ToInt32(iISBN.Substring(idx1 - 1, 1)));
            }

            long iCD2 = iCD % 11;

            if (iCD2 == 10)
            {
                return iISBN + "X";
            }
            return iISBN + iCD2;
        }

        /// <summary>
        /// Returns the check digit, as a one-character string, for the first maxPosition digits of
        /// inStr; every caller passes exactly that many. For UpcE the 6- or 7-digit value is first
        /// expanded to 11 UPC-A digits, so a UPC-E value and its UPC-A form share one check digit.
        /// An unlisted type leaves maxPosition at 0 and yields "0".
        /// </summary>
        private static string CheckDigit(UpcEanBarcodeType barcodeType, string inStr)
        {
            if (!IsNumeric(inStr)) { return ""; }

            //compare type to find how many do we need to add up
            int maxPosition;
            switch (barcodeType)
            {
                case UpcEanBarcodeType.UpcA:
                    maxPosition = 11;
                    break;

                case UpcEanBarcodeType.UpcE:
                    //convert to UPC-A
                    inStr = UPCEtoUPCA(inStr);
                    maxPosition = 11;
                    break;

                case UpcEanBarcodeType.Ean13:
                    maxPosition = 12;
                    break;

                case UpcEanBarcodeType.Ean8:
                    maxPosition = 7;
                    break;

                default:
                    maxPosition = 0;
                    break;
            }

            long i2 = 0;
            // The loop walks right to left: the rightmost digit gets weight 3, then weights
            // alternate 1 and 3 leftward. For UPC-A 03600029145 the weighted sum is 58, so the
            // check digit is 10 - 8 = 2. A sum ending in 0 gives 10, which the next step turns
            // into 0.
            for (int index = maxPosition - 1; index >= 0; index += -1)
            {
                if ((maxPosition - index) % 2 == 0)
                {
                    i2 = i2 + Convert.ToInt64(inStr.Substring(index, 1));
                }
                else
                {
                    i2 = i2 + (3 * Convert.ToInt64(inStr.Substring(index, 1)));
                }
            }

            //start at 10
            long j = 10 - (i2 % 10);
            if (j == 10)
            {
                j = 0; //f the remainder is 0, the check digit is 0. 
            }
            return j.ToString();
        }

        /// <summary>
        /// Returns one parity letter: from the chosen table it takes row tableNum, six characters
        /// long, and within it position charPos - 1. So charPos runs 1 to 6 and tableNum 0 to 9.
        /// Types other than Ean13 and UpcE return an empty string.
        /// </summary>
        private static string GetParity(UpcEanBarcodeType barcodeType, int charPos, int tableNum)
        {
            var parityTable = "";

            switch (barcodeType)
            {
                case UpcEanBarcodeType.Ean13:
                    parityTable = PARITYTABLE3;
                    break;

                case UpcEanBarcodeType.UpcE:
                    parityTable = PARITYTABLE4;
                    break;

                default:
                    return "";
            }

            return parityTable.Substring(tableNum * 6, 6).Substring(charPos - 1, 1);
        }

        #region "private support: misc"
        /// <summary>
        /// charIdx is a single digit; its value is the offset into fontMap, so digit 7 returns the
        /// eighth character.
        /// </summary>
        private static string GetChar(string fontMap, string charIdx)
        {
            return fontMap.Substring(Convert.ToInt32(charIdx), 1);
        }

        /// <summary>
        /// Returns true only for a non-empty string in which every character parses on its own as
        /// an int. Null and empty give false, which the public builders turn into an empty result.
        /// </summary>
        private static bool IsNumeric(string value)
        {
            if (string.IsNullOrEmpty(value)) { return false; }

            for (int idx = 0; idx < value.Length; idx++)
            {
                int digit;
                if (!int.TryParse(value.Substring(idx, 1), out digit)) { return false; }
            }

            return true;
        }
        #endregion
    }
}
