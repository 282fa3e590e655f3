/*
 * Calls the controller's tree and config methods directly on hand-built Node trees, without
 * clicking through the window. Add links a child both ways by setting Parent and appending to
 * NodeList, and Folder and File build nodes in a given check state, files having paths under /r
 * and root r. The config test starts from a session, asserts that no config file exists yet, and
 * deletes the one it creates in finally.
 */
using System;
using System.IO;
using Xunit;

namespace MacMBoxExport.Tests
{
    // The rules that the jobs rest on: finding a path in the tree, collecting the checked files, the config file
    public class RuleTests
    {
        private static Node Add(Node parent, Node child)
        {
            child.Parent = parent;
            parent.NodeList.Add(child);
            return child;
        }

        private static Node Folder(string strName, int iState)
        {
            return new Node(strName, strName, " ", 0, 0, 1, iState);
        }

        private static Node File(string strName, int iState)
        {
            return new Node(strName, "/r/" + strName, "r", 0, 0, (int)TreeViewItemState.On, iState);
        }

        [Fact]
        public void FindNodeReturnsTheDeepestFolderOfThePathFound()
        {
            var controller = new ViewController(IntPtr.Zero);
            var root = new Node("Root", "Root", " ", 101, 0, 0, 0);
            var top = Add(root, Folder("/r", 2));
            var a = Add(top, Folder("a", 2));
            var b = Add(a, Folder("b", 2));

            // FindNode walks from node along the path below /r, leaves node at the deepest folder
            // matched and sets iLevel to the number of folder names matched; it returns 1 when at
            // least one matched and 0 otherwise.
            Node node = top;
            int iLevel = 0;
            Assert.Equal(1, controller.FindNode(ref node, "/r", "/r/a/b/x.odt", ref iLevel));
            Assert.Same(b, node);
            Assert.Equal(2, iLevel);

            node = top;
            // For /r/a/c only a matches, so node stops at a with level 1.
            Assert.Equal(1, controller.FindNode(ref node, "/r", "/r/a/c/x.odt", ref iLevel));
            Assert.Same(a, node);
            Assert.Equal(1, iLevel);

            node = top;
            Assert.Equal(0, controller.FindNode(ref node, "/r", "/r/z/x.odt", ref iLevel));
            Assert.Equal(0, iLevel);

            //A folder of the same name deeper down or in another branch is not the path
            node = top;
            // b exists only under a, so it does not match one level below /r.
            Assert.Equal(0, controller.FindNode(ref node, "/r", "/r/b/x.odt", ref iLevel));
            node = top;
            // The first a matches; a second a would have to be a child of a, and there is none.
            Assert.Equal(1, controller.FindNode(ref node, "/r", "/r/a/a/x.odt", ref iLevel));
            Assert.Equal(1, iLevel);
        }

        [Fact]
        public void GetSelectedItemsDescendsIntoMixedFoldersAndSkipsOffOnes()
        {
            var controller = new ViewController(IntPtr.Zero);
            var root = new Node("Root", "Root", " ", 101, 0, 0, (int)TreeViewItemState.Mixed);
            var mixed = Add(root, Folder("/m", (int)TreeViewItemState.Mixed));
            Add(mixed, File("on.odt", (int)TreeViewItemState.On));
            Add(mixed, File("off.odt", (int)TreeViewItemState.Off));
            var off = Add(root, Folder("/o", (int)TreeViewItemState.Off));
            Add(off, File("under-off.odt", (int)TreeViewItemState.On));
            Add(root, File("single.odt", (int)TreeViewItemState.On));

            controller.GetSelectedItems(root);
            // The mixed folder is entered and only its On file taken, the Off folder is skipped
            // along with its On child, and the file directly under root is taken.
            Assert.Equal(new[] { "/r/on.odt", "/r/single.odt" }, controller.inputListFin);
            Assert.Equal(new[] { "r", "r" }, controller.inputListFinRoot);

            // Cleared so the second call is judged alone.
            controller.inputListFin.Clear();
            // With root Off nothing is collected, whatever its children hold.
            root.State = (int)TreeViewItemState.Off;
            controller.GetSelectedItems(root);
            Assert.Empty(controller.inputListFin);
        }

        [Fact]
        public void ConfigFileEntriesReadBackAndNoFileMeansTheTrial()
        {
            var session = new ProgramSession();
            var controller = session.Controller;
            string strConfig = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/" + Constants.PRODUCTNAMEDIR + "/" + Constants.CONFIGFILE;
            Assert.False(System.IO.File.Exists(strConfig));
            // Without a config file PType reads as 1, the trial.
            Assert.Equal("1", controller.ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:"));
            try
            {
                controller.CreateConfigFile(Constants.CONFIGFILE);
                controller.AddEntryInToConfigFile("Owner:test user");
                // The entry is not stored as plain text yet reads back, and once the file exists a
                // missing key such as PType reads as an empty string.
                Assert.DoesNotContain("test user", System.IO.File.ReadAllText(strConfig));
                Assert.Equal("test user", controller.ReadEntryFromConfigFile(Constants.CONFIGFILE, "Owner:"));
                Assert.Equal("", controller.ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:"));
            }
            finally
            {
                System.IO.File.Delete(strConfig);
            }
        }
    }
}
