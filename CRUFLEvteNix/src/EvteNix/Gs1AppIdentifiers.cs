/*
 * Holds the GS1 application identifier table. The static constructor registers every identifier
 * once, through Add and AddEach, into a dictionary keyed by its number, and FindAi is the only way
 * to read it. Each entry carries a range for its numeric part, a range for its text part, a title,
 * the format as GS1 writes it and, for some entries, the position of a check digit. Families that
 * differ only in their last digit, such as 3100 to 3105, are registered with one AddEach call.
 * PredefinedLengthPrefixes is a separate list matched against an identifier's first two digits, so
 * 3202 falls under 32, while 10 is absent.
 */
using System.Collections.Generic;

namespace EvteNix
{
    /// <summary>
    /// The GS1 application identifiers of the GS1 General Specifications, with their numeric and
    /// text lengths and check digit positions. Compiled into CRUFLEvteNix and EvteNix.Code128.
    /// </summary>
    internal static class Gs1AppIdentifiers
    {
        /// <summary>
        /// Two-digit prefixes of the element strings with a predefined length, which need no FNC1
        /// after them.
        /// </summary>
        public static readonly int[] PredefinedLengthPrefixes = { 0, 1, 2, 3, 4, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 31, 32, 33, 34, 35, 36, 41 };

        /// <summary>
        /// Keys are the identifiers' numeric values, so leading zeros vanish: SSCC "00" is key 0
        /// and GTIN "01" is key 1. Only the static constructor writes here, so after type
        /// initialization the table is only read.
        /// </summary>
        private static readonly Dictionary<int, AiNumber> table = new Dictionary<int, AiNumber>();

        /// <summary>
        /// Runs once, before the class is first used. Registration order matters only if a number
        /// comes twice, in which case Add keeps the later entry.
        /// </summary>
        static Gs1AppIdentifiers()
        {
            // Arguments run numeric min and max, text min and max, title, format, then check digit
            // position. SSCC is exactly 18 digits with no text, and its check digit is at position
            // 18.
            Add(0, 18, 18, 0, 0, "SSCC", "N18", 18);
            Add(1, 14, 14, 0, 0, "GTIN", "N14", 14);
            Add(2, 14, 14, 0, 0, "CONTENT", "N14", 14);
            Add(3, 14, 14, 0, 0, "MTO GTIN", "N14", 14);
            // Text-only entries leave the numeric range at 0 to 0 and give the text 1 to 20
            // characters, matching X..20.
            Add(10, 0, 0, 1, 20, "BATCH/LOT", "X..20");
            Add(11, 6, 6, 0, 0, "PROD DATE", "N6");
            Add(12, 6, 6, 0, 0, "DUE DATE", "N6");
            Add(13, 6, 6, 0, 0, "PACK DATE", "N6");
            Add(15, 6, 6, 0, 0, "BEST BEFORE or BEST BY", "N6");
            Add(16, 6, 6, 0, 0, "SELL BY", "N6");
            Add(17, 6, 6, 0, 0, "USE BY or EXPIRY", "N6");
            Add(20, 2, 2, 0, 0, "VARIANT", "N2");
            Add(21, 0, 0, 1, 20, "SERIAL", "X..20");
            Add(22, 0, 0, 1, 20, "CPV", "X..20");
            Add(235, 0, 0, 1, 28, "TPX", "X..28");
            Add(240, 0, 0, 1, 30, "ADDITIONAL ID", "X..30");
            Add(241, 0, 0, 1, 30, "CUST. PART No.", "X..30");
            // N..6 becomes a numeric range of 1 to 6.
            Add(242, 1, 6, 0, 0, "MTO VARIANT", "N..6");
            Add(243, 0, 0, 1, 20, "PCN", "X..20");
            Add(250, 0, 0, 1, 30, "SECONDARY SERIAL", "X..30");
            Add(251, 0, 0, 1, 30, "REF. TO SOURCE", "X..30");
            // Mixed entry: exactly 13 digits, then 0 to 17 text characters, with the check digit
            // ending the numeric part.
            Add(253, 13, 13, 0, 17, "GDTI", "N13+X0..17", 13);
            Add(254, 0, 0, 1, 20, "GLN EXTENSION COMPONENT", "X..20");
            // Both N parts are numeric, so their ranges add up: 13 plus 0 to 12 gives 13 to 25.
            Add(255, 13, 25, 0, 0, "GCN", "N13+N0..12", 13);
            Add(30, 1, 8, 0, 0, "VAR. COUNT", "N..8");

            // 310n to 369n: a measure of six digits, n of them decimals
            foreach (string measure in new[]
            {
                "310 NET WEIGHT (kg)", "311 LENGTH (m)", "312 WIDTH (m)", "313 HEIGHT (m)", "314 AREA (m2)",
                "315 NET VOLUME (l)", "316 NET VOLUME (m3)", "320 NET WEIGHT (lb)", "321 LENGTH (in)",
                "322 LENGTH (ft)", "323 LENGTH (yd)", "324 WIDTH (in)", "325 WIDTH (ft)", "326 WIDTH (yd)",
                "327 HEIGHT (in)", "328 HEIGHT (ft)", "329 HEIGHT (yd)", "330 GROSS WEIGHT (kg)",
                "331 LENGTH (m), log", "332 WIDTH (m), log", "333 HEIGHT (m), log", "334 AREA (m2), log",
                "335 VOLUME (l), log", "336 VOLUME (m3), log", "337 KG PER m2", "340 GROSS WEIGHT (lb)",
                "341 LENGTH (in), log", "342 LENGTH (ft), log", "343 LENGTH (yd), log", "344 WIDTH (in), log",
                "345 WIDTH (ft), log", "346 WIDTH (yd), log", "347 HEIGHT (in), log", "348 HEIGHT (ft), log",
                "349 HEIGHT (yd), log", "350 AREA (in2)", "351 AREA (ft2)", "352 AREA (yd2)",
                "353 AREA (in2), log", "354 AREA (ft2), log", "355 AREA (yd2), log", "356 NET WEIGHT (troy oz)",
                "357 NET VOLUME (oz)", "360 NET VOLUME (qt)", "361 NET VOLUME (gal.)", "362 VOLUME (qt), log",
                "363 VOLUME (gal.), log", "364 VOLUME (in3)", "365 VOLUME (ft3)", "366 VOLUME (yd3)",
                "367 VOLUME (in3), log", "368 VOLUME (ft3), log", "369 VOLUME (yd3), log"
            })
            {
                // Each string must start with three digits and a space. "310 NET WEIGHT (kg)"
                // gives 310 × 10 = 3100 and the title "NET WEIGHT (kg)", and lastDigit 5 registers
                // 3100 through 3105. A string of any other shape makes int.Parse throw inside the
                // static constructor, and every later use of the class then fails with a
                // TypeInitializationException.
                AddEach(int.Parse(measure.Substring(0, 3)) * 10, 5, 6, 6, 0, 0, measure.Substring(4), "N6");
            }

            Add(37, 1, 8, 0, 0, "COUNT", "N..8");
            // Registers 3900 to 3909, each up to 15 digits.
            AddEach(3900, 9, 1, 15, 0, 0, "AMOUNT", "N..15");
            // A fixed N3 plus N..15 gives 3 + 1 = 4 to 3 + 15 = 18 digits, for 3910 to 3919.
            AddEach(3910, 9, 4, 18, 0, 0, "AMOUNT", "N3+N..15");
            AddEach(3920, 9, 1, 15, 0, 0, "PRICE", "N..15");
            AddEach(3930, 9, 4, 18, 0, 0, "PRICE", "N3+N..15");
            // Registers only 3940 to 3943, since lastDigit is 3.
            AddEach(3940, 3, 4, 4, 0, 0, "PRCNT OFF", "N4");
            AddEach(3950, 5, 6, 6, 0, 0, "PRICE/UoM", "N6");
            Add(400, 0, 0, 1, 30, "ORDER NUMBER", "X..30");
            Add(401, 0, 0, 1, 30, "GINC", "X..30");
            Add(402, 17, 17, 0, 0, "GSIN", "N17", 17);
            Add(403, 0, 0, 1, 30, "ROUTE", "X..30");
            Add(410, 13, 13, 0, 0, "SHIP TO LOC", "N13", 13);
            Add(411, 13, 13, 0, 0, "BILL TO", "N13", 13);
            Add(412, 13, 13, 0, 0, "PURCHASE FROM", "N13", 13);
            Add(413, 13, 13, 0, 0, "SHIP FOR LOC", "N13", 13);
            Add(414, 13, 13, 0, 0, "LOC No.", "N13", 13);
            Add(415, 13, 13, 0, 0, "PAY TO", "N13", 13);
            Add(416, 13, 13, 0, 0, "PROD/SERV LOC", "N13", 13);
            Add(417, 13, 13, 0, 0, "PARTY", "N13", 13);
            Add(420, 0, 0, 1, 20, "SHIP TO POST", "X..20");
            // N3 counts as numeric and X..9 as text, so this entry has both ranges set.
            Add(421, 3, 3, 1, 9, "SHIP TO POST", "N3+X..9");
            Add(422, 3, 3, 0, 0, "ORIGIN", "N3");
            // N3+N..12 gives 3 + 1 = 4 to 3 + 12 = 15 digits.
            Add(423, 4, 15, 0, 0, "COUNTRY - INITIAL PROCESS.", "N3+N..12");
            Add(424, 3, 3, 0, 0, "COUNTRY - PROCESS.", "N3");
            Add(425, 4, 15, 0, 0, "COUNTRY - DISASSEMBLY", "N3+N..12");
            Add(426, 3, 3, 0, 0, "COUNTRY - FULL PROCESS", "N3");
            Add(427, 0, 0, 1, 3, "ORIGIN SUBDIVISION", "X..3");
            Add(4300, 0, 0, 1, 35, "SHIP TO COMP", "X..35");
            Add(4301, 0, 0, 1, 35, "SHIP TO NAME", "X..35");
            Add(4302, 0, 0, 1, 70, "SHIP TO ADD1", "X..70");
            Add(4303, 0, 0, 1, 70, "SHIP TO ADD2", "X..70");
            Add(4304, 0, 0, 1, 70, "SHIP TO SUB", "X..70");
            Add(4305, 0, 0, 1, 70, "SHIP TO LOC", "X..70");
            Add(4306, 0, 0, 1, 70, "SHIP TO REG", "X..70");
            // X2 is a fixed text length, so both text bounds are 2.
            Add(4307, 0, 0, 2, 2, "SHIP TO COUNTRY", "X2");
            Add(4308, 0, 0, 1, 30, "SHIP TO PHONE", "X..30");
            Add(4309, 20, 20, 0, 0, "SHIP TO GEO", "N20");
            Add(4310, 0, 0, 1, 35, "RTN TO COMP", "X..35");
            Add(4311, 0, 0, 1, 35, "RTN TO NAME", "X..35");
            Add(4312, 0, 0, 1, 70, "RTN TO ADD1", "X..70");
            Add(4313, 0, 0, 1, 70, "RTN TO ADD2", "X..70");
            Add(4314, 0, 0, 1, 70, "RTN TO SUB", "X..70");
            Add(4315, 0, 0, 1, 70, "RTN TO LOC", "X..70");
            Add(4316, 0, 0, 1, 70, "RTN TO REG", "X..70");
            Add(4317, 0, 0, 2, 2, "RTN TO COUNTRY", "X2");
            Add(4318, 0, 0, 1, 20, "RTN TO POST", "X..20");
            Add(4319, 0, 0, 1, 30, "RTN TO PHONE", "X..30");
            Add(4320, 0, 0, 1, 35, "SRV DESCRIPTION", "X..35");
            Add(4321, 1, 1, 0, 0, "DANGEROUS GOODS", "N1");
            Add(4322, 1, 1, 0, 0, "AUTH LEAVE", "N1");
            Add(4323, 1, 1, 0, 0, "SIG REQUIRED", "N1");
            Add(4324, 10, 10, 0, 0, "NBEF DEL DT", "N10");
            Add(4325, 10, 10, 0, 0, "NAFT DEL DT", "N10");
            Add(4326, 6, 6, 0, 0, "REL DATE", "N6");
            // Six digits, plus an optional minus sign that the text range of 0 to 1 allows for.
            Add(4330, 6, 6, 0, 1, "MAX TEMP F", "N6+[-]");
            Add(4331, 6, 6, 0, 1, "MAX TEMP C", "N6+[-]");
            Add(4332, 6, 6, 0, 1, "MIN TEMP F", "N6+[-]");
            Add(4333, 6, 6, 0, 1, "MIN TEMP C", "N6+[-]");
            Add(7001, 13, 13, 0, 0, "NSN", "N13");
            Add(7002, 0, 0, 1, 30, "MEAT CUT", "X..30");
            Add(7003, 10, 10, 0, 0, "EXPIRY TIME", "N10");
            Add(7004, 1, 4, 0, 0, "ACTIVE POTENCY", "N..4");
            Add(7005, 0, 0, 1, 12, "CATCH AREA", "X..12");
            Add(7006, 6, 6, 0, 0, "FIRST FREEZE DATE", "N6");
            Add(7007, 6, 12, 0, 0, "HARVEST DATE", "N6..12");
            Add(7008, 0, 0, 1, 3, "AQUATIC SPECIES", "X..3");
            Add(7009, 0, 0, 1, 10, "FISHING GEAR TYPE", "X..10");
            Add(7010, 0, 0, 1, 2, "PROD METHOD", "X..2");
            // N6 plus an optional N..4: the minimum of 6 lets the second part be empty, and the
            // maximum is 10.
            Add(7011, 6, 10, 0, 0, "TEST BY DATE", "N6+N..4");
            Add(7020, 0, 0, 1, 20, "REFURB LOT", "X..20");
            Add(7021, 0, 0, 1, 20, "FUNC STAT", "X..20");
            Add(7022, 0, 0, 1, 20, "REV STAT", "X..20");
            Add(7023, 0, 0, 1, 30, "GIAI - ASSEMBLY", "X..30");
            // Registers 7030 to 7039: three digits, then 1 to 27 text characters.
            AddEach(7030, 9, 3, 3, 1, 27, "PROCESSOR #", "N3+X..27");
            Add(7040, 1, 1, 3, 3, "UIC+EXT", "N1+X3");
            Add(7041, 0, 0, 1, 4, "UFRGT UNIT TYPE", "X..4");
            Add(710, 0, 0, 1, 20, "NHRN PZN", "X..20");
            Add(711, 0, 0, 1, 20, "NHRN CIP", "X..20");
            Add(712, 0, 0, 1, 20, "NHRN CN", "X..20");
            Add(713, 0, 0, 1, 20, "NHRN DRN", "X..20");
            Add(714, 0, 0, 1, 20, "NHRN AIM", "X..20");
            Add(715, 0, 0, 1, 20, "NHRN NDC", "X..20");
            Add(716, 0, 0, 1, 20, "NHRN AIC", "X..20");
            // For 7230 to 7239, all of X2+X..28 counts as text: 2 + 1 = 3 to 2 + 28 = 30.
            AddEach(7230, 9, 0, 0, 3, 30, "CERT #", "X2+X..28");
            Add(7240, 0, 0, 1, 20, "PROTOCOL", "X..20");
            Add(7241, 2, 2, 0, 0, "AIDC MEDIA TYPE", "N2");
            Add(7242, 0, 0, 1, 25, "VCN", "X..25");
            Add(7250, 8, 8, 0, 0, "DOB", "N8");
            Add(7251, 12, 12, 0, 0, "DOB TIME", "N12");
            Add(7252, 1, 1, 0, 0, "BIO SEX", "N1");
            Add(7253, 0, 0, 1, 40, "FAMILY NAME", "X..40");
            Add(7254, 0, 0, 1, 40, "GIVEN NAME", "X..40");
            Add(7255, 0, 0, 1, 10, "SUFFIX", "X..10");
            Add(7256, 0, 0, 1, 90, "FULL NAME", "X..90");
            Add(7257, 0, 0, 1, 70, "PERSON ADDR", "X..70");
            // The two N1 digits make the fixed numeric length 2, and the single X1 makes the text
            // length 1.
            Add(7258, 2, 2, 1, 1, "BIRTH SEQUENCE", "N1+X1+N1");
            Add(7259, 0, 0, 1, 40, "BABY", "X..40");
            Add(8001, 14, 14, 0, 0, "DIMENSIONS", "N14");
            Add(8002, 0, 0, 1, 20, "CMT No.", "X..20");
            Add(8003, 14, 14, 0, 16, "GRAI", "N14+X0..16", 14);
            Add(8004, 0, 0, 1, 30, "GIAI", "X..30");
            Add(8005, 6, 6, 0, 0, "PRICE PER UNIT", "N6");
            // 18 digits in all, but the check digit closes the first N14 part, so its position is
            // 14, not 18.
            Add(8006, 18, 18, 0, 0, "ITIP", "N14+N2+N2", 14);
            Add(8007, 0, 0, 1, 34, "IBAN", "X..34");
            Add(8008, 8, 12, 0, 0, "PROD TIME", "N8+N..4");
            Add(8009, 0, 0, 1, 50, "OPTSEN", "X..50");
            Add(8010, 0, 0, 1, 30, "CPID", "Y..30");
            Add(8011, 1, 12, 0, 0, "CPID SERIAL", "N..12");
            Add(8012, 0, 0, 1, 20, "VERSION", "X..20");
            Add(8013, 0, 0, 1, 25, "GMN", "X..25");
            Add(8014, 0, 0, 1, 25, "MUDI", "X..25");
            Add(8017, 18, 18, 0, 0, "GSRN - PROVIDER", "N18", 18);
            Add(8018, 18, 18, 0, 0, "GSRN - RECIPIENT", "N18", 18);
            Add(8019, 1, 10, 0, 0, "SRIN", "N..10");
            Add(8020, 0, 0, 1, 25, "REF No.", "X..25");
            Add(8026, 18, 18, 0, 0, "ITIP CONTENT", "N14+N2+N2", 14);
            Add(8030, 0, 0, 1, 90, "DIGSIG", "Z..90");
            Add(8110, 0, 0, 1, 70, "COUPON", "X..70");
            Add(8111, 4, 4, 0, 0, "POINTS", "N4");
            Add(8112, 0, 0, 1, 70, "PAPERLESS COUPON", "X..70");
            Add(8200, 0, 0, 1, 70, "PRODUCT URL", "X..70");
            Add(90, 0, 0, 1, 30, "INTERNAL", "X..30");
            // Registers 91 to 99, all with the same title and lengths.
            AddEach(91, 8, 0, 0, 1, 90, "INTERNAL", "X..90");
        }

        /// <summary>
        /// Returns the application identifier with this number, or null for one it doesn't know.
        /// </summary>
        public static AiNumber? FindAi(int ai)
        {
            AiNumber found;
            // An identifier is looked up by its number alone; one the table lacks, such as 23,
            // gives null.
            if (table.TryGetValue(ai, out found))
                return found;
            return null;
        }

        /// <summary>
        /// The indexer stores an entry without throwing if the number is already present. Entries
        /// given no check digit position keep 0.
        /// </summary>
        private static void Add(int ai, int minLengthNumeric, int maxLengthNumeric, int minLengthText, int maxLengthText,
            string title, string format, int checkDigitPosition = 0)
        {
            table[ai] = new AiNumber(ai, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText,
                dataTitle: title, dataContent: format, checkDigitPosition: checkDigitPosition);
        }

        /// <summary>
        /// Adds the identifiers first to first + lastDigit, which share their lengths and title.
        /// </summary>
        private static void AddEach(int first, int lastDigit, int minLengthNumeric, int maxLengthNumeric,
            int minLengthText, int maxLengthText, string title, string format)
        {
            // lastDigit is inclusive, so 9 registers ten identifiers. AddEach never passes a check
            // digit position, so every family gets 0.
            for (int n = 0; n <= lastDigit; n++)
                Add(first + n, minLengthNumeric, maxLengthNumeric, minLengthText, maxLengthText, title, format);
        }
    }
}
