/*
 * Renders a text string in a named font as black glyphs on a white bitmap and returns the encoded
 * image bytes. The text is first measured on a one-pixel bitmap at the requested resolution. That
 * measured size sets the output bitmap. The glyphs are then added to a path at a pixel em size and
 * filled. If GDI+ substitutes another family for the requested font name, the requested name
 * wrapped in asterisks is drawn instead of the text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

namespace EvteNix
{
    static class ImageMaker
    {
        public static byte[] ToImageBytes(string fontName, string text, float fontSize,
            float resolution = 96, string pictureType = "png")
        {
            // Null or empty text yields null rather than an empty image, so callers must check for
            // null.
            if (string.IsNullOrEmpty(text)) return null;
            using(Font font = new Font(fontName, fontSize))
            {
                if( string.Equals(font.Name, fontName, StringComparison.CurrentCultureIgnoreCase) == false )
                {
                    // A substituted font would draw the wrong glyphs, so the image shows the
                    // missing font's name, for example **MyFont**.
                    text = "**" + fontName + "**";
                }
                SizeF size;
                //创建画布measureImage用于MeasureString计算绘制文本的尺寸
                using (Bitmap measureImage = new Bitmap(1, 1, PixelFormat.Format32bppRgb))
                {
                    measureImage.SetResolution(resolution, resolution);
                    using (Graphics measureGraphics = Graphics.FromImage(measureImage))
                    {
                        measureGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        size = measureGraphics.MeasureString(text, font);
                    }
                }

                // The casts truncate the measured size, so 120.7 by 30.4 becomes a 120 by 30 pixel
                // bitmap.
                using (Bitmap image = new Bitmap((int)size.Width, (int)size.Height, PixelFormat.Format32bppRgb))
                {
                    //resolution is very important! default is 96, and dpi will be from PNG's
                    image.SetResolution(resolution, resolution);
                    using (Graphics graph = Graphics.FromImage(image))
                    {
                        graph.SmoothingMode = SmoothingMode.HighQuality;
                        graph.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        graph.Clear(Color.White);

                        // AddString takes the em size in pixels here, so points are converted: 12
                        // pt at 96 dpi gives 12 / 72 * 96 = 16.
                        float emSize = font.SizeInPoints / 72 * graph.DpiX;
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // Only the font's family is used, always in regular style, with
                            // drawing anchored at the top-left corner.
                            path.AddString(text, font.FontFamily, (int)FontStyle.Regular,
                                emSize, new Point(0,0), StringFormat.GenericTypographic);

                            graph.FillPath(Brushes.Black, path);
                        }
                        using (MemoryStream stream = new MemoryStream())
                        { 
                            ImageFormat outputFmt = null;
                            string pictureTypeLower = pictureType.ToLower();
                            if (pictureTypeLower.Equals("png"))
                            { outputFmt = ImageFormat.Png; }
                            else if (pictureTypeLower.Equals("jpg") || pictureTypeLower.Equals("jpeg"))
                            { outputFmt = ImageFormat.Jpeg; }
                            else if (pictureTypeLower.Equals("gif"))
                            { outputFmt = ImageFormat.Gif; }
                            else if (pictureTypeLower.Equals("bmp"))
                            { outputFmt = ImageFormat.Bmp; }                            

                            // Matching is case-insensitive, so "PNG" or "Jpeg" work, but any other
                            // type returns null after drawing.
                            if (outputFmt == null) return null;
                            image.Save(stream, outputFmt);
                            return stream.ToArray();
                        }
                    }
                }
            }
        }
    }
}
