using System;

namespace MacMBoxExport
{
    // One row of the Tab 4 report: a file, whether it converted, and its status
    public class Tab4Table
    {
        public string FileName { get; set; }
        public string Converted { get; set; }
        public string Status { get; set; }

        public Tab4Table(string strFileName, string strConverted, string strStatus)
        {
            FileName = strFileName;
            Converted = strConverted;
            Status = strStatus;
        }
    }
}
