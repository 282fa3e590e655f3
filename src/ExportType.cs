using System;

namespace MacMBoxExport
{
    // Export formats in the order of the Tab 3 pop-up
    public enum ExportType
    {
        PST, MSG, EML, HTML, MHT, PDF, DOC, DOCX, TXT, RTF, XPS, OXPS, EMF, EPUB, JPG, GIF, BMP, PNG, TIFF
    }
}
