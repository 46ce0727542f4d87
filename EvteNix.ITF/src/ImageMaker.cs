using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

namespace EvteNix {
	internal static class ImageMaker {

		public static byte[] ToImageBytes(string fontName, string value, float size, float dpi = 96f, string imgExtension = "png") {
			// Make sure value is not null or empty
			if (string.IsNullOrEmpty(value)) {
				return null;
			}

			// Make sure the font is actually installed
			// Draw a notice instead if not.
			using (Font testFont = new Font(fontName, size)) {
				if (!string.Equals(testFont.Name, fontName, StringComparison.CurrentCultureIgnoreCase)) {
					value = "Font '" + fontName + "' is not installed";
				}


				// Measure the string to know how large it would be when drawn
				SizeF bounds;
				using (Bitmap bmpTemp = new Bitmap(1, 1, PixelFormat.Format32bppRgb)) {
					bmpTemp.SetResolution(dpi, dpi);
					using (Graphics gfxTemp = Graphics.FromImage(bmpTemp)) {
						gfxTemp.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
						bounds = gfxTemp.MeasureString(value, testFont);
					}
				}


				// create bitmap based on measured string bounds, then measure the text and draw it to the bitmap
				using (Bitmap bmpFinal = new Bitmap((int) bounds.Width, (int) bounds.Height, PixelFormat.Format32bppRgb)) {
					bmpFinal.SetResolution(dpi, dpi);
					using (Graphics final = Graphics.FromImage(bmpFinal)) {
						final.SmoothingMode = SmoothingMode.HighQuality;
						final.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

						//Clear graphics object of existing features
						final.Clear(Color.White);

						// Original size * screen dpi / 72 points per inch
						float pixelSize = (testFont.SizeInPoints / 72f) * final.DpiX;

						// Create a graphic path and draw in the path, the rendered font
						using (GraphicsPath path = new GraphicsPath()) {
							path.AddString(value, testFont.FontFamily, (int) FontStyle.Regular, pixelSize, new Point(0, 0), StringFormat.GenericTypographic);
							final.FillPath(Brushes.Black, path);
						}

						// Translate requested type to image format
						using (MemoryStream ms = new MemoryStream()) {
							ImageFormat format = null;

							switch (imgExtension.ToLower()) {
								case "png":
									format = ImageFormat.Png;
									break;
								case "jpg":
								case "jpeg":
									format = ImageFormat.Jpeg;
									break;
								case "gif":
									format = ImageFormat.Gif;
									break;
								case "bmp":
									format = ImageFormat.Bmp;
									break;
							}

							// No image format found
							if (format == null) {
								return null;
							}


							// Save the image to the stream
							bmpFinal.Save(ms, format);

							// Convert the stream to an array
							return ms.ToArray();
						}
					}
				}
			}
		}
	}
}
