// Stands in for Aspose.Words' DOCX writer, through DocumentFormat.OpenXml: a body paragraph per paragraph and the
// primary header's text in a header part referenced from the section properties.
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
	internal static class DocxWriter
	{
		internal static void Write(Document doc, string path)
		{
			using (WordprocessingDocument package = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
			{
				MainDocumentPart main = package.AddMainDocumentPart();
				W.SectionProperties section = new W.SectionProperties(new W.PageSize { Width = 11906, Height = 16838 });
				if (doc.HeaderText.Length > 0)
				{
					HeaderPart header = main.AddNewPart<HeaderPart>();
					header.Header = new W.Header(Paragraph(doc.HeaderText));
					section.PrependChild(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(header) });
				}
				W.Body body = new W.Body(doc.Paragraphs.Select(Paragraph));
				body.Append(section);
				main.Document = new W.Document(body);
			}
		}

		/* Paragraph - one run: text pieces, w:tab for '\t', w:br for '\n'. */
		static W.Paragraph Paragraph(string text)
		{
			W.Run run = new W.Run();
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0)
					run.Append(new W.Break());
				string[] pieces = lines[i].Split('\t');
				for (int j = 0; j < pieces.Length; j++)
				{
					if (j > 0)
						run.Append(new W.TabChar());
					if (pieces[j].Length > 0)
						run.Append(new W.Text(pieces[j]) { Space = SpaceProcessingModeValues.Preserve });
				}
			}
			return new W.Paragraph(run);
		}
	}
}
