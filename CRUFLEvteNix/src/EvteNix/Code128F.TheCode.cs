namespace EvteNix
{
    internal partial class Code128F
    {
        /// <summary>The Code 128 width table shared with EvteNix.Code128.</summary>
        private const string TheCode = Message.C128Bars;
    }
}
