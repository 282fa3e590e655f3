// Stands in for Aspose.Words' text-based writers: plain text, HTML, MHTML (through MimeKit), RTF and EPUB.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using MimeKit;

namespace Aspose.Words
{
	internal static class TextFormats
	{
		static readonly Encoding Utf8 = new UTF8Encoding(false);

		static string Title(string path) => Path.GetFileNameWithoutExtension(path);

		static string Esc(string s) => WebUtility.HtmlEncode(s);

		/* Text - UTF-8, the header text (if any) then a line per paragraph. */
		internal static void Text(Document doc, string path)
		{
			StringBuilder sb = new StringBuilder();
			if (doc.HeaderText.Length > 0)
				sb.Append(doc.HeaderText).Append("\r\n");
			foreach (string p in doc.Paragraphs)
				sb.Append(p.Replace("\n", "\r\n")).Append("\r\n");
			File.WriteAllText(path, sb.ToString(), Utf8);
		}

		/* Page - a whole (X)HTML page: the header text in a <header>, a <p> per paragraph. Also the EPUB chapter. */
		static string Page(Document doc, string title)
		{
			StringBuilder sb = new StringBuilder("<!DOCTYPE html>\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\n<head><meta charset=\"utf-8\"/><title>")
				.Append(Esc(title)).Append("</title><style>p { white-space: pre-wrap; min-height: 1em; }</style></head>\n<body>\n");
			if (doc.HeaderText.Length > 0)
				sb.Append("<header style=\"color: gray\">").Append(Esc(doc.HeaderText)).Append("</header>\n");
			foreach (string p in doc.Paragraphs)
				sb.Append("<p>").Append(Esc(p)).Append("</p>\n");
			return sb.Append("</body>\n</html>\n").ToString();
		}

		internal static void Html(Document doc, string path) => File.WriteAllText(path, Page(doc, Title(path)), Utf8);

		/* Mhtml - the HTML page as the root of a multipart/related message. */
		internal static void Mhtml(Document doc, string path)
		{
			TextPart root = new TextPart("html") { Text = Page(doc, Title(path)), ContentTransferEncoding = ContentEncoding.QuotedPrintable };
			MimeMessage message = new MimeMessage { Subject = Title(path), Body = new MultipartRelated { Root = root } };
			message.WriteTo(path);
		}

		/* Rtf - minimal RTF, pure ASCII: the header in {\header}, \par per paragraph, non-ASCII as \uN?. */
		internal static void Rtf(Document doc, string path)
		{
			StringBuilder sb = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}{\colortbl;\red128\green128\blue128;}" + "\n");
			if (doc.HeaderText.Length > 0)
				sb.Append(@"{\header\pard\qc\cf1 ").Append(RtfEscape(doc.HeaderText)).Append("\\par}\n");
			foreach (string p in doc.Paragraphs)
				sb.Append(@"\pard\plain\f0\fs22 ").Append(RtfEscape(p)).Append("\\par\n");
			File.WriteAllText(path, sb.Append("}\n").ToString(), Encoding.ASCII);
		}

		static string RtfEscape(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
			{
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c == '\t') sb.Append(@"\tab ");
				else if (c == '\n') sb.Append(@"\line ");
				else if (c > 127) sb.Append(@"\u").Append((short)c).Append('?');
				else if (c >= 32) sb.Append(c);
			}
			return sb.ToString();
		}

		/* Epub - EPUB 3: "mimetype" stored first, container.xml, package document, nav document and one chapter. */
		internal static void Epub(Document doc, string path)
		{
			string title = Esc(Title(path));
			using (ZipArchive zip = new ZipArchive(MimetypeOnlyZip(path), ZipArchiveMode.Update))
			{
				Entry(zip, "META-INF/container.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<container version=\"1.0\" xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\">"
					+ "<rootfiles><rootfile full-path=\"OEBPS/content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>\n");
				Entry(zip, "OEBPS/content.opf", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<package xmlns=\"http://www.idpf.org/2007/opf\" version=\"3.0\" unique-identifier=\"uid\">\n"
					+ "<metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:identifier id=\"uid\">urn:uuid:" + Guid.NewGuid() + "</dc:identifier>"
					+ "<dc:title>" + title + "</dc:title><dc:language>en</dc:language><meta property=\"dcterms:modified\">"
					+ DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) + "</meta></metadata>\n"
					+ "<manifest><item id=\"nav\" href=\"nav.xhtml\" media-type=\"application/xhtml+xml\" properties=\"nav\"/>"
					+ "<item id=\"chapter\" href=\"chapter.xhtml\" media-type=\"application/xhtml+xml\"/></manifest>\n"
					+ "<spine><itemref idref=\"chapter\"/></spine>\n</package>\n");
				Entry(zip, "OEBPS/nav.xhtml", "<!DOCTYPE html>\n<html xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:epub=\"http://www.idpf.org/2007/ops\">\n<head><meta charset=\"utf-8\"/><title>"
					+ title + "</title></head>\n<body><nav epub:type=\"toc\"><ol><li><a href=\"chapter.xhtml\">" + title + "</a></li></ol></nav></body>\n</html>\n");
				Entry(zip, "OEBPS/chapter.xhtml", Page(doc, Title(path)));
			}
		}

		/* Function Name - MimetypeOnlyZip
		 * Description - A new file holding a zip whose one entry, "mimetype", is stored uncompressed, as EPUB requires.
		 *               ZipArchive (Mono, .NET Framework) deflates even at NoCompression, but in Update mode it copies
		 *               an unchanged entry as it is, so the entries added after it leave it stored and first. */
		static Stream MimetypeOnlyZip(string path)
		{
			Stream stream = File.Create(path);
			BinaryWriter w = new BinaryWriter(stream);
			byte[] name = Encoding.ASCII.GetBytes("mimetype"), data = Encoding.ASCII.GetBytes("application/epub+zip");
			void Common() { w.Write((short)10); w.Write((short)0); w.Write((short)0); w.Write(0x00210000); w.Write(0x2CAB616F); w.Write(data.Length); w.Write(data.Length); w.Write((short)name.Length); w.Write((short)0); }
			w.Write(0x04034B50);	// local header: version 1.0, no flags, stored, 1980-01-01, CRC-32, sizes, name
			Common();
			w.Write(name);
			w.Write(data);
			w.Write(0x02014B50);	// central directory entry
			w.Write((short)20);
			Common();
			w.Write(new byte[14]);	// comment length, disk, attributes, local header offset 0
			w.Write(name);
			w.Write(0x06054B50);	// end of central directory: one entry, 54 bytes at offset 58
			w.Write((1L << 32) + (1L << 48));
			w.Write(46 + name.Length);
			w.Write(30 + name.Length + data.Length);
			w.Write((short)0);
			w.Flush();
			stream.Position = 0;
			return stream;
		}

		internal static void Entry(ZipArchive zip, string name, string text)
		{
			using (Stream stream = zip.CreateEntry(name).Open())
			{
				byte[] bytes = Utf8.GetBytes(text);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
