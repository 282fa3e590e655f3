/*
 * Drives the program through ProgramSession from a scanned folder tree to a finished export for
 * each document and image format, then opens the written files with a matching reader and checks
 * the text, the trial mark, the Tab 4 screen lines, the saving log and the trial limit. Each test
 * builds its own session, so its scratch input and output folders start empty. The session's
 * Export helper creates the destination, waits for the Show Report state and returns the single
 * dated folder made in it. Outputs keep the input tree: docs/first.odt becomes docs/first.<ext>
 * and docs/sub/second.ott becomes docs/sub/second.<ext>.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace MacMBoxExport.Tests
{
    // Tab 3 Export to Tab 4 in the trial edition, for the document formats, reading the outputs back
    public class ExportTests
    {
        /// <summary>
        /// Searched for as plain text in watermarked outputs; the PDF check first removes newlines
        /// and spaces from the extracted text.
        /// </summary>
        private const string Watermark = "www.trial-watermark.example";

        /// <summary>
        /// Runs the pdftotext command with -raw and a trailing - so the text goes to standard
        /// output, and reads all of it before WaitForExit so the child cannot stall on a full pipe;
        /// pdftotext must be on the PATH.
        /// </summary>
        private static string PdfText(string strPath)
        {
            var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-raw \"" + strPath + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string strText = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            return strText;
        }

        /// <summary>
        /// Concatenates the text of every entry whose full name ends with the suffix, compared
        /// ordinally and so case-sensitively, in entry order; with no match the result is an empty
        /// string and the Contains checks fail.
        /// </summary>
        private static string ZipText(string strPath, string strEnding)
        {
            using (ZipArchive zip = ZipFile.OpenRead(strPath))
            {
                return string.Concat(zip.Entries.Where(x => x.FullName.EndsWith(strEnding, StringComparison.Ordinal)).Select(x => new StreamReader(x.Open()).ReadToEnd()));
            }
        }

        /// <summary>
        /// The flag says whether the first output must contain the watermark; only MHT is expected
        /// without it.
        /// </summary>
        [Theory]
        [InlineData("TXT", true)]
        [InlineData("HTML", true)]
        [InlineData("RTF", true)]
        [InlineData("DOC", true)]
        [InlineData("MHT", false)]
        [InlineData("EMF", true)]
        public void TextFormatsHoldTheTextAndTheTrialWatermark(string strFormat, bool bWatermark)
        {
            var session = ProgramSession.ScanTwoDocuments();
            // Input is the scratch root's in folder, so in/../out puts the destination beside it
            // in the same scratch root.
            string strFolder = session.Export(strFormat, session.Input + "/../out");
            // MHT is parsed as a MIME message and only its HTML body is compared; EMF is read as
            // UTF-16 so characters stored two bytes each match as a string; every other format is
            // read as raw UTF-8 text, so RTF and DOC must hold the words unencoded to pass.
            Func<string, string> read = x => strFormat == "MHT" ? MimeKit.MimeMessage.Load(x).HtmlBody : File.ReadAllText(x, strFormat == "EMF" ? Encoding.Unicode : Encoding.UTF8);
            // The extension is the format in lower case, e.g. "RTF" gives ".rtf".
            string strExt = "." + strFormat.ToLower();
            string strText = read(strFolder + "/docs/first" + strExt);
            Assert.Contains("Alpha paragraph", strText);
            Assert.Contains("Beta paragraph", read(strFolder + "/docs/sub/second" + strExt));
            // Comparing with the flag checks both ways: MHT must lack the mark, the others must
            // hold it.
            Assert.Equal(bWatermark, strText.Contains(Watermark));
            // Row 0 of the Tab 4 list shows the source path, Yes for converted and Complete.
            Assert.Contains("0  " + session.Input + "/docs/first.odt | Yes | Complete", session.Screen);
            // 2/2 means both scanned files were converted out of two.
            Assert.Equal("Tab4FileCountStatusText: 2/2", session.Line("Tab4FileCountStatusText"));
            Assert.Equal("Tab4ProgressBar: 100%", session.Line("Tab4ProgressBar"));
            Assert.Contains("ODT file conversion completed successfully", session.Output);
        }

        /// <summary>
        /// These formats are zip packages, so the text is read from their parts rather than from
        /// the raw file.
        /// </summary>
        [Theory]
        [InlineData("DOCX")]
        [InlineData("EPUB")]
        [InlineData("XPS")]
        [InlineData("OXPS")]
        public void PackageFormatsHoldTheTextAndTheTrialWatermark(string strFormat)
        {
            var session = ProgramSession.ScanTwoDocuments();
            string strFile = session.Export(strFormat, session.Input + "/../out") + "/docs/first." + strFormat.ToLower();
            string strText;
            if (strFormat == "DOCX")
            {
                using (var docx = WordprocessingDocument.Open(strFile, false))
                {
                    // The text is the body plus the one header part; Single fails the test if
                    // there are no headers or several, and the mark may sit in either.
                    strText = docx.MainDocumentPart.Document.Body.InnerText + docx.MainDocumentPart.HeaderParts.Single().Header.InnerText;
                }
            }
            else if (strFormat == "EPUB")
            {
                using (ZipArchive zip = ZipFile.OpenRead(strFile))
                {
                    // An EPUB must store the mimetype entry first in the archive, so entry 0 is
                    // checked before the XHTML parts are read.
                    Assert.Equal("mimetype", zip.Entries[0].FullName);
                }
                strText = ZipText(strFile, ".xhtml");
            }
            else
            {
                // XPS and OXPS keep page content in .fpage parts.
                strText = ZipText(strFile, ".fpage");
            }
            Assert.Contains("Alpha paragraph", strText);
            Assert.Contains(Watermark, strText);
        }

        [Fact]
        public void PdfHoldsTheTextAndTheTrialWatermark()
        {
            var session = ProgramSession.ScanTwoDocuments();
            string strText = PdfText(session.Export("PDF", session.Input + "/../out") + "/docs/first.pdf");
            Assert.Contains("Alpha paragraph", strText);
            Assert.Contains("Second line", strText);
            // Removing newlines and spaces lets the mark match even if pdftotext breaks or spaces
            // it.
            Assert.Contains(Watermark, strText.Replace("\n", "").Replace(" ", ""));
        }

        [Theory]
        [InlineData("JPG")]
        [InlineData("GIF")]
        [InlineData("BMP")]
        [InlineData("PNG")]
        [InlineData("TIFF")]
        public void ImageFormatsDrawThePage(string strFormat)
        {
            var session = ProgramSession.ScanTwoDocuments();
            string strFile = session.Export(strFormat, session.Input + "/../out") + "/docs/first." + strFormat.ToLower();
            using (var image = new Bitmap(strFile))
            {
                // The page is expected in portrait: taller than wide.
                Assert.True(image.Height > image.Width);
                // Counts pixels with brightness below 0.5 on every second column and row of the
                // top quarter; a 600 by 800 image samples 300 columns by 100 rows, and more than
                // 20 dark ones means text was drawn rather than a blank page.
                int iDark = 0;
                for (int x = 0; x < image.Width; x += 2)
                {
                    for (int y = 0; y < image.Height / 4; y += 2)
                    {
                        iDark += image.GetPixel(x, y).GetBrightness() < 0.5 ? 1 : 0;
                    }
                }
                Assert.True(iDark > 20);
            }
        }

        [Fact]
        public void TrialConvertsFiveFilesAndTheLogRecordsTheRun()
        {
            var session = new ProgramSession();
            // Seven inputs, but the trial converts only the first five, so docs ends up with five
            // outputs.
            for (int i = 1; i <= 7; i++)
            {
                session.MakeOdt("docs/f" + i + ".odt", "Text " + i);
            }
            session.Scan(new string[0], new[] { session.Input + "/docs" });
            string strFolder = session.Export("TXT", session.Input + "/../out");
            Assert.Equal(5, Directory.GetFiles(strFolder + "/docs").Length);
            // Rows 0 to 4 are listed and no row 5; the row number is matched with its two trailing
            // spaces.
            Assert.Contains("4  ", session.Screen);
            Assert.DoesNotContain("5  ", session.Screen);
            Assert.Contains("This will convert first 5 files in trial edition.", session.Output);
            string strLog = File.ReadAllText(session.Desktop + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt");
            Assert.Contains("Saving Type : TXT", strLog);
            // Splitting on the phrase gives one more piece than occurrences, so five converted
            // files give six pieces and Length - 1 is 5.
            Assert.Equal(5, strLog.Split(new[] { "File Converted : Yes" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("Destination Path :" + strFolder, strLog);
            Assert.Contains("Conversion completed successfully", strLog);
            // Back after an export returns to Tab 3, where the Next button reads Export.
            session.Run("click Back");
            Assert.Equal("TabView: tab 3 Options", session.Line("TabView"));
            Assert.Equal("NextButton: (Export)", session.Line("NextButton"));
        }

        [Fact]
        public void AnExistingOutputNameGetsACounterAndADamagedFileShowsNo()
        {
            var session = new ProgramSession();
            session.MakeOdt("docs/a.odt", "New text");
            // A text file named .odt is not a zip, so it is listed with No while z.odt after it
            // still converts.
            File.WriteAllText(session.Input + "/docs/broken.odt", "not a zip");
            session.MakeOdt("docs/z.odt", "Last text");
            session.Scan(new string[0], new[] { session.Input + "/docs" });
            string strOut = session.Input + "/../out";
            // Folders named by the current culture's date-time format at index 15, for now and one
            // minute later, each get an old a.txt, so the export meets an existing name whichever
            // of the two minutes it starts in.
            foreach (DateTime time in new[] { DateTime.Now, DateTime.Now.AddMinutes(1) })
            {
                Directory.CreateDirectory(strOut + "/" + time.GetDateTimeFormats()[15] + "/docs");
                File.WriteAllText(strOut + "/" + time.GetDateTimeFormats()[15] + "/docs/a.txt", "old");
            }
            // ExportTo instead of Export, whose Single call would fail on a destination that
            // already holds two folders.
            session.ExportTo("TXT", strOut);
            // The export's folder is the one with a_1.txt: the old a.txt is kept and the new
            // output takes the _1 counter.
            string strFolder = Directory.GetDirectories(strOut).Single(x => File.Exists(x + "/docs/a_1.txt"));
            Assert.Equal("old", File.ReadAllText(strFolder + "/docs/a.txt"));
            Assert.Contains("New text", File.ReadAllText(strFolder + "/docs/a_1.txt"));
            Assert.Contains(session.Input + "/docs/broken.odt | No | Complete", session.Screen);
            Assert.Contains("Last text", File.ReadAllText(strFolder + "/docs/z.txt"));
        }

        [Fact]
        public void StopAbortsAfterTheCurrentFileAndCloseIsRefusedMeanwhile()
        {
            var session = new ProgramSession();
            // Big enough that one file takes far longer than the Stop click
            string[] paragraphs = Enumerable.Range(0, 40000).Select(x => "Paragraph number " + x).ToArray();
            for (int i = 1; i <= 5; i++)
            {
                session.MakeOdt("docs/f" + i + ".odt", paragraphs);
            }
            session.Scan(new string[0], new[] { session.Input + "/docs" });
            // Created here because StartExport, unlike Export, does not create the destination.
            string strOut = Directory.CreateDirectory(session.Input + "/../out").FullName;
            session.StartExport("PDF", strOut);
            // Waits for a row in progress so that close and Stop arrive mid-conversion.
            session.WaitFor("| in progress");
            session.Run("close");
            Assert.Contains("close refused", session.Output);
            // Ok confirms the Stop alert; while waiting, Cancel and an empty line answer the
            // alerts and panels shown at the end.
            session.Run("click StopButton", "Ok");
            session.WaitFor("StopButton: (Show Report)", "Cancel", "");
            Assert.Contains("ODT file conversion aborted", session.Output);
            Assert.Contains("| aborted", session.Screen);
            // No row 4 means the fifth file was never reached.
            Assert.DoesNotContain("4  ", session.Screen);
            // Fewer than five outputs in the single dated folder.
            Assert.True(Directory.GetFiles(Directory.GetDirectories(strOut).Single() + "/docs").Length < 5);
            Assert.Contains("Conversion aborted.", File.ReadAllText(session.Desktop + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt"));
        }
    }
}
