/*
 * Exports the two scanned documents as MSG, EML and PST and reads them back with MsgReader,
 * MimeKit and OpenMcdf, checking that each message carries the document's name as subject, its
 * paragraphs as body and the fixed trial sender. The PST test also checks that a new file name is
 * chosen when the dated folder already holds one, and that a culture whose date patterns contain
 * slashes still gives one folder level and one file. It changes the process culture and restores
 * it in finally so that later tests run with the original one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using MsgStorage = MsgReader.Outlook.Storage;
using OpenMcdf;
using Xunit;

namespace MacMBoxExport.Tests
{
    // Tab 3 Export to Tab 4 in the trial edition for PST, MSG and EML, reading the outputs back with the served readers
    public class MailExportTests
    {
        [Theory]
        [InlineData("MSG")]
        [InlineData("EML")]
        public void MailItemsHoldTheNameTextAndTrialSender(string strFormat)
        {
            var session = ProgramSession.ScanTwoDocuments();
            string strFolder = session.Export(strFormat, session.Input + "/../out");
            // Each pair is an output's path without extension and a paragraph its body must
            // contain.
            foreach (var (strFile, strText) in new[] { ("docs/first", "Alpha paragraph"), ("docs/sub/second", "Beta paragraph") })
            {
                string strPath = strFolder + "/" + strFile + "." + strFormat.ToLower();
                if (strFormat == "MSG")
                {
                    using (var message = new MsgStorage.Message(strPath))
                    {
                        // The subject is the file name without extension, e.g. first for
                        // docs/first.
                        Assert.Equal(Path.GetFileName(strFile), message.Subject);
                        Assert.Contains(strText, message.BodyText);
                        Assert.Equal("noreply@sender.example", message.Sender.Email);
                    }
                }
                else
                {
                    var message = MimeKit.MimeMessage.Load(strPath);
                    Assert.Equal(Path.GetFileName(strFile), message.Subject);
                    Assert.Contains(strText, message.TextBody);
                    Assert.Equal("noreply@sender.example", message.From.Mailboxes.Single().Address);
                }
            }
            // Exactly two files in the whole output tree: one message a document.
            Assert.Equal(2, Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories).Length);
            // second.ott is row 1 and converts like an .odt.
            Assert.Contains("1  " + session.Input + "/docs/sub/second.ott | Yes | Complete", session.Screen);
            Assert.Contains("Saving Type : " + strFormat, File.ReadAllText(session.Desktop + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt"));
        }

        [Fact]
        public void PstHoldsTheFolderPathsAndOneMessageAFileUnderANewName()
        {
            var session = ProgramSession.ScanTwoDocuments();
            string strOut = Path.GetFullPath(session.Input + "/../out");
            // Folders and PST files for now and one minute later, named in the invariant
            // yyyy-MM-dd h:mm tt pattern, so an existing name is met in either minute and the new
            // PST takes the _1 suffix.
            foreach (DateTime time in new[] { DateTime.Now, DateTime.Now.AddMinutes(1) })
            {
                string strDate = time.ToString("yyyy-MM-dd h:mm tt", CultureInfo.InvariantCulture);
                Directory.CreateDirectory(strOut + "/" + strDate);
                File.WriteAllText(strOut + "/" + strDate + "/TalsaTix_" + strDate + ".pst", "old");
            }
            //A locale whose date formats hold slashes names the folder and the PST all the same
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Setting DefaultThreadCurrentCulture too makes threads created afterwards, such as
            // background work, start in it-IT.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            try
            {
                session.ExportTo("PST", strOut);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                // Null returns new threads to the system default.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
            string strPst = Directory.GetFiles(strOut, "*_1.pst", SearchOption.AllDirectories).Single();
            // The PST sits exactly one folder below the destination, so slashes in the date made
            // no extra levels.
            Assert.Equal(strOut, Path.GetDirectoryName(Path.GetDirectoryName(strPst)));
            // The folder holds only the old PST and the new _1 one; ordering by length puts the
            // shorter old name first.
            Assert.Equal(new[] { strPst.Replace("_1.pst", ".pst"), strPst }, Directory.GetFileSystemEntries(Path.GetDirectoryName(strPst), "*", SearchOption.AllDirectories).OrderBy(x => x.Length));
            Assert.Contains("Yes | Complete", session.Screen);

            using (var root = RootStorage.OpenRead(strPst))
            {
                // Reads a named stream of a storage as UTF-16 text.
                Func<OpenMcdf.Storage, string, string> text = (storage, strName) => { using (var stream = storage.OpenStream(strName)) return new StreamReader(stream, System.Text.Encoding.Unicode).ReadToEnd(); };
                // Finds the one child storage whose Name stream holds the folder name; Single
                // fails on none or several.
                Func<OpenMcdf.Storage, string, OpenMcdf.Storage> folder = (storage, strName) => storage.EnumerateEntries().Where(x => x.Type == EntryType.Storage).Select(x => storage.OpenStorage(x.Name)).Single(x => text(x, "Name") == strName);
                // Opens as a message the one entry of the storage whose name starts with M.
                Func<OpenMcdf.Storage, MsgStorage.Message> message = storage => new MsgStorage.Message(storage.OpenStream(storage.EnumerateEntries().Single(x => x.Name.StartsWith("M")).Name));
                // The PST's display name is its file name without the _1 counter.
                Assert.Equal(Path.GetFileNameWithoutExtension(strPst).Replace("_1", ""), text(root, "DisplayName"));
                var docs = folder(root, "docs");
                var first = message(docs);
                Assert.Equal("first", first.Subject);
                Assert.Contains("Alpha paragraph", first.BodyText);
                // second sits in a sub folder inside docs, so the PST folders mirror the input
                // tree.
                var second = message(folder(docs, "sub"));
                Assert.Equal("second", second.Subject);
                Assert.Contains("Beta paragraph", second.BodyText);
            }
        }
    }
}
