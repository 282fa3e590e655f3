/*
 * Gives the Tab 1 table its row count. Each entry of the public list is one row, in list order.
 */
using System;
using System.Collections.Generic;
using AppKit;

namespace MacMBoxExport
{
    // Rows of the Tab 1 table
    public class Tab1TableDataSource : NSTableViewDataSource
    {
        public List<Tab1Table> Tab1TableList = new List<Tab1Table>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab1TableList.Count;
        }
    }
}
