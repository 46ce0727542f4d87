using System;
using System.Runtime.InteropServices;

namespace EvteNix.Code128
{
    /// <summary>
    /// Exposes no class interface of its own, so COM clients see only ICode128Fonts. The fixed Guid
    /// keeps registered clients bound across rebuilds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("01FD2FCF-7608-45CD-9A2A-DCCBC85D762F")]
    public class Code128Fonts : ICode128Fonts
    {
        /// <summary>
        /// One encoder and one GS1 helper per COM object, reused by every call on that object.
        /// </summary>
        readonly Code128F encoder = new Code128F();
        readonly Gs1128 gs1 = new Gs1128();

        /// <summary>
        /// Returns the Code128 encoded string, letting the encoder choose the character set.
        /// </summary>
        public string Code128Auto(string strBarcode)
        {
            return encoder.Encode(strBarcode, Code128Subset.Auto);
        }

        // Returns the Code128A encoded string
        public string Code128A(string strBarcode)
        {
            return encoder.Encode(strBarcode, Code128Subset.SubsetA);
        }

        // Returns the Code128B encoded string
        public string Code128B(string strBarcode)
        {
            return encoder.Encode(strBarcode, Code128Subset.SubsetB);
        }

        // Returns the Code128C encoded string
        public string Code128C(string strBarcode)
        {
            return encoder.Encode(strBarcode, Code128Subset.SubsetC);
        }

        // Returns the barcode formatted with the FNC1 at the start of the string
        public string GS1128(string str)
        {
            // Converts the GS1 text into Code128 input first, then encodes it in automatic mode.
            var input = gs1.GetAsCode128InputString(str);
            return encoder.Encode(input, Code128Subset.Auto);
        }

        // Returns GS1-128 formatted text using Parentheses and Spaces e.g. (10) 0123456 (01) 98898765432106 (3202) 000150
        public string GS1128FormatText(string strBarcode)
        {
            return gs1.EncodeText(strBarcode, Gs1AiTextFormat.ParenthesesAndSpaces, false);
        }

        // Returns GS1-128 formatted text using Parentheses e.g. (10)0123456(01)98898765432106(3202)000150
        public string GS1128FormatText2(string strBarcode)
        {
            return gs1.EncodeText(strBarcode, Gs1AiTextFormat.Parentheses, false);
        }

        // Returns GS1-128 formatted text grouped by four
        public string GS1128FormatText3(string strBarcode)
        {
            return gs1.EncodeText(strBarcode, Gs1AiTextFormat.GroupByFour, false);
        }

        // Returns GS1128 formatted text e.g. 10012345601988987654321063202000150
        public string GS1128FormatText4(string strBarcode)
        {
            return gs1.EncodeText(strBarcode, Gs1AiTextFormat.None, false);
        }

        // Returns GS1-128 formatted text using a custom format
        public string GS1128FormatTextCustom(string strBarcode, string stringFormat)
        {
            // The caller supplies the layout string here instead of one of the fixed styles.
            return gs1.EncodeText(strBarcode, stringFormat);
        }

        //Returns the Mod10 Check Digit
        public string Mod10(string strBarcode)
        {
            return MyMath.Mod10(strBarcode);
        }
    }
}
