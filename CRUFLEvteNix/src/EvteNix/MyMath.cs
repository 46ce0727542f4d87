/*
 * Small static helpers for parity, digit and character tests, tolerance-based double comparison,
 * and a weighted modulo-10 check digit; the methods share only the tolerance constant and never
 * call one another.
 */
using System;


// ReSharper disable once CheckNamespace
namespace EvteNix
{
    /// <summary>
    /// Full of useful mathematical functions, some may be obsolete.
    /// </summary>
    internal static class MyMath
    {
        /// <summary>
        /// Absolute tolerance, not scaled by magnitude; a difference of exactly this size counts as
        /// unequal.
        /// </summary>
        private const double MyEpsilon = 0.000000001;

        public static bool IsEven(int num)
        {
            return num%2 == 0;
        }

        public static bool IsOdd(int num)
        {
            // Testing against zero rather than one keeps negative odd numbers correct, since -3 %
            // 2 is -1.
            return num%2 != 0;
        }

        public static int ToDigit(char character)
        {
            if(character<'0' || character>'9')
                throw new ArgumentException("Invalid character to convert to digit");

            return character - '0';
        }

        public static bool IsAscii128(int c)
        {
            return (c>=0 && c<128);
        }

        public static bool IsCharValid(int value, string validAlphabet)
        {
            return validAlphabet.Contains(((char)value).ToString());
        }


        public static bool IsEqualTo(double a, double b)
        {
            return (Math.Abs(a - b) < MyEpsilon);
        }

        public static bool AreEqual(double a, double b)
        {
            return (Math.Abs(a - b) < MyEpsilon);
        }

        public static bool EqualsZero(double a)
        {
            return (Math.Abs(a) < MyEpsilon);
        }

        public static string Mod10(string numbers)
        {
            if (String.IsNullOrEmpty(numbers))
                return "";

            int length = numbers.Length;

            int count = 0;
            for (int i = length - 1; i >= 0; i--)
            {
                int num = numbers[i] - '0';
                if (num < 0 || num > 9)
                    return ""; // must all be numbers


                // Position counted from the right starts at 1, so the rightmost digit gets weight
                // 3, then 1, alternating; for "12", 2*3 + 1 = 7, giving check 3.
                if ((length - i) % 2 == 0) // if idx is even
                    count += num;
                else
                    count += 3 * num;

                count %= 10;
            }

            int check = 10 - count;
            // A sum already divisible by ten yields check digit 0 rather than 10.
            if (check == 10) check = 0;

            return check.ToString();
        }
    }
}
