using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AppKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MacMBoxExport.Tests
{
    // Starts the program in the AppKit stand-in host with a scratch Desktop and drives it as a user does.
    // The test run's HOME is a scratch folder (see README), so there is no config file: the trial.
    public class ProgramSession
    {
        public readonly string Desktop;
        public readonly string Input;
        public string Screen = "";

        //What the host printed besides the screen: alerts and panels
        public string Output = "";

        public ProgramSession()
        {
            string strRoot = Path.Combine(Path.GetTempPath(), "odtconv-" + Guid.NewGuid().ToString("N"));
            Desktop = strRoot + "/Desktop";
            Input = strRoot + "/in";
            Directory.CreateDirectory(Desktop);
            Directory.CreateDirectory(Input);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Desktop);
            NSApplication.Init();
            Run("");
        }

        public ViewController Controller
        {
            get { return (ViewController)NSApplication.SharedApplication.MainWindow.ContentViewController; }
        }

        // Runs one command line; answers are the lines that alerts and panels read
        public string Run(string strLine, params string[] answers)
        {
            Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
            var output = new StringWriter();
            Console.SetOut(output);
            Screen = NSApplication.Command(strLine);
            Output = output.ToString();
            return Screen;
        }

        // Redraws until the screen shows the text, as the background work reports through the main loop
        public string WaitFor(string strText, params string[] answers)
        {
            string strAll = Output;
            for (int i = 0; i < 1200 && !Screen.Contains(strText); i++)
            {
                Thread.Sleep(50);
                Run("", answers);
                strAll += Output;
            }
            Output = strAll;
            Assert.Contains(strText, Screen);
            return Screen;
        }

        // The line of the screen that starts with the name, trimmed
        public string Line(string strName)
        {
            return Screen.Split('\n').Select(x => x.Trim()).FirstOrDefault(x => x.StartsWith(strName + ":", StringComparison.Ordinal)) ?? "";
        }

        // The number of the outline row whose check box has the title
        public int RowOf(string strTitle)
        {
            string strRow = Screen.Split('\n').Select(x => x.Trim()).First(x => x.Length > 0 && char.IsDigit(x[0]) && x.EndsWith("] " + strTitle, StringComparison.Ordinal));
            return int.Parse(strRow.Substring(0, strRow.IndexOf(' ')));
        }

        // Writes an OpenDocument text with one paragraph a text
        public string MakeOdt(string strRelativePath, params string[] paragraphs)
        {
            string strPath = Path.Combine(Input, strRelativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            using (ZipArchive zip = ZipFile.Open(strPath, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("mimetype").Open()))
                {
                    writer.Write("application/vnd.oasis.opendocument.text");
                }
                using (var writer = new StreamWriter(zip.CreateEntry("content.xml").Open()))
                {
                    writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"><office:body><office:text>"
                        + string.Concat(paragraphs.Select(x => "<text:p>" + x + "</text:p>")) + "</office:text></office:body></office:document-content>");
                }
            }
            return strPath;
        }

        // From Tab 2: Next, the format, the destination, Export
        public void StartExport(string strFormat, string strDestination)
        {
            Run("click Next");
            Run("choose PopupExportType " + strFormat);
            Run("click Browse", strDestination, "");
            Run("click Export");
        }

        // Starts the export, waits for the end and answers the alerts
        public void ExportTo(string strFormat, string strDestination)
        {
            StartExport(strFormat, strDestination);
            WaitFor("StopButton: (Show Report)", "Cancel", "");
        }

        // Exports into a new destination folder and returns the dated folder made in it
        public string Export(string strFormat, string strDestination)
        {
            strDestination = Path.GetFullPath(strDestination);
            Directory.CreateDirectory(strDestination);
            ExportTo(strFormat, strDestination);
            return Directory.GetDirectories(strDestination).Single();
        }

        // A session with a folder tree of two documents, scanned, ready on Tab 2
        public static ProgramSession ScanTwoDocuments()
        {
            var session = new ProgramSession();
            session.MakeOdt("docs/first.odt", "Alpha paragraph", "Second line");
            session.MakeOdt("docs/sub/second.ott", "Beta paragraph");
            session.Scan(new string[0], new[] { session.Input + "/docs" });
            return session;
        }

        // Adds the entries on Tab 1, scans them and waits for the tree on Tab 2
        public void Scan(string[] files, string[] folders)
        {
            if (files.Length > 0)
            {
                Run("click Tab1AddFiles", files.Concat(new[] { "" }).ToArray());
            }
            if (folders.Length > 0)
            {
                Run("click Tab1AddFolder", folders.Concat(new[] { "" }).ToArray());
            }
            Run("click Next");
            WaitFor("File(s) scanning is complete");
        }
    }
}
