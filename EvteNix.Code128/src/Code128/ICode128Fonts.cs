using System;
using System.Runtime.InteropServices;

namespace EvteNix.Code128
{
    /// <summary>
    /// Dual interface, so both early-bound and late-bound (IDispatch) callers can use it. Keep the
    /// Guid fixed so existing clients still bind.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("01B6E9B3-B081-4D52-BEE3-AB770BA705E5")]
    public interface ICode128Fonts
    {
        /// <summary>
        /// Late-bound callers may rely on these DispIds. Keep each number with its method when
        /// adding or reordering members, and give new members unused numbers.
        /// </summary>
        [DispId(1)]
        string Code128Auto(string strBarcode);

        // Returns the Code128A encoded string
        [DispId(2)]
        string Code128A(string strBarcode);

        // Returns the Code128B encoded string
        [DispId(3)]
        string Code128B(string strBarcode);

        // Returns the Code128C encoded string
        [DispId(4)]
        string Code128C(string strBarcode);

        // Returns the barcode formatted with the FNC1 at the start of the string
        [DispId(5)]
        string GS1128(string str);

        // Returns GS1-128 formatted text using Parentheses and Spaces e.g. (10) 0123456 (01) 98898765432106 (3202) 000150
        [DispId(6)]
        string GS1128FormatText(string strBarcode);

        // Returns GS1-128 formatted text using Parentheses e.g. (10)0123456(01)98898765432106(3202)000150
        [DispId(7)]
        string GS1128FormatText2(string strBarcode);

        // Returns GS1-128 formatted text grouped by four
        [DispId(8)]
        string GS1128FormatText3(string strBarcode);

        // Returns GS1128 formatted text e.g. 10012345601988987654321063202000150
        [DispId(9)]
        string GS1128FormatText4(string strBarcode);

        // Returns GS1-128 formatted text using a custom format
        [DispId(10)]
        string GS1128FormatTextCustom(string strBarcode, string stringFormat);

        // Returns the Mod10 Check Digit
        [DispId(11)]
        string Mod10(string strBarcode);
    }
}
