/*
 * Fills each report cell from that row's Tab4Table entry and picks the field by the column's
 * identifier. Each call builds a new text field. On any exception, the error is logged and the
 * cell is left empty.
 */
using System;
using AppKit;

namespace MacMBoxExport
{
    // Cells of the Tab 4 report table, by column identifier
    public class Tab4TableDelegate : NSTableViewDelegate
    {
        private Tab4TableDataSource DataSource;

        public Tab4TableDelegate(Tab4TableDataSource dataSource)
        {
            DataSource = dataSource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            try
            {
                Tab4Table rowData = DataSource.Tab4TableList[(int)row];
                // The file name is the default, so any column whose identifier is neither
                // "Converted" nor "Status" shows it. For example, column "Status" in row 0 shows
                // Tab4TableList[0].Status.
                string strValue = rowData.FileName;
                if (tableColumn.Identifier == "Converted")
                {
                    strValue = rowData.Converted;
                }
                else if (tableColumn.Identifier == "Status")
                {
                    strValue = rowData.Status;
                }
                return new NSTextField { StringValue = strValue };
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in Tab4TableDelegate.GetViewForItem func");
                return new NSTextField();
            }
        }
    }
}
