/*
 * COM class that implements the interface by delegating: encoding goes to ITFF, check digits to
 * MyMath.Mod10, and images to ImageMaker.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteNix.ITF {
	[Guid("01B86950-4CA5-4A33-95EB-C7E6CD195042")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ITFFonts : IItfFonts {
		public string ITF(string strBarcode) {
			return new ITFF().Encode(strBarcode);
		}

		public string ITFCheck(string strBarcode) {
			// Mod10 returns an empty string for empty or non-digit input, so nothing is appended
			// and the input is encoded unchanged.
			strBarcode += MyMath.Mod10(strBarcode);
			return new ITFF().Encode(strBarcode);
		}


		public string Mod10(string strBarcode) {
			return MyMath.Mod10(strBarcode);
		}

		public byte[] ToImageBytes(string strText, string fontName, int fontSize = 12, float dpi = 96f, string imageType = "png") {
			// ImageMaker takes the font name first, so the first two arguments are passed in
			// swapped order.
			return ImageMaker.ToImageBytes(fontName, strText, fontSize, dpi, imageType);
		}
	}
}
