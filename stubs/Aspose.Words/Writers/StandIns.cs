// Plain stand-ins for the DOC, XPS/OpenXPS and EMF writers, which no served package provides:
// DOC is the RTF form (Word opens RTF saved as .doc); XPS and OpenXPS are the plainest fixed-page package, with
// FontFile embedded for the Glyphs; EMF is a header, an EMR_EXTTEXTOUTW record per line of the first page and EMR_EOF.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Aspose.Words
{
	internal static class StandIns
	{
		const double Px = 96 / 72.0;	// XPS and EMF work in 1/96 inch, the layout in points

		static double Measure(string s, double size) => s.Length * 0.55 * size;	// average glyph width

		static string N(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

		internal static void Doc(Document doc, string path) => TextFormats.Rtf(doc, path);

		/* Function Name - Xps
		 * Description - An XPS (or, when open, OpenXPS) package: a FixedPage per page, a Glyphs element per line. */
		internal static void Xps(Document doc, string path, bool open)
		{
			string ns = open ? "http://schemas.openxps.org/oxps/v1.0" : "http://schemas.microsoft.com/xps/2005/06";
			string rels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R1\" Type=\"" + ns;
			List<List<string>> pages = doc.Pages(s => Measure(s, Document.FontSize));
			var mark = doc.Watermark;
			using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
			{
				TextFormats.Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
					+ "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
					+ "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
					+ "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
					+ "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/>"
					+ "<Default Extension=\"ttf\" ContentType=\"application/vnd.ms-opentype\"/></Types>");
				TextFormats.Entry(zip, "_rels/.rels", rels + "/fixedrepresentation\" Target=\"/Document.fdseq\"/></Relationships>");
				TextFormats.Entry(zip, "Document.fdseq", "<FixedDocumentSequence xmlns=\"" + ns + "\"><DocumentReference Source=\"/Document.fdoc\"/></FixedDocumentSequence>");
				TextFormats.Entry(zip, "Document.fdoc", "<FixedDocument xmlns=\"" + ns + "\">"
					+ string.Concat(pages.Select((p, i) => "<PageContent Source=\"/Pages/" + (i + 1) + ".fpage\"/>")) + "</FixedDocument>");
				using (Stream font = zip.CreateEntry("Resources/Font.ttf").Open())
				using (Stream file = File.OpenRead(FontFile.Path))
					file.CopyTo(font);
				for (int i = 0; i < pages.Count; i++)
				{
					StringBuilder page = new StringBuilder("<FixedPage xmlns=\"" + ns + "\" Width=\"" + N(Document.PageWidth * Px) + "\" Height=\"" + N(Document.PageHeight * Px) + "\" xml:lang=\"en-US\">\n");
					if (mark.Text.Length > 0)
					{
						double a = mark.Angle * System.Math.PI / 180, size = Document.MarkSize * Px;
						page.Append(Glyphs(mark.Text, size, -Measure(mark.Text, Document.MarkSize) * Px / 2, size / 3, (mark.Color.ToArgb() | unchecked((int)0xFF000000)).ToString("X8"),
							" RenderTransform=\"" + string.Join(",", new[] { System.Math.Cos(a), System.Math.Sin(a), -System.Math.Sin(a), System.Math.Cos(a), Document.PageWidth * Px / 2, Document.PageHeight * Px / 2 }.Select(N)) + "\""));
					}
					for (int j = 0; j < pages[i].Count; j++)
						if (pages[i][j].Length > 0)
							page.Append(Glyphs(pages[i][j], Document.FontSize * Px, Document.Margin * Px, (Document.Margin + j * Document.LineHeight + Document.FontSize) * Px, "FF000000", ""));
					TextFormats.Entry(zip, "Pages/" + (i + 1) + ".fpage", page.Append("</FixedPage>\n").ToString());
					TextFormats.Entry(zip, "Pages/_rels/" + (i + 1) + ".fpage.rels", rels + "/required-resource\" Target=\"/Resources/Font.ttf\"/></Relationships>");
				}
			}
		}

		static string Glyphs(string text, double size, double x, double y, string argb, string extra) =>
			"<Glyphs FontUri=\"/Resources/Font.ttf\" FontRenderingEmSize=\"" + N(size) + "\" OriginX=\"" + N(x) + "\" OriginY=\"" + N(y)
			+ "\" Fill=\"#" + argb + "\" UnicodeString=\"" + (text.StartsWith("{") ? "{}" : "") + SecurityElement.Escape(text) + "\"" + extra + "/>\n";

		/* Function Name - Emf
		 * Description - The first page as an enhanced metafile in the reference device's pixels (96 dpi, A4); the
		 *               header text, if any, comes first as a line of its own. */
		internal static void Emf(Document doc, string path)
		{
			List<string> lines = doc.Pages(s => Measure(s, Document.FontSize))[0];
			if (doc.HeaderText.Length > 0)
				lines.Insert(0, doc.HeaderText);
			int width = (int)(Document.PageWidth * Px), height = (int)(Document.PageHeight * Px), count = 0;
			MemoryStream records = new MemoryStream();
			BinaryWriter w = new BinaryWriter(records);
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines[i].Length == 0)
					continue;
				byte[] text = Encoding.Unicode.GetBytes(lines[i]);
				int padded = (text.Length + 3) & ~3, chars = text.Length / 2;
				w.Write(84);	// EMR_EXTTEXTOUTW
				w.Write(76 + padded + 4 * chars);
				Rect(w, 0, 0, -1, -1);	// bounds: not computed
				w.Write(1);	// GM_COMPATIBLE
				w.Write(1f);
				w.Write(1f);
				w.Write((int)(Document.Margin * Px));	// EMRTEXT: reference point, chars, string offset, options, clip, dx offset
				w.Write((int)((Document.Margin + i * Document.LineHeight) * Px));
				w.Write(chars);
				w.Write(76);
				w.Write(0);
				Rect(w, 0, 0, -1, -1);
				w.Write(76 + padded);
				w.Write(text);
				w.Write(new byte[padded - text.Length]);
				for (int c = 0; c < chars; c++)
					w.Write((int)(0.55 * Document.FontSize * Px));
				count++;
			}
			using (BinaryWriter file = new BinaryWriter(File.Create(path)))
			{
				file.Write(1);	// EMR_HEADER
				file.Write(108);	// the header with both extensions, as Windows writes it
				Rect(file, 0, 0, width - 1, height - 1);
				Rect(file, 0, 0, 20999, 29699);	// frame in 0.01 mm
				file.Write(0x464D4520);	// " EMF"
				file.Write(0x10000);
				file.Write(108 + (int)records.Length + 20);
				file.Write(count + 2);
				file.Write((short)1);	// handles
				file.Write((short)0);
				file.Write(0L);	// no description
				file.Write(0);	// no palette
				file.Write(width);
				file.Write(height);
				file.Write(210);	// mm
				file.Write(297);
				file.Write(new byte[12]);	// no pixel format, no OpenGL
				file.Write(210000);	// micrometres
				file.Write(297000);
				file.Write(records.ToArray());
				file.Write(14);	// EMR_EOF
				file.Write(20);
				file.Write(0);
				file.Write(16);
				file.Write(20);
			}
		}

		static void Rect(BinaryWriter w, int left, int top, int right, int bottom)
		{
			w.Write(left);
			w.Write(top);
			w.Write(right);
			w.Write(bottom);
		}
	}
}
