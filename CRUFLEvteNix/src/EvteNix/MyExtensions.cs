/*
 * Extension helpers: a minimum over a double array and range tests of int character codes against
 * ASCII values.
 */
namespace EvteNix
{
    static class MyExtensions
    {
        public static double MyMin(this double[] array)
        {
            // An empty array returns double.MaxValue rather than throwing.
            double d = double.MaxValue;
            foreach (double i in array)
            { if (i < d) d = i; }
            return d;
        }

        /// <summary>
        /// Ranges overlap: codes 0 to 31 count as both control and lower ASCII, while 128 to 255
        /// count as extended.
        /// </summary>
        public static bool IsExtAscii(this int value)
        { return (value > 127 && value < 256); }
        public static bool IsLowerAscii(this int value)
        { return (value >= 0 && value <= 127); }
        public static bool IsDigit(this int value)
        { return (value >= 48 && value <= 57); }
        public static bool IsUpperCaseLetter(this int value)
        { return (value >= 65 && value <= 90); }
        public static bool IsLowerCaseLetter(this int value)
        { return (value >= 97 && value <= 122); }
        public static bool IsControlCharacter(this int value)
        { return (value >= 0 && value <= 31); }
    }
}
