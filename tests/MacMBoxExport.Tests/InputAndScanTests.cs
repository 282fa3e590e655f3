/*
 * Exercises the first two tabs through the command host: the start screen, adding and removing
 * files and folders on Tab 1, and the scan on Tab 2 with its check-box tree, up to the hand-over
 * to Tab 3 and back. Assertions read either rendered screen lines or the controller's lists
 * directly (inputList, inputListFin, inputListFinRoot), and one reads the private nodeTree field
 * by reflection. Tree and list rows begin with their number, so tests pick rows out of the screen
 * by a leading digit.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MacMBoxExport.Tests
{
    // Start, Tab 1 (the input list) and Tab 2 (the scan and the tree), through Main.storyboard
    public class InputAndScanTests
    {
        [Fact]
        public void StartShowsTheTrialWindowOnTab1()
        {
            var session = new ProgramSession();
            Assert.StartsWith("=== ODT Converter - Trial Edition ===", session.Screen);
            Assert.Equal("ProdNameLabelText1: ODT Converter", session.Line("ProdNameLabelText1"));
            Assert.Equal("TabView: tab 1 Input", session.Line("TabView"));
            Assert.Equal("ActLic: (Activate Licence)", session.Line("ActLic"));
            // Line returns an empty string when no screen line starts with the name, so these
            // controls are not drawn on Tab 1.
            Assert.Equal("", session.Line("BackButton"));
            Assert.Equal("", session.Line("StopButton"));
        }

        [Fact]
        public void AddFilesTakesOdtAndOttOnceAndRefusesOthers()
        {
            var session = new ProgramSession();
            // .ott templates are accepted along with .odt.
            string strA = session.MakeOdt("a.odt", "A"), strB = session.MakeOdt("b.odt", "B"), strC = session.MakeOdt("c.ott", "C");
            File.WriteAllText(session.Input + "/x.txt", "x");
            // Each answer fills the file panel once; the empty line ends the selection.
            session.Run("click Tab1AddFiles", strA, strB, strC, session.Input + "/x.txt", "");
            Assert.Contains("refused: " + session.Input + "/x.txt", session.Output);
            // Adding a.odt again leaves three entries, so duplicates are dropped and x.txt was
            // never added.
            session.Run("click Tab1AddFiles", strA, "");
            Assert.Equal(3, session.Controller.inputList.Count);
            // Row 2 is the .ott file and there is no row 3.
            Assert.Contains("2  " + strC, session.Screen);
            Assert.DoesNotContain("3  ", session.Screen);
        }

        [Fact]
        public void RemoveTakesTheSelectedRowsAndRemoveAllTheRest()
        {
            var session = new ProgramSession();
            string strA = session.MakeOdt("a.odt", "A"), strB = session.MakeOdt("b.odt", "B");
            session.Run("click Tab1AddFiles", strA, strB, "");
            session.Run("click Tab1AddFolder", session.Input, "");
            // Remove with nothing selected gives the same alert as Next on an empty list.
            session.Run("click Tab1Remove");
            Assert.Contains("You have not selected any files or folders.", session.Output);
            // Rows 0 and 2 are a.odt and the added folder, leaving only b.odt.
            session.Run("select Tab1Table 0 2");
            session.Run("click Tab1Remove");
            Assert.Equal(new[] { strB }, session.Controller.inputList);
            session.Run("click Tab1RemoveAll");
            Assert.Empty(session.Controller.inputList);
            // An empty table draws as its name with nothing after the colon.
            Assert.Equal("Tab1Table:", session.Line("Tab1Table"));
        }

        [Fact]
        public void NextWithAnEmptyListAlerts()
        {
            var session = new ProgramSession();
            session.Run("click Next");
            Assert.Contains("You have not selected any files or folders.", session.Output);
            // The alert keeps the view on Tab 1.
            Assert.Equal("TabView: tab 1 Input", session.Line("TabView"));
        }

        [Fact]
        public void ScanShowsTheFoldersAndTheNonEmptyOdtAndOttFiles()
        {
            var session = new ProgramSession();
            session.MakeOdt("docs/b.odt", "B");
            session.MakeOdt("docs/sub/c.ott", "C");
            session.MakeOdt("docs/sub/deeper/d.odt", "D");
            // A zero-byte .odt and a .txt leave no row in the tree.
            File.WriteAllText(session.Input + "/docs/empty.odt", "");
            File.WriteAllText(session.Input + "/docs/x.txt", "x");
            session.MakeOdt("more/sub/e.odt", "E");
            string strSingle = session.MakeOdt("single/a.odt", "A");
            session.Scan(new[] { strSingle }, new[] { session.Input + "/docs", session.Input + "/more" });
            // Expanding row 4 inserts its children, which is why the sub folder under more is row
            // 8 when the second expand runs; deeper at row 6 stays collapsed, so d.odt is not
            // listed.
            session.Run("expand Tab2OutlineView 4");
            session.Run("expand Tab2OutlineView 8");
            // Keeps only tree rows: trimmed lines that begin with a digit.
            string[] rows = session.Screen.Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0 && char.IsDigit(x[0])).ToArray();
            // Root, then the single file and each added folder with full paths, and children by
            // name with two more spaces of indent a level.
            Assert.Equal(new[] { "0 [x] Root", "1   [x] " + strSingle, "2   [x] " + session.Input + "/docs", "3     [x] b.odt",
                "4     [x] sub", "5       [x] c.ott", "6       [x] deeper", "7   [x] " + session.Input + "/more", "8     [x] sub", "9       [x] e.odt" }, rows);
            Assert.Equal("NextButton: (Next)", session.Line("NextButton"));
        }

        [Fact]
        public void ScanOfAFolderWithoutValidFilesAlerts()
        {
            var session = new ProgramSession();
            File.WriteAllText(session.Input + "/empty.odt", "");
            File.WriteAllText(session.Input + "/x.txt", "x");
            session.Run("click Tab1AddFolder", session.Input, "");
            session.Run("click Next");
            session.WaitFor("File(s) scanning is complete");
            // The scan completes but finds no valid file, so Next stays disabled.
            Assert.Contains("No valid odt/ ott file found", session.Output);
            Assert.Equal("NextButton: (Next)  (disabled)", session.Line("NextButton"));
        }

        [Fact]
        public void StopDuringAScanAbortsIt()
        {
            var session = new ProgramSession();
            // 5000 folders make the scan long enough to be stopped; Ok confirms the Stop alert.
            for (int i = 0; i < 5000; i++)
            {
                Directory.CreateDirectory(session.Input + "/d" + i);
                File.WriteAllText(session.Input + "/d" + i + "/f.odt", "x");
            }
            session.Run("click Tab1AddFolder", session.Input, "");
            session.Run("click Next");
            session.Run("click Tab2StopButton", "Ok");
            session.WaitFor("File(s) scanning is aborted");
            // Fewer than 5000 screen lines means the tree was cut short.
            Assert.True(session.Screen.Split('\n').Length < 5000);
        }

        [Fact]
        public void CheckBoxesSetTheTreeAndNextCollectsTheCheckedFiles()
        {
            var session = new ProgramSession();
            session.MakeOdt("docs/b.odt", "B");
            session.MakeOdt("docs/mydocs/c.odt", "C");
            session.MakeOdt("docs/mydocs/d.odt", "D");
            string strSingle = session.MakeOdt("e.odt", "E");
            session.Scan(new[] { strSingle }, new[] { session.Input + "/docs" });
            session.Run("expand Tab2OutlineView " + session.RowOf("mydocs"));
            // Unchecking c.odt leaves mydocs partly checked, and the [-] state rises to docs and
            // Root.
            session.Run("click Tab2OutlineView " + session.RowOf("c.odt"));
            Assert.Contains("[-] mydocs", session.Screen);
            Assert.Contains("2   [-] " + session.Input + "/docs", session.Screen);
            Assert.Contains("0 [-] Root", session.Screen);
            session.Run("click Next");
            // Next collects the checked files, the single file first, then the ones under docs in
            // tree order, without c.odt.
            Assert.Equal(new[] { strSingle, session.Input + "/docs/b.odt", session.Input + "/docs/mydocs/d.odt" }, session.Controller.inputListFin);
            // Paired by position with inputListFin: in for the single file lying directly in the
            // input folder, and docs and docs/mydocs, the folders relative to the input folder,
            // for the others.
            Assert.Equal(new[] { "in", "docs", "docs/mydocs" }, session.Controller.inputListFinRoot);
            Assert.Equal("TabView: tab 3 Options", session.Line("TabView"));

            session.Run("click Back");
            // Clicking docs while mixed clears it and every file below; Root stays mixed because
            // the single file is still checked.
            session.Run("click Tab2OutlineView 2");
            Assert.Contains("[ ] d.odt", session.Screen);
            Assert.Contains("[ ] b.odt", session.Screen);
            Assert.Contains("[-] Root", session.Screen);
            // Clicking Root while mixed clears the whole tree, so Next alerts.
            session.Run("click Tab2OutlineView 0");
            Assert.DoesNotContain("[x]", session.Screen);
            session.Run("click Next");
            Assert.Contains("You have not selected any files or folders.", session.Output);
        }

        [Fact]
        public void Tab3TakesTheFormatAndDestinationAndBackReturnsToTab1()
        {
            var session = new ProgramSession();
            session.Scan(new[] { session.MakeOdt("a.odt", "A") }, new string[0]);
            session.Run("click Next");
            // The line shows the current choice, PST, then all 19 formats.
            Assert.Equal("PopupExportType: PST of PST, MSG, EML, HTML, MHT, PDF, DOC, DOCX, TXT, RTF, XPS, OXPS, EMF, EPUB, JPG, GIF, BMP, PNG, TIFF", session.Line("PopupExportType"));
            session.Run("choose PopupExportType MSG");
            Assert.StartsWith("PopupExportType: MSG of", session.Line("PopupExportType"));
            // With MSG chosen the settings check box and text are disabled.
            Assert.EndsWith("(disabled)", session.Line("SettingsCheck"));
            Assert.EndsWith("(disabled)", session.Line("SettingsText"));
            session.Run("click Browse", session.Input, "");
            Assert.Equal("DestPathField: " + session.Input, session.Line("DestPathField"));
            // Typing with no text leaves the field empty, so Export alerts and stays on Tab 3.
            session.Run("type DestPathField");
            session.Run("click Export");
            Assert.Contains("You have not selected destination path.", session.Output);
            Assert.Equal("TabView: tab 3 Options", session.Line("TabView"));

            session.Run("click Back");
            Assert.Equal("TabView: tab 2 Scan", session.Line("TabView"));
            session.Run("click Back");
            Assert.Equal("TabView: tab 1 Input", session.Line("TabView"));
            // Going back to Tab 1 empties the scan tree; nodeTree is private, so it is read by
            // reflection.
            var nodeTree = (Node)typeof(ViewController).GetField("nodeTree", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(session.Controller);
            Assert.False(nodeTree.HasChildren);
        }
    }
}
