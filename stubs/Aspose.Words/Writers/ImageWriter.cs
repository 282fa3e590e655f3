// Stands in for Aspose.Words' image writers (JPEG, GIF, BMP, PNG, TIFF): the first page drawn with System.Drawing
// (libgdiplus under Mono), A4 at 96 dpi, black text on white, the watermark grey and rotated.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Aspose.Words
{
	internal static class ImageWriter
	{
		internal static void Write(Document doc, string path, SaveFormat format)
		{
			ImageFormat imageFormat = format == SaveFormat.Jpeg ? ImageFormat.Jpeg : format == SaveFormat.Gif ? ImageFormat.Gif
				: format == SaveFormat.Bmp ? ImageFormat.Bmp : format == SaveFormat.Tiff ? ImageFormat.Tiff : ImageFormat.Png;
			var mark = doc.Watermark;
			using (Bitmap bitmap = new Bitmap(794, 1123, PixelFormat.Format24bppRgb))
			{
				bitmap.SetResolution(96, 96);
				using (Graphics g = Graphics.FromImage(bitmap))
				using (Font font = new Font(FontFamily.GenericSansSerif, (float)Document.FontSize, GraphicsUnit.Point))
				using (Font markFont = new Font(FontFamily.GenericSansSerif, (float)Document.MarkSize, GraphicsUnit.Point))
				using (SolidBrush markBrush = new SolidBrush(mark.Color))
				using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					g.PageUnit = GraphicsUnit.Point;
					g.TextRenderingHint = TextRenderingHint.AntiAlias;
					g.Clear(Color.White);
					if (mark.Text.Length > 0)
					{
						g.TranslateTransform((float)Document.PageWidth / 2, (float)Document.PageHeight / 2);
						g.RotateTransform((float)mark.Angle);
						g.DrawString(mark.Text, markFont, markBrush, 0, 0, centred);
						g.ResetTransform();
					}
					// Only the first page is drawn for every image format, TIFF included, unlike
					// Aspose.Words, which by default writes all pages into a multipage TIFF.
					List<string> lines = doc.Pages(s => g.MeasureString(s, font).Width)[0];
					for (int i = 0; i < lines.Count; i++)
						g.DrawString(lines[i], font, Brushes.Black, (float)Document.Margin, (float)(Document.Margin + i * Document.LineHeight));
				}
				bitmap.Save(path, imageFormat);
			}
		}
	}
}
