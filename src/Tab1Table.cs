using System;

namespace MacMBoxExport
{
    // One row of the Tab 1 table: a file or folder to convert
    public class Tab1Table
    {
        public string FilePath { get; set; }

        public Tab1Table(string strFilePath)
        {
            FilePath = strFilePath;
        }
    }
}
