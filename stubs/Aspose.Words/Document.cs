// Stands in for Aspose.Words.Document and SaveFormat: loads an OpenDocument text (.odt/.ott) and saves it in the
// formats ViewController.cs asks for; the text and the watermark every writer uses come from here.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Words.Drawing;

namespace Aspose.Words
{
	public enum SaveFormat { Rtf, Html, Mhtml, Pdf, Doc, Docx, Text, Xps, OpenXps, Emf, Epub, Jpeg, Gif, Bmp, Png, Tiff }

	public sealed class Document
	{
		static readonly XNamespace TextNs = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
		static readonly XNamespace OfficeNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";

		/* Function Name - Document
		 * Description - Reads each text:p and text:h of an OpenDocument text file into one section. A file that is
		 *               not a zip holding content.xml throws. */
		public Document(string fileName)
		{
			XDocument xml;
			using (ZipArchive zip = ZipFile.OpenRead(fileName))
			{
				ZipArchiveEntry entry = zip.GetEntry("content.xml") ?? throw new InvalidDataException("Not an OpenDocument file (no content.xml): " + fileName);
				using (Stream stream = entry.Open())
					xml = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
			}
			XElement body = xml.Root?.Element(OfficeNs + "body") ?? throw new InvalidDataException("OpenDocument content without office:body: " + fileName);
			Section section = new Section(this);
			Sections.Add(section);
			foreach (XElement para in body.Descendants().Where(IsParagraph).Where(e => !e.Ancestors().Any(IsParagraph)))
				section.Body.Add(new Paragraph(this) { OwnText = ParagraphText(para) });
		}

		public SectionCollection Sections { get; } = new SectionCollection();

		/* Function Name - Save
		 * Description - Writes the document in the given format (see Writers/ for each one). */
		public void Save(string fileName, SaveFormat saveFormat)
		{
			switch (saveFormat)
			{
				case SaveFormat.Text: TextFormats.Text(this, fileName); break;
				case SaveFormat.Html: TextFormats.Html(this, fileName); break;
				case SaveFormat.Mhtml: TextFormats.Mhtml(this, fileName); break;
				case SaveFormat.Rtf: TextFormats.Rtf(this, fileName); break;
				case SaveFormat.Epub: TextFormats.Epub(this, fileName); break;
				case SaveFormat.Docx: DocxWriter.Write(this, fileName); break;
				case SaveFormat.Pdf: PdfWriter.Write(this, fileName); break;
				case SaveFormat.Doc: StandIns.Doc(this, fileName); break;
				case SaveFormat.Xps: StandIns.Xps(this, fileName, false); break;
				case SaveFormat.OpenXps: StandIns.Xps(this, fileName, true); break;
				case SaveFormat.Emf: StandIns.Emf(this, fileName); break;
				default: ImageWriter.Write(this, fileName, saveFormat); break;
			}
		}

		static bool IsParagraph(XElement e) => e.Name == TextNs + "p" || e.Name == TextNs + "h";

		/* Function Name - ParagraphText
		 * Description - The text of one paragraph: spans kept, text:s as spaces, text:tab as '\t', text:line-break as
		 *               '\n'; other white space collapses to one space as ODF says; notes and annotations left out. */
		static string ParagraphText(XElement para)
		{
			StringBuilder sb = new StringBuilder();
			bool lastSpace = true;
			void Walk(XElement element)
			{
				foreach (XNode node in element.Nodes())
				{
					if (node is XText text)
						foreach (char c in text.Value)
						{
							bool space = c == ' ' || c == '\t' || c == '\r' || c == '\n';
							if (!space || !lastSpace) sb.Append(space ? ' ' : c);
							lastSpace = space;
						}
					else if (node is XElement child)
					{
						string literal = child.Name == TextNs + "s" ? new string(' ', (int?)child.Attribute(TextNs + "c") ?? 1)
							: child.Name == TextNs + "tab" ? "\t" : child.Name == TextNs + "line-break" ? "\n" : null;
						if (literal != null) { sb.Append(literal); lastSpace = false; }
						else if (child.Name != TextNs + "note" && child.Name != OfficeNs + "annotation") Walk(child);
					}
				}
			}
			Walk(para);
			return sb.ToString();
		}

		/* Shared content of every writer ---------------------------------------------------------------------- */

		// Page geometry in points (A4), used by the PDF, image, XPS and EMF writers.
		internal const double PageWidth = 595.28, PageHeight = 841.89, Margin = 56.7, FontSize = 11, LineHeight = 15, MarkSize = 40;

		/* Paragraphs - the body text, one string per paragraph ('\n' for a line break, '\t' for a tab). */
		internal IEnumerable<string> Paragraphs => Sections.SelectMany(s => s.Body).Select(p => p.Text);

		/* HeaderText - the text of the first non-empty primary header (the watermark, once applied), or "". */
		internal string HeaderText => Sections.Select(s => s.HeadersFooters[HeaderFooterType.HeaderPrimary]?.Text)
			.FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "";

		/* Watermark - the header text as page formats draw it: angle and colour of the header's first shape. */
		internal (string Text, double Angle, System.Drawing.Color Color) Watermark
		{
			get
			{
				Shape shape = Sections.Select(s => s.HeadersFooters[HeaderFooterType.HeaderPrimary]).Where(h => h != null)
					.SelectMany(h => h.Descendants()).OfType<Shape>().FirstOrDefault();
				return (HeaderText, shape?.Rotation ?? 0, shape?.Fill.Color ?? System.Drawing.Color.Gray);
			}
		}

		/* Function Name - Pages
		 * Description - The body laid out for a page format: paragraphs split at line breaks, tabs as spaces, wrapped
		 *               at word boundaries to the text width by measure (in points), cut into pages (at least one). */
		internal List<List<string>> Pages(Func<string, double> measure)
		{
			double width = PageWidth - 2 * Margin;
			int perPage = (int)((PageHeight - 2 * Margin) / LineHeight);
			List<string> lines = new List<string>();
			foreach (string line in Paragraphs.SelectMany(p => p.Replace("\t", "    ").Split('\n')))
			{
				string current = "";
				foreach (string word in line.Split(' '))
				{
					string next = current.Length == 0 ? word : current + " " + word;
					if (current.Length > 0 && measure(next) > width) { lines.Add(current); current = word; }
					else current = next;
				}
				lines.Add(current);
			}
			List<List<string>> pages = new List<List<string>>();
			for (int i = 0; i < lines.Count || pages.Count == 0; i += perPage)
				pages.Add(lines.Skip(i).Take(perPage).ToList());
			return pages;
		}
	}

	/* FontFile - the TrueType file the PDF and XPS writers embed: DejaVu Sans on Debian, Arial on a Mac. */
	internal static class FontFile
	{
		internal static string Path => new[] {
			"/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/System/Library/Fonts/Supplemental/Arial.ttf", "/Library/Fonts/Arial.ttf"
		}.FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("No TrueType font found (install fonts-dejavu-core).");
	}
}
