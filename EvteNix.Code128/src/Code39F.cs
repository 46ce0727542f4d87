/*
 * Validates text against a 43-character alphabet and wraps it for output, either in parentheses or
 * between '!' and a double quote; Code39check also appends a modulo-43 check character.
 */
namespace EvteNix
{
    internal static class Code39F
    {
        // ReSharper disable InconsistentNaming
        private const string C39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        // ReSharper restore InconsistentNaming
        public static string Code39check(string split)
        {
            if (string.IsNullOrEmpty(split))
            {
                return "";
            }
            bool inParentheses = false;
            // Strips every matched outer pair, so "((12))" becomes "12", and the result is
            // rewrapped only once.
            while (split.StartsWith("(") && split.EndsWith(")"))
            {
                split = split.Substring(1, split.Length - 2);
                inParentheses = true;
            }
            long check = 0;
            for (int i = 0; i < split.Length; i++)
            {
                int idx = C39.IndexOf(split.Substring(i, 1), System.StringComparison.InvariantCulture);
                // A single character outside the alphabet rejects the whole input with an empty
                // string.
                if (idx == -1)
                {
                    return "";
                }
                check += idx;
            }
            // The check character sits at the sum of indices mod 43, so "AB" sums 10+11=21, giving
            // 'L'.
            string fontText = split + C39.Substring((int)(check % 43), 1);
            if (inParentheses)
            {
                return "(" + fontText.Replace("(", "*") + ")";
            }
            return "!" + fontText.Replace("-", "%") + '"';
        }

        public static string Code39(string split)
        {
            if (string.IsNullOrEmpty(split))
            {
                return "";
            }
            bool inParentheses = false;
            while (split.StartsWith("(") && split.EndsWith(")"))
            {
                split = split.Substring(1, split.Length - 2);
                inParentheses = true;
            }
            for (int i = 0; i < split.Length; i++)
            {
                // Same all-or-nothing rule as the checked version, but nothing is appended.
                if (!C39.Contains(split.Substring(i, 1)))
                {
                    return "";
                }
            }
            if (inParentheses)
            {
                return "(" + split.Replace("(", "*") + ")";
            }
            return '!' + split.Replace("-", "%") + '"';
        }


    }
}
