using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    // Tab 2 rows: a check box a node; a click sets the node and all below it, and the folders above follow
    public class Tab2TableDelegate : NSOutlineViewDelegate
    {
        private Tab2TableDataSource DataSource;

        public Tab2TableDelegate(Tab2TableDataSource dataSource)
        {
            DataSource = dataSource;
        }

        public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            Node node = (Node)item;
            NSButton checkBox = new NSButton();
            checkBox.SetButtonType(NSButtonType.Switch);
            checkBox.Title = node.Name;
            checkBox.State = node.State == (int)TreeViewItemState.On ? NSCellStateValue.On : node.State == (int)TreeViewItemState.Mixed ? NSCellStateValue.Mixed : NSCellStateValue.Off;
            checkBox.Activated += (sender, e) =>
            {
                try
                {
                    //The scan adds to the tree on its own thread under a lock on the root
                    lock (DataSource.Root)
                    {
                        SetState(node, checkBox.State == NSCellStateValue.Off ? (int)TreeViewItemState.Off : (int)TreeViewItemState.On);
                        for (Node parent = node.Parent; parent != null; parent = parent.Parent)
                        {
                            parent.State = GetFolderState(parent);
                        }
                    }
                    outlineView.ReloadData();
                }
                catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                    Log.WriteErrorLog(" " + strExp1 + " in Tab2TableDelegate.Activated func");
                }
            };
            return checkBox;
        }

        /*******************************************************
        *  Function Name -  SetState
        *
        *  Parameters    - node : node clicked, iState : its new state
        *  Returns       - None
        *
        *  Description   - sets the state of the node and of everything under it
        ********************************************************/
        private void SetState(Node node, int iState)
        {
            node.State = iState;
            foreach (var child in node.leaf)
            {
                SetState(child, iState);
            }
        }

        /*******************************************************
        *  Function Name -  GetFolderState
        *
        *  Parameters    - folder : node with children
        *  Returns       - On when all children are On, Off when all are Off, else Mixed
        ********************************************************/
        private int GetFolderState(Node folder)
        {
            bool bAllOn = folder.leaf.TrueForAll(x => x.State == (int)TreeViewItemState.On);
            bool bAllOff = folder.leaf.TrueForAll(x => x.State == (int)TreeViewItemState.Off);
            if (bAllOn)
            {
                return (int)TreeViewItemState.On;
            }
            return bAllOff ? (int)TreeViewItemState.Off : (int)TreeViewItemState.Mixed;
        }
    }
}
