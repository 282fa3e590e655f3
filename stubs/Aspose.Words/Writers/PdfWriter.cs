// Stands in for Aspose.Words' PDF writer, through PDFsharp: A4 pages of wrapped text, the watermark grey and rotated
// across each page. PDFsharp finds no fonts by itself off Windows, so a resolver hands it FontFile.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Aspose.Words
{
	internal static class PdfWriter
	{
		sealed class Resolver : IFontResolver
		{
			/// <summary>
			/// Every family resolves to the one face read from FontFile, with bold and italic
			/// ignored, so all text gets that font, unlike Aspose.Words, which uses each run's own
			/// font.
			/// </summary>
			public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo("Body");
			public byte[] GetFont(string faceName) => File.ReadAllBytes(FontFile.Path);
		}

		static readonly object Gate = new object();

		internal static void Write(Document doc, string path)
		{
			lock (Gate)
				if (GlobalFontSettings.FontResolver == null)
					GlobalFontSettings.FontResolver = new Resolver();
			XFont font = new XFont("Body", Document.FontSize), markFont = new XFont("Body", Document.MarkSize);
			var mark = doc.Watermark;
			using (XGraphics measure = XGraphics.CreateMeasureContext(new XSize(Document.PageWidth, Document.PageHeight), XGraphicsUnit.Point, XPageDirection.Downwards))
			using (PdfDocument pdf = new PdfDocument())
			{
				foreach (List<string> lines in doc.Pages(s => measure.MeasureString(s, font).Width))
				{
					PdfPage page = pdf.AddPage();
					page.Width = XUnit.FromPoint(Document.PageWidth);
					page.Height = XUnit.FromPoint(Document.PageHeight);
					using (XGraphics g = XGraphics.FromPdfPage(page))
					{
						if (mark.Text.Length > 0)
						{
							XPoint centre = new XPoint(Document.PageWidth / 2, Document.PageHeight / 2);
							XGraphicsState state = g.Save();
							g.RotateAtTransform(mark.Angle, centre);
							g.DrawString(mark.Text, markFont, new XSolidBrush(XColor.FromArgb(mark.Color.ToArgb())), centre, XStringFormats.Center);
							g.Restore(state);
						}
						for (int i = 0; i < lines.Count; i++)
							if (lines[i].Length > 0)
								g.DrawString(lines[i], font, XBrushes.Black, Document.Margin, Document.Margin + i * Document.LineHeight, XStringFormats.TopLeft);
					}
				}
				pdf.Save(path);
			}
		}
	}
}
