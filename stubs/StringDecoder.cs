// Stand-in, not the real decoder: UpcEanEncoder (EvteNix.Code128) reads its tables through
// StringDecoder.Decode, and those hidden strings are not decoded here. This stand-in decodes
// nothing and returns an empty string, so that the library compiles. Nothing in the library
// calls UpcEanEncoder.
namespace EvteNix
{
    internal static class StringDecoder
    {
        public static string Decode(string encoded, int key)
        {
            return string.Empty;
        }
    }
}
