/*
 * Turns a digit string into font characters, one per pair of digits, between fixed start and stop
 * characters, and separately computes a weighted mod 10 check digit. Encode does not add that
 * digit itself.
 */
using System.Text;

namespace EvteNix
{
    internal class ITFF
    {
        private const char Start = (char) 205;
        private const char Stop = (char) 206;

        public string Encode(string split)
        {
            if (string.IsNullOrEmpty(split))
            {
                return "";
            }
            var fontText = new StringBuilder();
            fontText.Append(Start);
            // An odd length gets one leading zero. After that the length is even, so this loop
            // runs at most once: "123" becomes "0123".
            while (split.Length%2 == 1)
            {
                split = "0" + split;
            }
            for (int i = 0; i < split.Length; i += 2)
            {
                int first = split[i] - 48;
                int second = split[i + 1] - 48;
                if (first < 0 || first > 9 || second < 0 || second > 9)
                {
                    return "";
                }
                int value = 10*first + second;
                int font;
                // Pair values fall into three bands: 00 gives 232, 01 to 94 give 33 to 126, and 95
                // to 99 give 227 to 231.
                if (value == 0)
                {
                    font = 232;
                }
                else if (value >= 1 && value <= 94)
                {
                    font = 32 + value;
                }
                else if (value >= 95 && value <= 99)
                {
                    font = 132 + value;
                }
                else
                {
                    return "";
                }
                fontText.Append((char) font);
            }
            fontText.Append(Stop);
            return fontText.ToString();
        }

        public static string Mod10(string split)
        {
            if (string.IsNullOrEmpty(split))
            {
                return "";
            }
            int len = split.Length;
            int sum = 0;
            for (int i = len - 1; i >= 0; i--)
            {
                int val = split[i] - 48;
                if (val < 0 || val > 9)
                {
                    return "";
                }
                // (len - i) counts positions from the right starting at 1, so odd positions weigh
                // 3 and even ones weigh 1. For "123" the weighted sum is 9 + 2 + 3 = 14, which
                // leaves a check digit of 6.
                if ((len - i)%2 == 0)
                {
                    sum += val;
                }
                else
                {
                    sum += 3*val;
                }
                sum %= 10;
            }
            var check = 10 - sum;
            if (check == 10)
            {
                check = 0;
            }
            return "" + check;
        }
    }
}
