/*
 * Gives the Tab 4 report table its row count. Each entry of the public list is one row, in list
 * order.
 */
using System;
using System.Collections.Generic;
using AppKit;

namespace MacMBoxExport
{
    // Rows of the Tab 4 report table
    public class Tab4TableDataSource : NSTableViewDataSource
    {
        public List<Tab4Table> Tab4TableList = new List<Tab4Table>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab4TableList.Count;
        }
    }
}
