/*
 * Checks the ITF font encoder through its IItfFonts interface: digit strings become font strings,
 * Mod10 gives check digits, and ToImageBytes renders text as image bytes.
 */
using System.Drawing;
using System.IO;
using EvteNix.ITF;
using Xunit;

namespace EvteNix.Tests
{
    public class ITFFontsTests
    {
        readonly IItfFonts fonts = new ITFFonts();

        [Fact]
        public void ITF_EncodesDigitPairs_PaddingAnOddCount()
        {
            Assert.Equal("Í,BÎ", fonts.ITF("1234"));
            // Three digits yield as many characters as four, because the odd count is padded to
            // full pairs.
            Assert.Equal("Í!7Î", fonts.ITF("123"));
        }

        [Fact]
        public void ITFCheck_AddsTheMod10CheckDigit()
        {
            // The check digit of 123 is 6 (3×3 + 2 + 1×3 = 14, and 20 − 14 = 6). The result shares
            // its first character with ITF("1234"), matching the shared pair 12.
            Assert.Equal("Í,DÎ", fonts.ITFCheck("123"));
        }

        [Fact]
        public void Mod10_ReturnsTheCheckDigit()
        {
            Assert.Equal("6", fonts.Mod10("9889876543210"));
        }

        [Fact]
        public void NonDigitsAndEmptyInput_GiveEmptyResults()
        {
            Assert.Equal("", fonts.ITF("12a4"));
            Assert.Equal("", fonts.ITF(""));
            Assert.Equal("", fonts.ITFCheck("12a4"));
            Assert.Equal("", fonts.Mod10("12a"));
            Assert.Equal("", fonts.Mod10(""));
        }

        [Fact]
        public void ToImageBytes_DrawsTheTextAsPng()
        {
            using (var image = Image.FromStream(new MemoryStream(fonts.ToImageBytes("Í,BÎ", "DejaVu Sans", 24))))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, image.RawFormat.Guid);
                Assert.True(image.Width > 0 && image.Height > 0);
            }
        }

        [Fact]
        public void ToImageBytes_DrawsANoticeForAFontThatIsNotInstalled()
        {
            // Local helper that renders the same four characters in the given font and returns
            // only the image width.
            int Width(string font)
            {
                using (var image = Image.FromStream(new MemoryStream(fonts.ToImageBytes("Í,BÎ", font, 24))))
                    return image.Width;
            }

            // The notice "Font 'NoSuchFont' is not installed" is far wider than the four glyphs.
            Assert.True(Width("NoSuchFont") > 5 * Width("DejaVu Sans"));
        }

        [Fact]
        public void ToImageBytes_ReturnsNullForAnUnknownImageTypeOrNoText()
        {
            // An unknown image type and empty text both give null instead of bytes.
            Assert.Null(fonts.ToImageBytes("Í,BÎ", "DejaVu Sans", 24, 96f, "tiff"));
            Assert.Null(fonts.ToImageBytes("", "DejaVu Sans"));
        }
    }
}
