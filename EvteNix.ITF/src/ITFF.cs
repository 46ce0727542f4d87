/*
 * Encodes a digit string as font text. It pads the string to an even length, turns each pair of
 * digits into one character code, and wraps the result in fixed start and stop characters. Mod10
 * separately computes a check digit with weights 3 and 1 counted from the right. Encode never
 * calls it, so a caller that wants the check digit in the symbol appends it to the digits first.
 * The methods share no state, and both return an empty string for invalid input instead of
 * throwing.
 */
using System;
using System.Text;

namespace EvteNix {
	internal class ITFF {
		/// <summary>
		/// Computes Interleaved 2 of 5 codes.
		/// </summary>
		/// <CODE>
		/// UPC-128 mappings
		/// CHARACTER    Code128A  Code128B  Code128c   Value of     Bar
		/// Number       Code      Code      Code       Symbol Char  Pattern
		/// 0            SPACE     SPACE     00         0            212222
		/// 1            !         !         01         1            222122
		/// 2            "         "         02         2            222221
		/// 3            #         #         03         3            121223
		/// 4            $         $         04         4            121322
		/// 5            %         %         05         5            131222
		/// 6            &         &         06         6            122213
		/// 7            '         '         07         7            122312
		/// 8            (         (         08         8            132212
		/// 9            )         )         09         9            221213
		/// 10           *         *         10         +            221312
		/// 11           +         +         11         ,            231212
		/// 12           ,         ,         12         -            112232
		/// 13           -         -         13         .            122132
		/// 14           .         .         14                      122231
		/// 15           /         /         15                      113222
		/// 16           0         0         16                      123122
		/// 17           1         1         17                      123221
		/// 18           2         2         18                      223211
		/// 19           3         3         19                      221132
		/// 20           4         4         20                      221231
		/// 21           5         5         21                      213212
		/// 22           6         6         22                      223112
		/// 23           7         7         23                      312131
		/// 24           8         8         24                      311222
		/// 25           9         9         25                      321122
		/// 26           :         :         26                      321221
		/// 27           ;         ;         27                      312212
		/// 28           <         <         28                      322112
		/// 29           =         =         29                      322211
		/// 30           >         >         30                      212123
		/// 31           ?         ?         31                      212321
		/// 32           @         @         32                      232121
		/// 33           A         A         33                      111323
		/// 34           B         B         34                      131123
		/// 35           C         C         35                      131321
		/// 36           D         D         36                      112313
		/// 37           E         E         37                      132113
		/// 38           F         F         38                      132311
		/// 39           G         G         39                      211313
		/// 40           H         H         40                      231113
		/// 41           I         I         41                      231311
		/// 42           J         J         42                      112133
		/// 43           K         K         43                      112331
		/// 44           L         L         44                      132131
		/// 45           M         M         45                      113123
		/// 46           N         N         46                      113321
		/// 47           O         O         47                      133121
		/// 48           P         P         48                      313121
		/// 49           Q         Q         49                      211331
		/// 50           R         R         50                      231131
		/// 51           S         S         51                      213113
		/// 52           T         T         52                      213311
		/// 53           U         U         53                      213131
		/// 54           V         V         54                      311123
		/// 55           W         W         55                      311321
		/// 56           X         X         56                      331121
		/// 57           Y         Y         57                      312113
		/// 58           Z         Z         58                      312311
		/// 59           [         [         59                      332111
		/// 60           \         \         60                      314111
		/// 61           ]         ]         61                      221411
		/// 62           ShiftA    ^         62                      431111
		/// 63           Code C    _         63                      111224
		/// 64           FNC 3     '         64                      111422
		/// 65           Code B    a         65                      121124
		/// 66           FNC 2     b         66                      121421
		/// 67           Shift B   c         67                      141122
		/// 68           Start A   d         68                      141221
		/// 69           Start B   e         69                      112214
		/// 70           Start C   f         70                      112412
		/// 71           Stop      g         71                      122114
		/// 72           Stop      Stop      Stop                    122411
		/// 73                                                      142112
		/// 74                                                      142211
		/// 75                                                      241211
		/// 76                                                      221114
		/// 77                                                      413111
		/// 78                                                      241112
		/// 79                                                      134111
		/// 80                                                      111242
		/// 81                                                      121142
		/// 82                                                      121241
		/// 83                                                      114212
		/// 84                                                      124112
		/// 85                                                      124211
		/// 86                                                      411212
		/// 87                                                      421112
		/// 88                                                      421211
		/// 89                                                      212141
		/// 90                                                      214121
		/// 91                                                      412121
		/// 92                                                      111143
		/// 93                                                      111341
		/// 94                                                      131141
		/// 95                                                      114113
		/// 96                                                      114311
		/// 97                                                      411113
		/// 98                                                      411311
		/// 99                                                      113141
		/// 100                                                     114131
		/// 101                                                     311141
		/// 102                                                     411131
		/// 103                     Start A                         211412
		/// 104                     Start B                         211214
		/// 105                     Start C                         211232
		/// 106                                                     2331112
		/// </CODE>
#region UPC-A::ITF Patterns

		private const char StartCodeC = 'Í';
		/// <summary>
		/// Together with the start constant it brackets every non-empty result, so n pairs encode
		/// to n + 2 characters.
		/// </summary>
		private const char StopCode = 'Î';
		#endregion

		/// <summary>
		/// Given a digit "Src", returns the string with UPC-A/ITF
		/// barcode symbols representing the digit. 
		/// </summary>
		public string Encode(string Src) {
			// Null and empty input give an empty string, not a start and stop pair with nothing
			// between them.
			if (string.IsNullOrEmpty(Src)) {
				return "";
			}

			StringBuilder bldr = new StringBuilder();

			// Start Character C
			bldr.Append(StartCodeC);

			// Normalization
			if (Src.Length % 2 != 0) {
				// One leading zero keeps the number's value: "12345" becomes "012345", giving the
				// pairs 01, 23 and 45.
				Src = "0" + Src;
			}
			// The length is read after padding, so every step of two finds a second digit at i +
			// 1.
			int lenS = Src.Length;


			// Computation of the symbols' codes
			for (int i = 0; i < lenS; i += 2) {
				// Subtracting 48, the code of '0', gives the digit's value; any other character
				// lands outside 0 to 9.
				int v1 = Src[i] - 48;
				int v2 = Src[i + 1] - 48;

				// One bad character voids everything: the builder, already holding the start
				// character and earlier pairs, is dropped.
				if (!(v1 >= 0 && v1 <= 9 && v2 >= 0 && v2 <= 9)) {
					return "";
				}

				int v = 10 * v1 + v2;
				int c;

				// 00 maps to 232 rather than joining the band that starts at 33, so code 32 is
				// never produced.
				if (v == 0) {
					c = 232;
				} else if (v >= 1 && v <= 94) {
					// Adding 32 maps 01 to 33 and 94 to 126. For "012345" the pairs 01, 23 and 45
					// become 33, 55 and 77.
					c = 32 + v;
				} else if (v >= 95 && v <= 99) {
					// Adding 132 moves 95 to 99 onto 227 to 231, skipping codes 127 to 226.
					c = 132 + v;
				} else if (v >= 100 && v <= 103) {
					c = 100 + v;
				} else {
					return "";
				}

				bldr.Append((char) c);
			}

			// Stop Character 
			bldr.Append(StopCode);

			// Example: "12345" returns the start character, codes 33, 55 and 77, then the stop
			// character.
			return bldr.ToString();
		}

		/// <summary>
		/// Code verificaor ITF
		/// </summary>
		static public string Mod10(string src) {
			if (string.IsNullOrEmpty(src)) {
				return "";
			}

			int len = src.Length;
			int s = 0;

			// Weights are tied to the rightmost digit, so a leading zero, like the one Encode adds
			// for odd lengths, leaves the check digit unchanged: "123" and "0123" both give 6.
			for (int i = len - 1; i >= 0; --i) {
				int v = src[i] - 48;
				if (v < 0 || v > 9) {
					return "";
				}
				
				// len - i is the position from the right, starting at 1. For "123", 3 at position
				// 1 adds 9, 2 at position 2 adds 2, and 1 at position 3 adds 3, for a total of 14.
				if ((len - i) % 2 == 0) {
					s += v;
				} else {
					s += 3 * v;
				}
				// Reducing after each step keeps s between 0 and 9 for any input length, and the
				// final remainder equals that of the full sum: 14 ends as 4.
				s %= 10;
			}

			// Ten minus the remainder lifts the sum to the next multiple of ten. A remainder of 0
			// would give 10, which is mapped back to 0 so the result stays one digit; for "123",
			// 10 - 4 = 6.
			int check = 10 - s;
			if (check == 10) {
				check = 0;
			}

			// The check digit is returned as a one-character string from "0" to "9", ready to
			// append to the digits before encoding.
			return check.ToString();
		}
	}
}
