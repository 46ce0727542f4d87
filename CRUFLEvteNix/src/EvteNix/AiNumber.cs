/*
 * Holds the metadata of one application identifier: its number, numeric and text length bounds,
 * two descriptive strings and flags. Every field is readonly, so values never change after
 * construction. The three shorter constructors all chain to the full one, defaulting addDigitToAi
 * to false and checkDigitPosition to 0. Because of that chaining, the derivation of mustUseFnc1
 * and requiresCheckDigit runs for every instance, whichever constructor is used.
 */
using System;
using System.Diagnostics;

namespace EvteNix
{
    internal struct AiNumber
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int applicationIdentifier;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string dataContent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string dataTitle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int minLengthNumeric;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int maxLengthNumeric;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int minLengthText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int maxLengthText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool addDigitToAi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool mustUseFnc1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool requiresCheckDigit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int checkDigitPosition;

        public int ApplicationIdentifier => applicationIdentifier;
        /// <summary>
        /// Pads only single-digit identifiers with one leading zero: 1 gives "01", 0 gives "00",
        /// and 10 stays "10".
        /// </summary>
        public string AiAsText => ApplicationIdentifier > 9 ? ApplicationIdentifier.ToString() : "0" + ApplicationIdentifier;
        public string DataContent => dataContent;
        public string DataTitle => dataTitle;
        public int MinLengthNumeric => minLengthNumeric;
        public int MaxLengthNumeric => maxLengthNumeric;
        public int MinLengthText => minLengthText;
        public int MaxLengthText => maxLengthText;
        public bool AddDigitToAi => addDigitToAi;
        public bool MustUseFnc1 => mustUseFnc1;
        public bool RequiresCheckDigit => requiresCheckDigit;
        public int CheckDigitPosition => checkDigitPosition;

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string dataContent, string dataTitle) : this(ai, minLengthNumeric, maxLengthNumeric,
            minLengthText, maxLengthText, dataContent, dataTitle, false, 0)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string dataContent, string dataTitle, bool addDigitToAi) : this(ai, minLengthNumeric, maxLengthNumeric,
            minLengthText, maxLengthText, dataContent, dataTitle, addDigitToAi, 0)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string dataContent, string dataTitle, int checkDigitPosition) : this(ai, minLengthNumeric, maxLengthNumeric,
            minLengthText, maxLengthText, dataContent, dataTitle, false, checkDigitPosition)
        {
        }

        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string dataContent, string dataTitle, bool addDigitToAi,
            int checkDigitPosition)
        {
            applicationIdentifier = ai;
            this.minLengthNumeric = minLengthNumeric;
            this.maxLengthNumeric = maxLengthNumeric;
            this.minLengthText = minLengthText;
            this.maxLengthText = maxLengthText;
            this.dataContent = dataContent;
            this.dataTitle = dataTitle;
            this.addDigitToAi = addDigitToAi;
            // Reduces the identifier to its first two digits for the prefix lookup: 8003 gives 80,
            // 253 gives 25, and a two-digit value such as 17 stays unchanged.
            int prefix = ai;
            if (ai > 999)
                prefix = ai/100;
            else if (ai > 99)
                prefix = ai/10;
            // Linear search of Gs1AppIdentifiers.PredefinedLengthPrefixes for the two-digit
            // prefix. An identifier whose prefix is found there gets mustUseFnc1 false; every
            // other identifier gets it true.
            bool hasPredefinedLength = false;
            foreach (int id in Gs1AppIdentifiers.PredefinedLengthPrefixes)
            {
                if (id == prefix)
                {
                    hasPredefinedLength = true;
                    break;
                }
            }

            mustUseFnc1 = !hasPredefinedLength;
            // A check digit is required exactly when a positive position is given. The
            // constructors that omit the position pass 0, so instances built with them never
            // require one.
            this.checkDigitPosition = checkDigitPosition;
            requiresCheckDigit = (checkDigitPosition > 0);
        }
    }
}
