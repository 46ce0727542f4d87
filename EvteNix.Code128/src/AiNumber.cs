namespace EvteNix
{
    /// <summary>
    /// This struct contains all the information about a number-specific application identifier (AI).
    /// </summary>
    internal struct AiNumber
    {
        /// <summary>
        /// The Application Identifier for this AI (numeric).
        /// </summary>
        public int ApplicationIdentifier { get; }

        /// <summary>
        /// The Application Identifier for this AI as text.
        /// </summary>
        public string AiAsText
        {
            get
            {
                if (ApplicationIdentifier <= 9)
                { return "0" + ApplicationIdentifier.ToString(); }
                return ApplicationIdentifier.ToString();
            }
        }

        /// <summary>
        /// Description of the data content of this AI.
        /// </summary>
        public string DataContent { get; }

        /// <summary>
        /// Title of the data of this AI.
        /// </summary>
        public string DataTitle { get; }

        /// <summary>
        /// Minimum length of numeric data.
        /// </summary>
        public int MinLengthNumeric { get; }

        /// <summary>
        /// Maximum length of numeric data.
        /// </summary>
        public int MaxLengthNumeric { get; }

        /// <summary>
        /// Minimum length of text data.
        /// </summary>
        public int MinLengthText { get; }

        /// <summary>
        /// Maximum length of text data.
        /// </summary>
        public int MaxLengthText { get; }

        /// <summary>
        /// Whether a leading digit is added to the AI.
        /// </summary>
        public bool AddDigitToAi { get; }

        /// <summary>
        /// A value of true indicates that the AI is one that requires use of the GS1-128-specific FNC1.
        /// </summary>
        public bool MustUseFnc1 { get; }

        /// <summary>
        /// Whether the barcode should contain a check digit (y/n).
        /// </summary>
        public bool RequiresCheckDigit { get; }

        /// <summary>
        /// For AIs that use a check digit, the position in which it appears, 1 for first character, etc.
        /// </summary>
        public int CheckDigitPosition { get; }


        /// <summary>
        /// This struct contains all the information about a number-specific application identifier (AI).
        /// </summary>
        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataTitle, string dataContent) :
                this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataTitle, dataContent, false, 0)
        {
            //intentionally blank
        }

        /// <summary>
        /// This struct contains all the information about a number-specific application identifier (AI).
        /// </summary>
        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataTitle, string dataContent, bool addLeadingDigit) :
                this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataTitle, dataContent, addLeadingDigit, 0)
        {
            //intentionally blank
        }

        /// <summary>
        /// This struct contains all the information about a number-specific application identifier (AI).
        /// </summary>
        public AiNumber(int ai,
            int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataTitle, string dataContent,
            int checkDigitPosition) :
                this(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, dataTitle, dataContent, false, checkDigitPosition)
        {
            //intentionally blank
        }


        /// <summary>
        /// This struct contains all the information about a number-specific application identifier (AI).
        /// </summary>
        public AiNumber(int ai, int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText,
            string dataTitle, string dataContent,
            bool addLeadingDigit, int checkDigitPosition) : this()
        {
            ApplicationIdentifier = ai;
            MinLengthNumeric = minLengthNumeric;
            MaxLengthNumeric = maxLengthNumeric;
            MinLengthText = minLengthText;
            MaxLengthText = maxLengthText;
            DataTitle = dataTitle;
            DataContent = dataContent;
            AddDigitToAi = addLeadingDigit;

            //get the real ai
            int prefix = ai;

            if (ai > 999)
            {
                prefix = ai / 100;
            }
            else if (ai > 99)
            {
                prefix = ai / 10;
            }

            var hasPredefinedLength = false;

            //spin thru list
            foreach (var predefinedLengthPrefix in Gs1AppIdentifiers.PredefinedLengthPrefixes)
            {
                if (predefinedLengthPrefix == prefix)
                {
                    hasPredefinedLength = true;
                    break;
                }
            }

            MustUseFnc1 = !hasPredefinedLength;

            CheckDigitPosition = checkDigitPosition;

            //if checkDigitPosition greater than 0, one needed
            RequiresCheckDigit = (checkDigitPosition > 0);
        }
    }
}
