/*
 * Turns text into Code 128 and GS1-128 font strings for COM clients. Every encoding method
 * forwards its input to one shared Code128F encoder, or to the static Gs1128 and MyMath helpers,
 * and returns their result unchanged. Each Hex method first calls the matching encoding method,
 * then writes every character of that result as two uppercase hex digits. The encoder field is the
 * only state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using EvteNix;

namespace CRUFLEvteNix.Code128
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach these
    /// members through ICode128Fonts or by late binding. The fixed GUID keeps the class identifier
    /// the same from build to build.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00FD2FCF-7608-45CD-9A2A-DCCBC85D762F")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Code128Fonts : ICode128Fonts
    {
        /// <summary>
        /// Created along with the object and reused by every encoding call; no method replaces it.
        /// </summary>
        private readonly EvteNix.Code128F _encoder = new EvteNix.Code128F();

        #region Properties
        
        public bool UFPrefixFunctions => false;

        #endregion

        public string Code128Auto(string strBarcode)
        {
            return _encoder.Encode(strBarcode, EvteNix.Code128Subset.Auto);
        }

        public string Code128A(string strBarcode)
        {
            return _encoder.Encode(strBarcode, EvteNix.Code128Subset.SubsetA);
        }

        public string Code128B(string strBarcode)
        {
            return _encoder.Encode(strBarcode, EvteNix.Code128Subset.SubsetB);
        }

        public string Code128C(string strBarcode)
        {
            return _encoder.Encode(strBarcode, EvteNix.Code128Subset.SubsetC);
        }

        public string GS1128(string strBarcode)
        {
            // The GS1 text is first rewritten into encoder input, then Auto lets the encoder
            // choose the sets. The tests show that an unknown AI or a wrong length ends in an
            // empty result.
            var newStr = EvteNix.Gs1128.GetAsCode128InputString(strBarcode);
            return _encoder.Encode(newStr, EvteNix.Code128Subset.Auto);
        }

        public string GS1128FormatText(string strBarcode)
        {
            return EvteNix.Gs1128.EncodeText(strBarcode, EvteNix.Gs1AiTextFormat.ParenthesesAndSpaces, false);
        }

        public string GS1128FormatText2(string strBarcode)
        {
            return EvteNix.Gs1128.EncodeText(strBarcode, EvteNix.Gs1AiTextFormat.Parentheses, false);
        }
        public string GS1128FormatText3(string strBarcode)
        {
            return EvteNix.Gs1128.EncodeText(strBarcode, EvteNix.Gs1AiTextFormat.GroupByFour, false);
        }
        public string GS1128FormatText4(string strBarcode)
        {
            return EvteNix.Gs1128.EncodeText(strBarcode, EvteNix.Gs1AiTextFormat.None, false);
        }
        public string GS1128FormatTextCustom(string strBarcode, string stringFormat)
        {
            return EvteNix.Gs1128.EncodeText(strBarcode, stringFormat);
        }

        public string Mod10(string strBarcode)
        {
            return EvteNix.MyMath.Mod10(strBarcode);
        }

        public string Code128AutoHex(string strBarcode)
        {
            return ToHexString(Code128Auto(strBarcode));
        }

        public string Code128AHex(string strBarcode)
        {
            return ToHexString(Code128A(strBarcode));
        }

        public string Code128BHex(string strBarcode)
        {
            return ToHexString(Code128B(strBarcode));
        }

        public string Code128CHex(string strBarcode)
        {
            return ToHexString(Code128C(strBarcode));
        }

        public string GS1128Hex(string strBarcode)
        {
            return ToHexString(GS1128(strBarcode));
        }

        private string ToHexString(string text)
        {
            List<byte> array = new List<byte>(text.Length);
            foreach (var letter in text)
            {
                // The cast keeps only the low eight bits of each character, giving one byte per
                // character.
                array.Add((byte)letter);
            }
            // BitConverter gives pairs such as "CC-41-42", and dropping the dashes leaves
            // "CC4142". An empty input gives an empty string.
            return BitConverter.ToString(array.ToArray()).Replace("-", "");
        }
    }
}
