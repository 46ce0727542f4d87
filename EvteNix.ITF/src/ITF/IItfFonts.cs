/*
 * COM-visible dual interface for barcode encoding, check-digit calculation and rendering text in a
 * named font to image bytes; the DispId values fix each member's late-bound dispatch number.
 */
using System.Runtime.InteropServices;

namespace EvteNix.ITF {
	[Guid("01754239-20F4-4BAE-86B2-81FA308B82FE")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IItfFonts {
		[DispId(1)]
		string ITF(string strBarcode);

		[DispId(2)]
		string ITFCheck(string strBarcode);

		[DispId(3)]
		string Mod10(string strBarcode);

		[DispId(4)]
		byte[] ToImageBytes(string stringText, string fontName, int fontSize = 12, float dpi = 96f, string imageType = "png");
	}
}
