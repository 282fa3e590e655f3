using System;
using System.IO;

namespace MacMBoxExport
{
    // Saving log (SavingLog.txt) and error log of the program, in Desktop/TalsaTix/PRODUCTNAMEDIR
    public static class Log
    {
        private static readonly object objLock = new object();

        /*******************************************************
        *  Function Name -  WriteLog
        *
        *  Parameters    - strText : line to log
        *  Returns       - None
        *
        *  Description   - appends a line to SavingLog.txt, which Show Report opens
        ********************************************************/
        public static void WriteLog(string strText)
        {
            AppendLine("SavingLog.txt", strText);
        }

        /*******************************************************
        *  Function Name -  WriteErrorLog
        *
        *  Parameters    - strText : error to log
        *  Returns       - None
        *
        *  Description   - appends a dated line to ErrorLog.txt
        ********************************************************/
        public static void WriteErrorLog(string strText)
        {
            AppendLine("ErrorLog.txt", DateTime.Now.ToString() + strText);
        }

        //A log that cannot be written never stops the program
        private static void AppendLine(string strFileName, string strText)
        {
            try
            {
                string strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strPath = strPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/" + strFileName;
                lock (objLock)
                {
                    File.AppendAllText(strPath, strText + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
