using System;

namespace EvteNix {
	static class MyMath {
		/// <summary>
		/// Value to consider two doubles equal
		/// </summary>
		private const double Epsilon = 1e-9;

		/// <summary>Checks for even integers</summary>
		public static bool IsEven(int i) {
			return i % 2 == 0;
		}

		/// <summary>Checks for odd integers</summary>
		public static bool IsOdd(int i) {
			return i % 2 != 0;
		}


		public static int ToDigit(char c) {
			if (c < '0' || c > '9') {
				throw new ArgumentException("char not a digit");
			}
			return c - '0';
		}


		/// <summary>
		/// Determines whether a given int is an ascii char
		/// </summary>
		/// <param name="c">Character to be checked</param>
		/// <returns>True if ascii char, false otherwise</returns>
		public static bool IsAscii128(int c) {
			return (c >= 0 && c < 128);
		}



		/// <summary>
		/// Determines whether the specified integer char is valid with a given string
		/// </summary>
		/// <param name="character">Character to be checked</param>
		/// <param name="patterns">Patterns string for evaluation</param>
		/// <returns>True if valid, false otherwise</returns>
		public static bool IsCharValid(int character, string patterns) {
			return patterns.Contains(((char) character).ToString());
		}

		/// <summary>
		/// Determines whether the specified values are equal
		/// </summary>
		/// <param name="d1">First double value</param>
		/// <param name="d2">Second double value</param>
		/// <returns>True if equal, false otherwise</returns>
		public static bool IsEqualTo(double d1, double d2) {
			return Math.Abs(d1 - d2) < Epsilon;
		}

		/// <summary>
		/// Determines whether the specified values are equal
		/// </summary>
		/// <param name="d1">First double value</param>
		/// <param name="d2">Second double value</param>
		/// <returns>True if equal, false otherwise</returns>
		public static bool AreEqual(double d1, double d2) {
			return Math.Abs(d1 - d2) < Epsilon;
		}

		/// <summary>
		/// Determines whether the specified double value is equal to zero
		/// </summary>
		/// <param name="d">Value to compare</param>
		/// <returns>True if equal to zero, false otherwise</returns>
		public static bool EqualsZero(double d) {
			return Math.Abs(d) < Epsilon;
		}

		static public string Mod10(string src) {
			if (string.IsNullOrEmpty(src)) {
				return "";
			}

			int len = src.Length;
			int s = 0;
			for (int i = len - 1; i >= 0; --i) {
				int v = src[i] - 48;
				if (v < 0 || v > 9) {
					return "";
				}

				if ((len - i) % 2 == 0) {
					s += v;
				} else {
					s += 3 * v;
				}
				s %= 10;
			}

			int check = 10 - s;
			if (check == 10) {
				check = 0;
			}

			return check.ToString();
		}
	}
}
