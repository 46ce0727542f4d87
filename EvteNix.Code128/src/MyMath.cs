/*
 * Small static, stateless helpers: parity tests, a throwing digit conversion, range and membership
 * tests for character codes, absolute-tolerance comparisons of doubles, and the same weighted mod
 * 10 check digit as the encoder. No member calls another.
 */
using System.Diagnostics.CodeAnalysis;

namespace EvteNix
{
#pragma warning disable 1591

    // ReSharper disable once InconsistentNaming
    internal static class MyMath
    {
        // ReSharper disable once InconsistentNaming
        private const double epsilon = .000000001;

        // odd/even
        public static bool IsEven(int i)
        {
            return i%2 == 0;
        }

        public static bool IsOdd(int i)
        {
            // Testing for a nonzero remainder keeps negative odd numbers odd, since -3 % 2 is -1,
            // not 1.
            return i%2 != 0;
        }

        public static int ToDigit(char i)
        {
            if (i < '0' || i > '9')
            {
                // Unlike Mod10, which answers bad input with an empty string, this throws.
                throw new System.ArgumentException("Not a digit");
            }
            return i - '0';
        }

        public static bool IsAscii128(int i)
        {
            return i >= 0 && i < 128;
        }

        public static bool IsCharValid(int i, string str)
        {
            return str.IndexOf((char) i) >= 0;
        }

        public static bool IsEqualTo(double a, double b)
        {
            // The tolerance is absolute, so large values whose nearest doubles lie further apart
            // than 1e-9 compare equal only when identical.
            return System.Math.Abs(a - b) < epsilon;
        }

        public static bool AreEqual(double a, double b)
        {
            return System.Math.Abs(a - b) < epsilon;
        }

        public static bool EqualsZero(double a)
        {
            return System.Math.Abs(a) < epsilon;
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
                if ((len - i)%2 == 0)
                {
                    sum += val;
                }
                else
                {
                    sum += 3*val;
                }
                // Reducing after each digit keeps the sum below 10 without changing the final
                // check digit.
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


#pragma warning restore 1591
}
