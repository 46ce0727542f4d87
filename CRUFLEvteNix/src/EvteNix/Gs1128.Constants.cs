namespace EvteNix
{
    /// <summary>
    /// The texts that Gs1128 works with.
    /// </summary>
    internal partial class Gs1128
    {
        private const string CONST_EMPTYSTR = "";
        private const string CONST_OPENBRACKET = "(";
        private const string CONST_CLOSEBRACKET = ")";
        private const string CONST_VALUESEPARATOR = " ";

        /// <summary>FNC1, as BarcodeData reads it.</summary>
        private const string CONST_FNC1 = "^FB";

        private const string CONST_AI = "ai";
        private const string CONST_VALUE = "value";

        /// <summary>One "(AI)value" element: the AI's 2 to 4 digits, and the value up to the next "(".</summary>
        private const string CONST_BRACKETREGEX = @"\((?<" + CONST_AI + @">[0-9]{2,4})\)(?<" + CONST_VALUE + @">[^(]+)";

        /// <summary>The GroupByFour layout.</summary>
        private const string CONST_GROUPBYFOUR =
            "???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ???? ????";

        private const string CONST_08020formatString = "";
        private const string CONST_08410formatString = "";
    }
}
