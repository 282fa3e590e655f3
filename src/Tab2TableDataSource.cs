using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // Tab 2 outline: the root node is its one top row, each node's children below it
    public class Tab2TableDataSource : NSOutlineViewDataSource
    {
        public Node Root;

        public Tab2TableDataSource(Node root)
        {
            Root = root;
        }

        public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            if (item == null)
            {
                return 1;
            }
            //The scan adds to the tree on its own thread under this lock
            lock (Root) return ((Node)item).NodeList.Count;
        }

        public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            if (item == null)
            {
                return Root;
            }
            lock (Root) return ((Node)item).NodeList[(int)childIndex];
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return ((Node)item).HasChildren;
        }
    }
}
