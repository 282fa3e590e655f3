/*
 * Builds each Tab 1 cell as a new text field that shows the path of the list entry at the same row
 * index. The list belongs to the data source passed to the constructor, so the delegate and the
 * table should share that source.
 */
using System;
using AppKit;

namespace MacMBoxExport
{
    // Cells of the Tab 1 table: the path of each entry
    public class Tab1TableDelegate : NSTableViewDelegate
    {
        private Tab1TableDataSource DataSource;

        public Tab1TableDelegate(Tab1TableDataSource dataSource)
        {
            DataSource = dataSource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            try
            {
                return new NSTextField { StringValue = DataSource.Tab1TableList[(int)row].FilePath };
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in Tab1TableDelegate.GetViewForItem func");
                // If the row has no matching entry, the error is logged and an empty cell is
                // returned, so the exception does not leave the method.
                return new NSTextField();
            }
        }
    }
}
