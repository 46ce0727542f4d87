/*
 * Runs the same encoding cases against both Code128Fonts classes. Each Theory takes a library name
 * from Libraries, and Create builds that library's object as dynamic, so every call binds by name
 * at run time. Fnc1 supplies the FNC1 escape that the library's plain GS1 input expects. Expected
 * values are the exact font strings, so any change in set choice, shifts or check characters shows
 * up as a failed string comparison.
 */
using System.Collections.Generic;
using Xunit;

namespace EvteNix.Tests
{
    /// <summary>
    /// EvteNix.Code128 and CRUFLEvteNix share these functions: each test runs on both, late-bound
    /// as a COM host calls them.
    /// </summary>
    public class Code128FontsTests
    {
        /// <summary>
        /// One argument array per library, so every Theory below runs twice.
        /// </summary>
        public static IEnumerable<object[]> Libraries => new[] { new object[] { "EvteNix.Code128" }, new object[] { "CRUFLEvteNix" } };

        /// <summary>
        /// The cast to object gives the conditional a common type. Because the result is dynamic, a
        /// member missing from one library fails only in that library's run.
        /// </summary>
        static dynamic Create(string library) =>
            library == "CRUFLEvteNix" ? new CRUFLEvteNix.Code128.Code128Fonts() : (object)new EvteNix.Code128.Code128Fonts();

        // FNC1 as each library's plain GS1 input writes it.
        static string Fnc1(string library) => library == "CRUFLEvteNix" ? "^FB" : @"\FNC1";

        /// <summary>
        /// Three elements: variable-length (10), GTIN (01) with its check digit 6, and (3202) with
        /// six digits. The format tests lay this text out in each style.
        /// </summary>
        const string Gs1 = "(10)0123456(01)98898765432106(3202)000150";

        [Theory, MemberData(nameof(Libraries))]
        public void Code128Auto_SwitchesSetsAndShifts(string library)
        {
            dynamic fonts = Create(library);
            Assert.Equal("ÌABC123cÎ", fonts.Code128Auto("ABC123"));        // start B, three digits stay in B
            Assert.Equal("Í,BXnzuÎ", fonts.Code128Auto("1234567890"));     // start C
            Assert.Equal("ÌAç,BÈBnÎ", fonts.Code128Auto("A1234B"));        // B, code C, code B
            Assert.Equal("ÌabæicduÎ", fonts.Code128Auto("ab\tcd"));        // shift to A for the TAB
            // Empty input gives an empty string, with no start or stop character.
            Assert.Equal("", fonts.Code128Auto(""));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void Code128ABC_DrawTheCheckCharacterAsBars(string library)
        {
            dynamic fonts = Create(library);
            Assert.Equal("ËAB¶¸´¸·¸Î", fonts.Code128A("AB"));
            Assert.Equal("ÌAB·¸´¸¶¸Î", fonts.Code128B("AB"));
            Assert.Equal("ÌAæ´»µ¸´¹B´¸µ»´¹Î", fonts.Code128B("A\tB"));  // the shifted TAB drawn as bars too
            Assert.Equal("Í,B´¹´¹·¸Î", fonts.Code128C("1234"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void Code128ABC_RejectWhatTheirSetCannotHold(string library)
        {
            dynamic fonts = Create(library);
            // Set C holds digit pairs, so an odd digit count or a letter fails; set A has no
            // lowercase letters.
            Assert.Equal("", fonts.Code128C("123"));
            Assert.Equal("", fonts.Code128C("12a4"));
            Assert.Equal("", fonts.Code128A("ab"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void Code128_ReadsEachLibrarysEscapesAndRejectsUnreadableOnes(string library)
        {
            dynamic fonts = Create(library);
            bool crufl = library == "CRUFLEvteNix";
            // CRUFLEvteNix escapes with a caret and EvteNix.Code128 with a backslash. Both
            // spellings of the caret, including its character code 094, must give the same output.
            Assert.Equal("ÌA^B¶¸´¸µºÎ", fonts.Code128B(crufl ? "A^FFB" : @"A\~^B"));    // escaped caret
            Assert.Equal("ÌA^B¶¸´¸µºÎ", fonts.Code128B(crufl ? "A^094B" : @"A\094B"));  // character code
            Assert.Equal("ÌåAB\\Î", fonts.Code128Auto(crufl ? "^FCAB" : @"\FNC2AB"));   // FNC2
            // An escape the library can't read, such as "^B" or the "\T" in a path, empties the
            // whole result instead of passing through.
            Assert.Equal("", fonts.Code128B(crufl ? "A^B" : @"C:\TEMP"));               // escape that can't be read
            Assert.Equal("", fonts.Code128Auto(crufl ? "^" : @"\"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void GS1128_EncodesBracketedInputAddingCheckDigits(string library)
        {
            dynamic fonts = Create(library);
            // The 13-digit GTIN gets its check digit appended before encoding, and the 17-digit
            // SSCC below gets its 18th digit.
            Assert.Equal("ÍÊ!æywaK5&*ÈABCÈÎ", fonts.GS1128("(01)9889876543210(10)ABC"));
            Assert.Equal("ÍÊèè]II,BXnz>Î", fonts.GS1128("(00)00614141123456789"));
            // FNC1 after the variable-length (10), none after the last element; a wrong check digit is replaced
            Assert.Equal("ÍÊ*!7MÈ6çÊ!æywaK5&SÎ", fonts.GS1128("(10)0123456(01)98898765432100"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void GS1128_ReadsPlainInputSplitByFnc1(string library)
        {
            dynamic fonts = Create(library);
            string fnc1 = Fnc1(library);
            // Gives the same expected string as the bracketed form, with or without a leading
            // FNC1.
            Assert.Equal("ÍÊ*!7MÈ6çÊ!æywaK5&SÎ", fonts.GS1128("100123456" + fnc1 + "0198898765432106"));
            Assert.Equal("ÍÊ*!7MÈ6çÊ!æywaK5&SÎ", fonts.GS1128(fnc1 + "100123456" + fnc1 + "0198898765432106"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void GS1128_RejectsUnknownAisAndWrongLengths(string library)
        {
            dynamic fonts = Create(library);
            // 23 is not a known AI, (11) takes exactly six digits, and five digits are too few for
            // (01), whether bracketed or plain.
            Assert.Equal("", fonts.GS1128("(23)123"));
            Assert.Equal("", fonts.GS1128("(11)1234567"));
            Assert.Equal("", fonts.GS1128("(01)98898"));
            Assert.Equal("", fonts.GS1128("0198898"));
            Assert.Equal("", fonts.GS1128FormatText("(23)123"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void GS1128FormatText_LaysOutTheReadableText(string library)
        {
            dynamic fonts = Create(library);
            Assert.Equal("(10) 0123456 (01) 98898765432106 (3202) 000150", fonts.GS1128FormatText(Gs1));
            Assert.Equal("(10)0123456(01)98898765432106(3202)000150", fonts.GS1128FormatText2(Gs1));
            Assert.Equal("1001 2345 6019 8898 7654 3210 6320 2000 150", fonts.GS1128FormatText3(Gs1));
            Assert.Equal("10012345601988987654321063202000150", fonts.GS1128FormatText4(Gs1));
            // The GTIN's check digit 6 is added before the digits fill the question marks.
            Assert.Equal("GTIN 01988987654321 W 063202000150",
                fonts.GS1128FormatTextCustom("(01)9889876543210(3202)000150", "GTIN ?????????????? W ??????"));
        }

        [Theory, MemberData(nameof(Libraries))]
        public void Mod10_ReturnsTheCheckDigitOrEmpty(string library)
        {
            dynamic fonts = Create(library);
            // Weights 3 and 1, alternating from the rightmost digit, give a sum of 144, and 150
            // minus 144 is 6.
            Assert.Equal("6", fonts.Mod10("9889876543210"));
            Assert.Equal("", fonts.Mod10("12a"));
        }

        [Fact]
        public void CRUFLHexFunctions_ReturnTheEncodedBytesInHex()
        {
            var fonts = new CRUFLEvteNix.Code128.Code128Fonts();
            // Each expected value spells out the string that the matching encoding method returns,
            // two hex digits per character with no separators.
            Assert.Equal("CC41424331323363CE", fonts.Code128AutoHex("ABC123"));
            Assert.Equal("CB4142B6B8B4B8B7B8CE", fonts.Code128AHex("AB"));
            Assert.Equal("CC4142B7B8B4B8B6B8CE", fonts.Code128BHex("AB"));
            Assert.Equal("CD2C42B4B9B4B9B7B8CE", fonts.Code128CHex("1234"));
            Assert.Equal("CDCA21E67977614B35262AC8414243C8CE", fonts.GS1128Hex("(01)9889876543210(10)ABC"));
            Assert.False(fonts.UFPrefixFunctions);
        }
    }
}
