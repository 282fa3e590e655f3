using System;
using AppKit;
using Foundation;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Drawing;
using System.Collections;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Drawing;
using System.ComponentModel;
 

namespace MacMBoxExport
{
    [Register("ViewController")]
    public partial class ViewController : NSViewController
    {
        // Delegate function defintion declaration
        public delegate void RefreshNode();

        /// <summary>
        /// Paths picked on tab 1, kept in the same order as the Tab1TableList rows, because
        /// Tab1RemoveClick removes from both lists by row index. Folder entries end in "_D", which
        /// FillDataforTab2 strips off before walking the folder. File entries are stored as plain
        /// paths.
        /// </summary>
        public List<string> inputList = new List<string>();
        public List<string> inputListTab2 = new List<string>();

        /// <summary>
        /// Rows of the tab 1 table. It is created in initFunc and bound to Tab1Table again after
        /// every add or remove.
        /// </summary>
        private Tab1TableDataSource Tab1DataSourceObj;


        /// <summary>
        /// Data source for the Tab2Table outline. It is built once in AwakeFromNib around nodeTree.
        /// </summary>
        private Tab2TableDataSource Tab2DataSourceObj;

        

        /// <summary>
        /// Report rows for tab 4. UpdateExportStatus clears and refills them from the per-file
        /// lists each time the export worker queues it.
        /// </summary>
        private Tab4TableDataSource Tab4DataSourceObj;

        /// <summary>
        /// Full paths of the files checked on tab 2, filled by GetSelectedItems. The export worker
        /// converts them in this order, and index i here belongs with index i in inputListFinRoot.
        /// </summary>
        public List<string> inputListFin = new List<string>();

        /// <summary>
        /// Relative folder path for the entry of inputListFin at the same index. The export worker
        /// appends it to the run folder to get each output folder and, for PST, walks it to choose
        /// the PST subfolder.
        /// </summary>
        public List<string> inputListFinRoot = new List<string>();

        
        
        public List<int> TotFilesCountList = new List<int>();

        /// <summary>
        /// Gets one entry, the value of iTotFoldersCountInOST, for each single file accepted in
        /// FillDataforTab2. It is cleared at the start of each scan.
        /// </summary>
        public List<int> TotFolderCountList = new List<int>();

        public List<Int32> TotExportedCountList = new List<Int32>();

        public List<Int32> TotEmailCountList = new List<Int32>();

        /// <summary>
        /// Per-file result in export order. A row starts as " " when the file begins and becomes
        /// "Yes" if the output file exists afterwards or "No" if it does not. It is indexed by
        /// iFileCount, like ExportedStatusList.
        /// </summary>
        public List<string> FileConversionFlag = new List<string>();

        public List<Int32> TotContactCountList = new List<Int32>();

        public List<Int32> TotCalendarCountList = new List<Int32>();

        public List<Int32> TotOtherCountList = new List<Int32>();

        /// <summary>
        /// Per-file status text shown in the report. It is "in progress" while the file runs and
        /// can be set to "Failed"; at the end of the file's step it becomes "Complete" or
        /// "aborted".
        /// </summary>
        public List<string> ExportedStatusList = new List<string>();

        public List<Int32> TotXMLFilesInOLMCountList = new List<Int32>();

        public List<string> inputOSTFilesList = new List<string>();

        public List<string> inputOLMFilesRootList = new List<string>();

        //Variable to track if stop button in tab 4 is clicked during export process
        private bool StopFlag = false;

        //Variable to track intermediate progress bar
        private Double IntermediateProgress = 0;

        //Variable to track overall file progress bar
        private Double ProgressValue = 0;
        //Variable to track file progress bar
        private Double FileProgress = 0;

        //Variable to track total file(s)
        private int iFileCount = 0;
               

        /// <summary>
        /// Numeric ExportType that GetSelectedExportType reads from the popup just before an export
        /// starts. Each format branch in the worker compares against it; initFunc sets it to 0.
        /// </summary>
        private int iExportType = 0;
        /// <summary>
        /// Number of files the export has started, counted from 1 as each file begins. It names the
        /// temporary .msg files, forms the "started/total" text and bounds the rows that
        /// UpdateExportStatus shows.
        /// </summary>
        private Int32 iFileCountForDisplay = 0;

        //Variable to save path where export files would be saved
        private string strDestFilePath;

        //Variable to save path where export files would be saved that would be displayed after export
        private string strDestFilePathForDisplay;

        //Variable to store product type 
        //1-trial, 2-standard
        private string strProductType = "";


        //Variable to save destination folder path
        private string strDestFilePathTab3 = "";


        //Variables to store data in config file

        private string strConfigBasePath = "";
        /// <summary>
        /// Config folder under the user's home, set in ViewWillAppear before the product type is
        /// read. ReadEntryFromConfigFile and CreateConfigFile both build their paths from it.
        /// </summary>
        private string CONFIGFILEPATH = "";
        /// <summary>
        /// The config folder joined with Constants.CONFIGFILE. AddEntryInToConfigFile and
        /// CheckProductType open this exact path.
        /// </summary>
        private string CONFIGFILENAMEWITHPATH = "";
        
        //Variable to hold exception text
        private string strExpString = " ";

        

        /// <summary>
        /// Desktop path, set in initFunc together with its length in strTempFolderLen.
        /// </summary>
        private string strTempFolder = "";

        /// <summary>
        /// Root of the scan tree, created in ViewDidLoad with the name "Root", which
        /// GetSelectedItems treats specially. FillDataforTab2 on a worker thread and RefreshTab2 on
        /// the main thread both work on its child lists, so they lock on this object.
        /// </summary>
        protected Node nodeTree;

        

        //Variable to track if stop button in tab 2 is clicked
        private int Tab2StopFlag = 0;
        /// <summary>
        /// Path currently being scanned. The worker writes it before it queues
        /// Tab2ScanInProgressStatusUpdate, and the queued call copies whatever the field holds when
        /// it runs.
        /// </summary>
        private string Tab2StatusUpdateStr = "";
               


        //Variable to find directory length
        private int strTempFolderLen = 0;

        
        /// <summary>
        /// Set to 1 whenever FillDataforTab2 accepts a file, and reset to 0 in initFunc.
        /// </summary>
        private int iTotFoldersCountInOST = 0;

        /// <summary>
        /// Path of the file being exported. The worker writes it and Tab4FileStatusUpdate shows it.
        /// </summary>
        private string Tab4FileStatusUpdateStr = "";

        /// <summary>
        /// Text that Tab4EmailStatusUpdate shows after the "Mail : " prefix.
        /// </summary>
        private string Tab4EmailStatusUpdateStr = "";
        /// <summary>
        /// Progress text of the form started/total. For example, it reads "3/10" when the third of
        /// ten files begins.
        /// </summary>
        private  string Tab4FilesCountStatusUpdateStr = "";

        public delegate void UpdateTab4Status();

        private string strSuperRoot = "Root";

        public delegate void getDir(String dir, ref long Pid, Node nn);

        //Variables to find the total files found and converted
        int iTotFilesConverted = 0;
        /// <summary>
        /// Number of file nodes the scan added; if it is zero, FillDataforTab2 returns 2.
        /// iTotFilesConverted, declared above it, counts outputs found on disk during an export and
        /// limits trial runs to five.
        /// </summary>
        int iTotFilesSelected = 0;

        //Variable to track window closing
        private bool downFlag;

        //Variable holding sender address of created emails
        private string strEmail="";

        

        /// <summary>
        /// Called by the runtime with the native handle when the storyboard creates the controller.
        /// The real set-up happens in AwakeFromNib, ViewDidLoad and ViewWillAppear.
        /// </summary>
        public ViewController(IntPtr handle) : base(handle)
        {
           
        }   

       

        /// <summary>
        /// Binds the Tab2Table outline to one Tab2TableDataSource built on nodeTree, and to a
        /// delegate that shares that same data source object. A failure here is only logged.
        /// </summary>
        public override void AwakeFromNib()
        {
            

            base.AwakeFromNib();
            try{

                //Binding Data to Tab2 outline view
                Tab2DataSourceObj = new Tab2TableDataSource(nodeTree);
                Tab2Table.DataSource = Tab2DataSourceObj;
                Tab2Table.Delegate = new Tab2TableDelegate(Tab2DataSourceObj);
            
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.AwakeFromNib func");
            }
        }


        /*******************************************************
       *  Function Name -  GetMD5Hash
       * 
       *  Parameters    - byteInput : bytes to be hashed
       *  Returns       - Returns the hash as hex string
       *                               
       ********************************************************/
       

        public string GetMD5Hash(byte[] byteInput)
        {
            // Each digest byte becomes two uppercase hex digits with format "X2", so the 16-byte
            // MD5 digest gives a 32-character string. Any failure is logged and gives an empty
            // result.
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] hash = md5.ComputeHash(byteInput);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.GetMD5Hash func");
                return "";
            }

        }

        /****************************************************************
        * 
        * Function Name : ViewWillDisappear()
        * 
        * Parameters    : None
        * 
        * Effects       : On closing, the application gets terminated 
        *                 [ even if the seperate thread is working 
        *                   in the background]
        ***************************************************************
        */
      
        public override  void ViewWillDisappear()
        {
            // Only the close button's state decides whether the process is killed. When it is not
            // On, the process keeps running and downFlag makes the next ViewWillAppear return
            // right after loading the licences, so tabs, lists and tree stay as they were.
            if (View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.On)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            downFlag = true;
        }


        /// <summary>
        /// Loads the embedded licence text into Aspose.Email and then into Aspose.Words. The base64
        /// text is decoded to bytes, turned into a UTF-8 string and back into bytes, and handed to
        /// SetLicense through a memory stream. Each attempt is wrapped on its own and any failure
        /// is swallowed, so the caller is never told whether a licence was applied.
        /// </summary>
        private void ReadEncodedLicenceRead()
        {
            try
            {
                byte[] byteInput = Convert.FromBase64String("<ASPOSE_LICENSE_BASE64>");
                String strDecodedLicString = System.Text.Encoding.UTF8.GetString(byteInput);
                MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strDecodedLicString));
                var global = new Aspose.Email.License();
                global.SetLicense(ms);
            }
            catch
            {

            }
            // The same steps for Aspose.Words, kept in a separate try so that a failure with the
            // Aspose.Email licence does not skip this one.
            try
            {
                byte[] byteInput = Convert.FromBase64String("<ASPOSE_LICENSE_BASE64>");
                string strDecodedLicString = System.Text.Encoding.UTF8.GetString(byteInput);
                MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strDecodedLicString));
                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense(ms);
            }
            catch
            {
            }


        }



        /// <summary>
        /// Runs on every appearance of the view. Licences are applied each time; the product type,
        /// the format list and initFunc come after the downFlag check.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            try{
                
                ReadEncodedLicenceRead();

                // A view that was only hidden comes back without being reset. The flag is cleared
                // here so that the appearance after this one runs the full set-up again.
                if (downFlag == true)
                {
                    downFlag = false;
                    return;
                }

                // The config paths are rebuilt from the home folder. They must be set before
                // ReadEntryFromConfigFile, which joins CONFIGFILEPATH with the file name it is
                // given.
                strConfigBasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);


                CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;

                this.ProdNameLabelText1.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                this.ProdNameLabelText2.StringValue = Constants.PRODUCTNAMEFORIMAGE2;

                
                // Read product type from config file
                strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");

                // Only "2" counts as the standard edition. Every other result takes the trial
                // branch below: "1" for a missing or unreadable config file, and the initial value
                // when no PType line matches.
                if (strProductType == "2")
                {
                    
                    ActLic.Enabled = false;
                    ActLic.Hidden = true;
                    SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
                    // The popup is emptied before it is refilled, so repeated appearances do not
                    // add duplicate items. The titles must match the cases in
                    // GetSelectedExportType and the tests in PopupExportTypeClick.
                    PopupExportType.RemoveAllItems();

                    PopupExportType.AddItem("PST");
                    PopupExportType.AddItem("MSG");
                    PopupExportType.AddItem("EML");
                    PopupExportType.AddItem("HTML");
                    PopupExportType.AddItem("MHT");
                    PopupExportType.AddItem("PDF");
                    PopupExportType.AddItem("DOC");
                    PopupExportType.AddItem("DOCX");
                    PopupExportType.AddItem("TXT");
                    PopupExportType.AddItem("RTF");
                    PopupExportType.AddItem("XPS");
                    PopupExportType.AddItem("OXPS");
                    PopupExportType.AddItem("EMF");
                    PopupExportType.AddItem("EPUB");
                    PopupExportType.AddItem("JPG");
                    PopupExportType.AddItem("GIF");
                    PopupExportType.AddItem("BMP");
                    PopupExportType.AddItem("PNG");
                    PopupExportType.AddItem("TIFF");

                    // PST is preselected. It is one of the three formats for which
                    // PopupExportTypeClick enables the sender settings.
                    PopupExportType.SelectItem("PST");

                    try{

                        // In the standard edition the sender e-mail controls start enabled.
                        // NextButtonClick reads SettingsCheck and SettingsText only when the
                        // edition is not "1".
                        SettingsCheck.Enabled = true;
                        SettingsLabel1.Enabled = true;
                        SettingsLabel2.Enabled = true;
                        SettingsText.Enabled = true;
                        SettingsLabel1.Hidden = true;

                    }

                    catch(Exception x){
                        string strExp1 = string.Format ("{0} exception caught", x);
                        Log.WriteErrorLog(" " + strExp1 + " in VC.VWA01");
                    }
                }

                else
                {
                    // Trial branch. The licence button is shown and the same nineteen formats are
                    // offered, but the sender controls are disabled, because NextButtonClick uses
                    // a fixed sender address for the trial.
                    ActLic.Enabled = true;
                    ActLic.Hidden = false;
                    SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                    PopupExportType.RemoveAllItems();

                    PopupExportType.AddItem("PST");
                    PopupExportType.AddItem("MSG");
                    PopupExportType.AddItem("EML");
                    PopupExportType.AddItem("HTML");
                    PopupExportType.AddItem("MHT");
                    PopupExportType.AddItem("PDF");
                    PopupExportType.AddItem("DOC");
                    PopupExportType.AddItem("DOCX");
                    PopupExportType.AddItem("TXT");
                    PopupExportType.AddItem("RTF");
                    PopupExportType.AddItem("XPS");
                    PopupExportType.AddItem("OXPS");
                    PopupExportType.AddItem("EMF");
                    PopupExportType.AddItem("EPUB");
                    PopupExportType.AddItem("JPG");
                    PopupExportType.AddItem("GIF");
                    PopupExportType.AddItem("BMP");
                    PopupExportType.AddItem("PNG");
                    PopupExportType.AddItem("TIFF");

                    PopupExportType.SelectItem("PST");
                    try{

                        SettingsCheck.Enabled = false;
                        SettingsLabel1.Enabled = false;
                        SettingsLabel2.Enabled = false;
                        SettingsText.Enabled = false;
                        
                    }

                    catch(Exception x){
                        string strExp1 = string.Format ("{0} exception caught", x);
                        Log.WriteErrorLog(" " + strExp1 + " in VC.VWA02");
                    }
                }

                // initFunc runs once the edition is known. It resets the wizard to tab 1, so each
                // full appearance starts a fresh session.
                initFunc();
                
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.VWA03");
                // If set-up fails part way, the licence button is still shown so that activation
                // remains reachable.
                this.ActLic.Enabled = true;
                this.ActLic.Hidden = false;
            }
        }



        /// <summary>
        /// Resets the wizard to its starting state. It makes sure the product folder exists on the
        /// Desktop, creates the tab 1 and tab 4 data sources, selects tab 1, hides Back and Stop,
        /// and sets every counter, flag and status string back to its start value. Steps that can
        /// fail have their own try, so one failure does not stop the rest.
        /// </summary>
        public void initFunc()
        {
           
            try{

                //Create Product directory
                try{
                    string tempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    // OnExportComplete, OnExportCompleteInCaseOfError and StopButtonClick open
                    // SavingLog.txt from this same folder.
                    tempPath = tempPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                } 
                catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                    Log.WriteErrorLog(" " + strExp1 + " in VC.IF001");
                }

                try
                {
                    // Tab1TableList starts as a fresh empty list. Tab1Table is bound to this
                    // object only when files or folders are added or removed.
                    Tab1DataSourceObj = new Tab1TableDataSource();
                }
                catch(Exception x)
                {
                    string strExp1 = string.Format ("{0} exception caught", x);
                    Log.WriteErrorLog(" " + strExp1 + " in VC.IF03");

                }




                //Select Tab 1 on load
                try
                {
                    // Item 0 is tab 1. BackButtonClick and NextButtonClick move between tabs using
                    // the indexes 0 to 3 in this order.
                    NSTabViewItem tabViewItem = TabView.Item(0);
                    TabView.Select(tabViewItem);
                }
                catch(Exception x)
                {
                    string strExp1 = string.Format ("{0} exception caught", x);
                    Log.WriteErrorLog(" " + strExp1 + " in VC.IF04");

                }


                //Disable and hide back button 
                BackButton.Enabled = false;
                BackButton.Hidden = true;

                //Hide stop button
                StopButton.Hidden = true;

                try
                {
                    Tab4DataSourceObj = new Tab4TableDataSource();
                }
                catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                    Log.WriteErrorLog(" " + strExp1 + " in VC.IF07");
                }


                StopFlag = false;
                
                Tab2WaitCursor.Hidden = true;

                //Initalize progress bar 
                ProgressValue = 0;
                //Initilize file count
                iFileCount = 0;

                //Initilize  Export Type
                iExportType = 0;

                //Initilize file count to display
                iFileCountForDisplay = 0;

                //Initilize Intermediate progress bar
                IntermediateProgress = 0;

                // The Desktop is the default destination. DestPathField shows it, and
                // strDestFilePathTab3 is what NextButtonClick builds the run folder from, so the
                // two are set together here and in BrowseButtonClick.
                DestPathField.StringValue = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strDestFilePathTab3 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);



                //Exception string
                strExpString = " ";

                //Variable to stop operation in tab2
                Tab2StopFlag = 0;

                Tab2StatusUpdateStr = "";
                strTempFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strTempFolderLen = strTempFolder.Length;

                //Variables for tab4
                iTotFoldersCountInOST = 0;
                Tab4StatusText.StringValue = "";

                Tab4FileStatusUpdateStr = "";

                Tab4EmailStatusUpdateStr = "";
                Tab4FilesCountStatusUpdateStr = "";

                strDestFilePathForDisplay = "";
                strSuperRoot = "Root";

                //Flag to track view close for app term

                downFlag = false;




            }
            catch(Exception x){


                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.IF08");
            }

        }

        /*******************************************************
        *  Function Name -  ViewDidLoad
        * 
        *  Parameters    - None
        *  Returns       -None
        *  
        *  Description   -  Main function to initiate the ViewController
        * 
        ********************************************************/

        public override void ViewDidLoad() {
            // The root node is created before base.ViewDidLoad, with the name "Root" that
            // GetSelectedItems checks for and a null parent. FillDataforTab2 hangs every scanned
            // folder and single file directly under it.
            try{

                //Declaration of tree datastructure 
                nodeTree = new Node("Root", "Root", " ", 101, 0, 0, 0);
                nodeTree.Parent = null;

                //Setting the state of check box to ON, i.e master checkbox is selected
                nodeTree.State = (int)TreeViewItemState.On;

                base.ViewDidLoad();
            }
                catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.ViewDidLoad func");
            }
        }
        /*******************************************************
        *  Function Name -  SetWindowTitle
        * 
        *  Parameters    - strTitle : Actual title of the window
        *  Returns       -None
        *  
        *  Description   -  Sets the title of the app window
        * 
        ********************************************************/

        public void SetWindowTitle(string strTitle)
        {
            try{

                // If the window cannot be reached, the exception is logged and the title stays as
                // it was.
                View.Window.Title = strTitle;

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.SetWindowTitle func");
            }
        }

        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
                // Update the view, if already loaded.
            }
        }

        //Function to find filename in the existing input files list
        public bool FindFileInInputList(String fileName)
        {
            try{

                // The result starts as true and either test can clear it. An entry counts as a
                // match when it contains fileName anywhere, not only when it is equal; for
                // example, with "/u/docs_D" in the list, a lookup of "/u/docs" returns true.
                bool ret = true ;

                if(inputList.Count == 0){
                    ret = false;
                }

                if (inputList.Find(x => x.Contains(fileName)) == null)
                {
                    ret = false;
                }
                       
                return ret;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.FindFileInInputList func");
                return false;
            }
        }

        //Function to find filename in the existing list of converted files
        public bool FindFileInInputListFin(string fileName)
        {
            try{

                // Unlike FindFileInInputList, a match needs the whole string to be equal. An empty
                // list gives false.
                bool ret = true;
                if (inputListFin.Count == 0)
                {
                    ret = false;
                }

                if (inputListFin.Find(x => x == fileName) == null)
                {
                    ret = false;
                }

                return ret;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.FindFileInInputListFin func");
                return false;
            }
        }

       /// <summary>
       /// Shown when FillDataforTab2 returns 1, meaning an error while building the tree.
       /// </summary>
       public void ShowAlert()
        {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText="Ctitical error in initializing page 2 data."
            };
            alert.RunModal();
        }

        /// <summary>
        /// Shown when FillDataforTab2 returns 2, meaning the scan accepted no non-empty .odt or
        /// .ott file.
        /// </summary>
        public void ShowAlertNoValidInput()
        {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText="No Image found.",
                InformativeText="No valid odt/ ott file found"
            };
            alert.RunModal();
        }




        // BackGround worker to fill tab 2 data       
        private void bkThreadTab1Next_DoWork(object sender, DoWorkEventArgs e)
        {

            // Runs FillDataforTab2 on the BackgroundWorker thread that NextButtonClick starts on
            // tab 1. Every UI change is queued to the main thread, because AppKit controls must be
            // used only from there.
            try
            {
                int iRetValue = FillDataforTab2();

                // On an error (1) or when no valid file was found (2), the matching alert is shown
                // and Next stays disabled, as NextButtonClick left it.
                if (iRetValue == 1)
                {
                    this.BeginInvokeOnMainThread(delegate { ShowAlert(); });
                    this.BeginInvokeOnMainThread(delegate { Tab2StopBusyCursor(); });
                    this.BeginInvokeOnMainThread(delegate { Tab2UIStatusUpdatePostScan(); });
                    return;
                }

                else if (iRetValue == 2)
                {
                    this.BeginInvokeOnMainThread(delegate { ShowAlertNoValidInput(); });
                    this.BeginInvokeOnMainThread(delegate { Tab2StopBusyCursor(); });
                    this.BeginInvokeOnMainThread(delegate { Tab2UIStatusUpdatePostScan(); });
                    return;
                }

                
                else
                {
                    // Success is the only outcome that enables Next. Tab 3 is therefore reached
                    // only after a scan, complete or stopped, that added at least one file.
                    this.BeginInvokeOnMainThread(delegate { Tab2StopBusyCursor(); });
                    this.BeginInvokeOnMainThread(delegate { EnableNextButton(); });
                    this.BeginInvokeOnMainThread(delegate { Tab2UIStatusUpdatePostScan(); });
                }
            }
            catch (Exception x)
            {
                // An unexpected failure still stops the spinner and updates the message, but Next
                // stays disabled.
                this.BeginInvokeOnMainThread(delegate { Tab2StopBusyCursor(); });
                this.BeginInvokeOnMainThread(delegate { Tab2UIStatusUpdatePostScan(); });
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.bkThreadTab1Next_DoWork func");
            }

        }

        public void EnableNextButton()
        {
            try{
                NextButton.Enabled = true;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.EnableNextButton func");
            }
        }



        /*******************************************************
       *  Function Name -  FillDataforTab2
       * 
       *  Parameters    - None
       *  Returns       - 0 on success, 1 on error, 2 if no valid file found
       *  
       *  Description   - Fill in folders and files in tab 2 
       ********************************************************/
        public int FillDataforTab2()
        {
            // Runs on the worker thread. For each tab 1 entry it either walks a folder recursively
            // or takes a single file, and hangs a node for every accepted file under nodeTree,
            // creating the folder nodes in between as needed. A RefreshTab2 call is queued after
            // each file, so the outline grows while the scan runs.
            try{
                //Disposing node tree since function may be called again. The tree's lists are
                //changed under a lock on nodeTree, which the main thread takes to read them.
                lock (nodeTree) nodeTree.NodeList.Clear();

                // The root is checked again for each scan, so that GetSelectedItems walks into it.
                nodeTree.State = (int)TreeViewItemState.On;

                // Lists built from an earlier scan are emptied, so that running the scan again
                // does not add to them.
                inputOSTFilesList.Clear();

                inputOLMFilesRootList.Clear();
                TotXMLFilesInOLMCountList.Clear();
                TotFolderCountList.Clear();

                inputListFinRoot.Clear();
                iTotFilesSelected = 0;
                //Initializing Node Parameters

                long nParentID = 102;
                // Counters for the numbers passed to new nodes. 101 is the number nodeTree was
                // built with in ViewDidLoad, and nParentID hands out 102, 103 and onward,
                // advancing once per folder node; file nodes take its current value without
                // advancing it.
                long nPrevCounter = 101;
                long nChildCounter = 0;

                // Tab2StopFlag is checked before each entry and before each file inside a folder.
                // A stop therefore ends the scan after the file being handled, and the nodes built
                // so far are kept.
                foreach (var file in inputList)
                {
                    if (Tab2StopFlag == 1)
                    {
                        break;
                    }

                    // Entries ending in "_D" are folders added by Tab1AddFolderClick. The suffix
                    // is two characters long, so Remove(length - 2) leaves just the folder path.
                    if (file.EndsWith("_D", StringComparison.Ordinal))
                    {
                        int ilen = file.Length;
                        string strdir = file.Remove(ilen - 2);                              //Removed patteren "_D" to get path
                        string ext = "*.*";

                        // EnumerateFiles with AllDirectories yields files one at a time as the
                        // loop asks for them, going into every subfolder. The "*.*" pattern takes
                        // everything, and the extension test below filters it.
                        IEnumerable<string> files = Directory.EnumerateFiles(strdir, ext, SearchOption.AllDirectories); 


                        //Adding root folder
                        Node n = new Node(strdir,strdir," ",nParentID,nPrevCounter,1,0);
                        if (n == null)
                        {
                            var alert2 = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Critical,
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                MessageText="Memory Error",
                                InformativeText="Memory allocation error during dir Tree creation."
                            };
                            alert2.RunModal();
                            Log.WriteErrorLog("FileInfo: " + strdir + " Memory allocation error in VC.FDFT201");
                            return 1;
                        }
                        // The selected folder becomes a direct child of nodeTree and starts
                        // checked.
                        n.Parent = nodeTree;
                        n.State = (int)TreeViewItemState.On;
                        lock (nodeTree) nodeTree.NodeList.Add(n);
                        // nChildCounter now holds the folder node's number and nParentID moves on.
                        // For the first folder, 102 is used and nParentID becomes 103.
                        nChildCounter = nParentID;
                        nParentID++;

                        //Saving childcounter and node of the selected directory
                        long nParentChildCounter = nChildCounter;
                        // The selected folder's node and number are saved, because each file's
                        // path is resolved again from this folder, not from the folder of the
                        // previous file.
                        Node rootDirNode = n;

                        //Iterating over all the files in subdir
                        foreach (var strFilePath in files)
                        {
                            try
                            {
                                // The path is stored in the shared field before the UI call is
                                // queued; the queued call reads the field when it runs.
                                Tab2StatusUpdateStr = strFilePath;
                                BeginInvokeOnMainThread(delegate { Tab2ScanInProgressStatusUpdate(); });

                                if (Tab2StopFlag == 1)
                                {
                                    break;
                                }

                                // A path is kept only if ".odt" or ".ott" occurs in it, compared
                                // without regard to case. Every other file is skipped.
                                int iOdtIndex = strFilePath.LastIndexOf(".odt", StringComparison.OrdinalIgnoreCase);
                                int iOttIndex = strFilePath.LastIndexOf(".ott", StringComparison.OrdinalIgnoreCase);

                                if (iOdtIndex == -1 && iOttIndex == -1)
                                {
                                    continue;
                                }

                                // Empty files are skipped, so they never appear in the tree and do
                                // not count toward iTotFilesSelected.
                                System.IO.FileInfo lObjFileInfo = new System.IO.FileInfo(strFilePath);
                                if (lObjFileInfo.Length <= 0)
                                {
                                    continue;
                                }

                                // FindNode starts from the selected folder's node. When it finds a
                                // match, it replaces foundNode with the deepest folder node
                                // already built on this file's path.
                                Node foundNode = rootDirNode;

                                // Searching if folder exists below the selected folder
                                
                                int foundLevel = 0;
                                // Example with strdir "/u/docs". The first file,
                                // "/u/docs/a/b/c.odt", matches nothing, so found is 0 and folders
                                // a and b are created. A later "/u/docs/a/d/e.odt" matches a at
                                // level 1, so found is 1 and only d is added, under a.
                                int found = FindNode(ref foundNode, strdir, strFilePath, ref foundLevel);
                                Node currUserNode = n;

                                // Gives the folder names between strdir and the file, with the
                                // file name as the last element. A null result means the path
                                // could not be cut at strdir, and the whole scan then ends with 1.
                                string[] subdirtree = getSubDirInfo(strdir, strFilePath);
                                if (subdirtree == null)
                                {
                                    return 1;
                                }

                                // Part of the path already exists. Only the levels from foundLevel
                                // up to the one before the file name are built, each under the one
                                // before it.
                                if (found == 1)
                                {  
                                    //Resetting the Child Counter to the counter of the selected directory
                                    nChildCounter = nParentChildCounter;
                                    // n and currUserNode start at the deepest existing folder. If
                                    // no level is missing, the file goes directly under that
                                    // folder.
                                    n = foundNode;
                                    currUserNode = n;

                                    //Populating the missing levels below the found folder
                                    for (int i = foundLevel ; i < subdirtree.Length-1; i++)
                                    {
                                        // Each new level is built, checked and added to n's list
                                        // under the lock, and then becomes n for the next level.
                                        // nParentID advances once for each level.
                                        currUserNode = new Node(subdirtree[i], subdirtree[i], " ", nParentID, nChildCounter, 1, 0);
                                        if (currUserNode == null)
                                        {
                                            var alert2 = new NSAlert()
                                            {
                                                AlertStyle = NSAlertStyle.Critical,
                                               
                                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                                MessageText="Memory Error",
                                                InformativeText="Memory allocation error during dir 2 Tree creation."
                                            };
                                            alert2.RunModal();
                                            Log.WriteErrorLog("FileInfo1: " + strdir +"FileInfo2: "+ strFilePath + " Memory allocation error in VC.FDFT202");
                                            return 1;
                                        }


                                        currUserNode.State = (int)TreeViewItemState.On;
                                        currUserNode.Parent = n;
                                        lock (nodeTree) n.NodeList.Add(currUserNode);

                                        nChildCounter = nParentID;
                                        nParentID++;
                                        n = currUserNode;
                                    }
                                }
                                else
                                {
                                    //Resetting the Child Counter to the counter of the selected directory
                                    nChildCounter = nParentChildCounter;
                                    // Nothing matched, so every folder level is built from the
                                    // selected folder down. The loop stops at the element equal to
                                    // the file name, so a file lying directly in the selected
                                    // folder gets no new folder nodes and goes under the selected
                                    // folder's node.
                                    n = rootDirNode;
                                    currUserNode = n;

                                    foreach (var subdirInfo in subdirtree)
                                    {
                                        if (subdirInfo == lObjFileInfo.Name)
                                        {
                                            break;
                                        }
                                        currUserNode = new Node(subdirInfo, subdirInfo, " ", nParentID, nChildCounter, 1, 0);
                                        if (currUserNode == null)
                                        {
                                            var alert2 = new NSAlert()
                                            {
                                                AlertStyle = NSAlertStyle.Critical,
                                                
                                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                                InformativeText="Memory allocation error during dir 3 Tree creation.",
                                                MessageText="Memory Error"
                                            };
                                            alert2.RunModal();
                                            Log.WriteErrorLog("FileInfo1: " + strdir + "FileInfo2: " + strFilePath + " Memory allocation error in VC.FDFT203");
                                            return 1;
                                        }

                                        currUserNode.State = (int)TreeViewItemState.On;
                                        currUserNode.Parent = n;
                                        lock (nodeTree) n.NodeList.Add(currUserNode);
                                        nChildCounter = nParentID;
                                        nParentID++;
                                        n = currUserNode;
                                    }
                                }

                                                      
                                 
                                // Set for every accepted file; only the single-file branch adds it
                                // to TotFolderCountList.
                                iTotFoldersCountInOST = 1;

                                string strRelativePath = "";
                                string strSelectedFolderName = "";
                                string strRootDir = strdir;

                                // firstIndex is the last slash of the selected path, so firstIndex
                                // + 1 is where the selected folder's own name begins. The relative
                                // path below is cut at the same index.
                                int firstIndex = strdir.LastIndexOf("/", StringComparison.Ordinal);

                                //This is so in case user has selected a folder name ending with / at end 
                                if (firstIndex == strdir.Length-1) 
                                {
                                    // With a trailing slash, as in "/u/docs/", the slash is
                                    // dropped and the search is repeated, so the name found is
                                    // "docs" and not an empty name.
                                    strRootDir = strdir.Remove(strdir.Length - 1);
                                    firstIndex = strRootDir.LastIndexOf("/",StringComparison.Ordinal);
                                }

                                if (firstIndex != -1)
                                {
                                    //strSelectedFolderName represents the name of the selected folder
                                    strSelectedFolderName = strRootDir.Substring(firstIndex + 1);
                                }
                                // Computes the output subpath that starts at the selected folder's
                                // name. For example, strdir "/u/docs" and file "/u/docs/x/y.odt"
                                // give strSelectedFolderName "docs" and strRelativePath "docs/x". This value is stored
                                // on the node and later becomes the destination subfolder.
                                int secondIndex = strFilePath.LastIndexOf("/", StringComparison.Ordinal);
                                if (secondIndex != -1)
                                {
                                    strRelativePath = strFilePath.Substring(0, secondIndex);
                                    // The selected folder's name starts right after the last
                                    // slash of the selected path, whatever the deeper folders
                                    // are named.
                                    secondIndex = firstIndex + 1;
                                    strRelativePath = strRelativePath.Substring(secondIndex);
                                }

                                // The file node is built from the file's name, its full path and
                                // strRelativePath, and is created checked. Its parent is
                                // currUserNode, the deepest folder built or found above.
                                Node fileNode = new Node(new FileInfo(strFilePath).Name, strFilePath, strRelativePath, nParentID, nChildCounter, (int)TreeViewItemState.On, 0);


                                if (fileNode == null)
                                {
                                    var alert2 = new NSAlert()
                                    {
                                        AlertStyle = NSAlertStyle.Critical,
                                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                                        MessageText="Memory Error",
                                        InformativeText="Memory allocation error during dir4 Tree creation."
                                    };
                                    alert2.RunModal();                                    
                                    Log.WriteErrorLog(" Memory allocation error in VC.FDFT204");
                                    return 1;
                                }

                                // The count rises only for files that actually reach the tree, and
                                // that count is what the final check against zero uses.
                                iTotFilesSelected++;
                                fileNode.State = (int)TreeViewItemState.On;
                                fileNode.Parent = currUserNode;
                                lock (nodeTree) currUserNode.NodeList.Add(fileNode);

                                // A refresh is queued for each file, so the main thread reloads
                                // the outline as nodes arrive.
                                BeginInvokeOnMainThread(delegate { RefreshTab2(); });
                            }
                            
                            catch (Exception x2){

                                // A failure on one file is logged and the loop moves on to the
                                // next file. A return inside the try, however, ends the whole
                                // scan.
                                string strExp2 = string.Format ("{0} exception caught", x2);
                                Log.WriteErrorLog(" " + strExp2 + " in VC.FDFT205");
                            }

                        }
                    }

                    
                    else //Single file selected
                    {
                        // Single-file entry. Its path is shown; the file must then have a .odt or
                        // .ott extension, compared in lower case, and a length above zero.
                        Tab2StatusUpdateStr = file;
                        BeginInvokeOnMainThread(delegate { Tab2ScanInProgressStatusUpdate(); });

                        FileInfo info = new FileInfo(file);

                        if (info.Extension.ToLower() != ".odt" && info.Extension.ToLower() != ".ott")
                        {
                            continue;
                        }

                        if (info.Length <= 0)
                        {
                            continue;
                        }
                        iTotFoldersCountInOST = 1;

                        string strRelativePath = "";

                        // strRelativePath becomes only the parent folder's name. For
                        // "/u/docs/a.odt", the text before the last slash is "/u/docs", and the
                        // text after that part's own last slash is "docs".
                        int firstIndex = file.LastIndexOf("/", StringComparison.Ordinal);

                        if (firstIndex != -1)
                        {
                            //strRelativePath represents the name of the parent folder
                            strRelativePath = file.Substring(0, firstIndex);                          
                            firstIndex = strRelativePath.LastIndexOf("/", StringComparison.Ordinal);

                            if (firstIndex != -1)                               
                            {
                                strRelativePath = strRelativePath.Substring(firstIndex + 1);
                            }
                        }

                        // Single files hang directly under nodeTree. Each is built with the
                        // current nParentID and 101, the number nodeTree was built with, and
                        // nParentID is not advanced.
                        Node fileNode = new Node(file, file, strRelativePath, nParentID, nPrevCounter, (int)TreeViewItemState.On, 0);
                        if (fileNode == null)
                        {
                            var alert2 = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Critical,
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                MessageText="Memory Error",
                                InformativeText="Memory allocation error during files Tree creation."
                            };
                            alert2.RunModal();
                            Log.WriteErrorLog(" Memory allocation error in VC.FDFT206");
                            return 1;
                        }
                        fileNode.State = (int)TreeViewItemState.On;
                        fileNode.Parent = nodeTree;
                        lock (nodeTree) nodeTree.NodeList.Add(fileNode);
                        TotFolderCountList.Add(iTotFoldersCountInOST);

                        // How many files we have selected now
                        iTotFilesSelected++;
                        inputListFinRoot.Add(file);

                        BeginInvokeOnMainThread(delegate { RefreshTab2(); });

                    }

                }
                // A scan that accepted no file, whether it was stopped or ran to the end, returns
                // 2 so that the caller shows the no-file alert.
                if (iTotFilesSelected <= 0)
                {
                    return 2;
                }
                return 0;
            }
            catch(Exception x){
                
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.FDFT207");

                return 1;
            }



        }

        /*******************************************************
        *  Function Name -  getSubDirInfo
        * 
        *  Parameters    - root,files
        *  Returns       - String of Dir list
        *  
        *  Description   - Given the filename and file path the 
        *                  dir. tree below root is returned.
        * 
        ********************************************************/

        public string[] getSubDirInfo(string root, string file)
        {
            // Cuts root and the slash after it off the front of file, then splits the rest on '/'.
            // Root "/u/docs" and file "/u/docs/a/b.odt" give ["a", "b.odt"]. A file shorter than
            // root plus one character makes Remove throw, which is logged and returns null.
            try{

                //Extracting Sub Dir from main list

                string Strtemp = file.Remove(0, root.Length + 1);

                string[] dirtree = Strtemp.Split('/');

                return dirtree;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.getSubDirInfo func");
                return null;
            }
        }

        /*******************************************************
        * 
        *  Function Name -  Tab2UIStatusUpdatePostScan
        *  Description   - update of status display in tab 2 post complete, if stop button is pressed     
        ********************************************************/

        public void Tab2UIStatusUpdatePostScan()
        {
            // Called on the main thread after every scan outcome. The message depends only on
            // Tab2StopFlag, and the tab 2 Stop button stays disabled until BackButtonClick enables
            // it again.
            try{
                if (this.Tab2StopFlag == 1)
                {
                    this.Tab2WaitMessage2.StringValue = "File(s) scanning is aborted";
                }
                else
                {
                    this.Tab2WaitMessage2.StringValue = "File(s) scanning is complete";
                }
                this.Tab2StopButton.Enabled = false;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab2UIStatusUpdatePostScan func");
            }
        }

        /*******************************************************
       *  Function Name -  Tab2ScanInProgressStatusUpdate
       *  Description   - update of  file names during file scan
       ********************************************************/
        public  void Tab2ScanInProgressStatusUpdate()
        {
            try{

                Tab2WaitMessage.StringValue = Tab2StatusUpdateStr;

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /*******************************************************
        *  Function Name -  Tab4EmailStatusUpdate
        *  Description   - update of name of the email being created/ converted
        ********************************************************/
        public void Tab4EmailStatusUpdate()
        {
            // The local strEmail hides the field of the same name, so the sender address stored in
            // that field is not changed here.
            try
            {
                string strEmail = "Mail : ";
                strEmail += Tab4EmailStatusUpdateStr;
                Tab4StatusText3.StringValue = strEmail;

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }

        /*******************************************************
        *  Function Name -  Tab4ItemStatusUpdate
        *  Description   - This function it not needed since application does not display all the items which are created
        ********************************************************/

        public void Tab4ItemStatusUpdate()
        {
        }


        /*******************************************************
        *  Function Name -  Tab4FileStatusUpdate
        *  Description   - update of status display in tab 4
        ********************************************************/

        public  void Tab4FileStatusUpdate()
        {
            // Copies both strings that the export worker writes. The call is queued with
            // BeginInvokeOnMainThread, so it shows whatever the fields hold when it runs.
            try{

                Tab4FileCountStatusText.StringValue = Tab4FilesCountStatusUpdateStr;
                Tab4StatusText.StringValue = Tab4FileStatusUpdateStr;

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }



        /*******************************************************
        *  Function Name -  RefreshTab2
        *  Description   - refresh tab2 post update
        ********************************************************/

        public void RefreshTab2()
        {
            // Reloads the whole outline, then expands only two levels: the root and its direct
            // children.
            try{
                Tab2OutlineView.ReloadData( );


                //Expanding child nodes
                Tab2OutlineView.ExpandItem(nodeTree, false);

                // The children are enumerated under the lock, which keeps the worker, adding nodes
                // under the same lock, from changing the list during the loop.
                if (nodeTree.HasChildren) {
                   lock (nodeTree) {
                        foreach (var node1 in nodeTree.leaf)
                        {
                            Tab2OutlineView.ExpandItem(node1, false);
                        }
                    }
                

                }
            }

            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.RefreshTab2 func");
            }
        }


        /*******************************************************
        *  Function Name -  ShowAllnodes
        * 
        *  Parameters    - node : Root node
        *  Returns       - None
        *  
        *  Description   - Traverses through the whole dir. tree
        ********************************************************/

        public void ShowAllNodes(Node node)
        {
            try{
                if (node.HasChildren && node.Parent != null)
                {

                    foreach (var nodes in node.leaf)
                    {
                        ShowAllNodes(nodes);
                    }
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.ShowAllNodes func");
            }
        }




        /*******************************************************
     *  Function Name -  FindNode
     * 
     *  Parameters    - node      : Node of the selected folder
     *                  root      : Root of tree
     *                  folder    : Path of the file
     *                  foundLevel: Number of sub-dir levels found 
     *  Returns       - 1 if found, otherwise 0
     *  
     *  Description   - Tries to find the path in the current 
     *                  dir. tree. If found it returns the node
     *                  reference (by reference) up to the last 
     *                  level match
     ********************************************************/
        public Int32 FindNode(ref Node node, string root, string folder, ref int foundLevel)
        {
            // The file path minus root and its slash is split as in getSubDirInfo. The last
            // element is the file name, so only the elements before it are looked up.
            try{

               string[] subdirtree = folder.Remove(0, root.Length + 1).Split('/');

               int iStrCmp = 0;

                int i = 0;
                foundLevel = 0;
               Node newNode = null;
                for (i = 0; i < subdirtree.Length -1 ; i++)
                {
                    iStrCmp = 0;
                    // Each level looks among the children of the node found for the previous
                    // level, so the path is matched level by level. A level with no match ends the
                    // walk, and foundLevel keeps the depth reached.
                    node = node.leaf.Find(x => x.Name == subdirtree[i]);
                    // On a miss, node becomes null. newNode therefore keeps the last match, and it
                    // is written back to node only when at least one level matched.
                    if (node == null)
                    {
                        iStrCmp = 0;
                        break;
                    }

                    newNode = node;

                    foundLevel++;
                } 

                if (foundLevel > 0)
              {
                  node = newNode;
                  return 1;
              }
              

              return 0;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.FindNode func");
                return 0;
            }
          }

/*******************************************************
 *  Function Name -  searchFolder
 * 
 *  Parameters    - node      : Tree Node
 *                  folder    : Directory name
 *                  found     : Indicates if search is successful        
 *  Returns       - Node
 *  
 *  Description   - Traverses tree nodes recursively. 
 *                  Returns the node having dir name matching with the name in arg.
 ********************************************************/
        
           public Node searchFolder(Node node, string folder, ref int found)
        {
            
            // Searches depth-first, each node before its children, and returns the first node
            // whose Name equals folder. found is only ever set to 1 and never reset, so callers
            // must pass 0 for the result to be meaningful.
            try{
            if (node == null)
            {
                return null;
            }
            else
            {
                   if (node.Name == folder)
                    {
                        found = 1;
                        return node;
                       
                    }
                    else
                    {

                        if (node.HasChildren)
                        {

                            foreach (var nodes in node.leaf)
                            {
                                //Top to bottom traversal is required 
                                Node fnode = searchFolder(nodes, folder, ref found);

                                if (found == 1)
                                {
                                    return fnode;
                                }
                            }
                        }
                    } 
            }
                return null;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.searchFolder func");
                return null;
            }
        }

        /*******************************************************
        * 
        *  Function Name -  GetSelectedItems
        *
        *  Parameters    - node
        *  Returns       - None
        *  
        *  Description   - Recrusively loop through nodetree and extract name from nodes
        *                  
        ********************************************************/
        public void GetSelectedItems(Node node)
        {
            // Walks the tree from nodeTree and appends each checked file to inputListFin and its
            // relative folder to inputListFinRoot. A node named "Root" only passes the walk on: if
            // it is unchecked or has no children the walk ends, otherwise its children are
            // visited.
            try{

                if (node.Name == "Root"){
                    
                     if(node.State == (int)TreeViewItemState.Off){
                        return;
                    }
                    else if(node.State == (int)TreeViewItemState.On && node.HasChildren != true)
                    {
                        return;
                    }

                }
                else{
                 

                // A node with children that is Off prunes its whole subtree. A node in any state
                // other than On or Off is not added, but its children are still visited.
                if (node.HasChildren)
                {
                    if (node.State == (int)TreeViewItemState.Off)
                    {
                        return;
                    }
                    else if (node.State == (int)TreeViewItemState.On)
                    {
                        // Only file nodes, whose itemFlag is On, are collected. FullName and RootName are
                        // added as a pair, which keeps inputListFin and inputListFinRoot aligned.
                        if (node.itemFlag == (int)TreeViewItemState.On)
                        {
                            inputListFin.Add(node.FullName);
                            inputListFinRoot.Add(node.RootName);
                        }
                    }
                }
                else
                {
                    // A node without children is a leaf. It is added when it is checked and
                    // flagged as a file, and it is never descended into.
                    if (node.State == (int)TreeViewItemState.On)
                    {
                        if (node.itemFlag == (int)TreeViewItemState.On)
                        {
                            inputListFin.Add(node.FullName);
                            inputListFinRoot.Add(node.RootName);                            
                        }
                    }
                    return;
                }
            }

            // Children are visited in the order of node.leaf, and the lists fill in that order.
            if (node.HasChildren)
                {
                    foreach (var nodes in node.leaf)
                    {
                        GetSelectedItems(nodes);
                    }
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.GetSelectedItems func");
            }
        }


        /// <summary>
        /// Collects the trailing run of folder names ending in ".mbox" from the file's directory.
        /// For "/x/A.mbox/B.mbox/f.txt", the directory "/x/A.mbox/B.mbox" gives "B.mbox/", then
        /// "A.mbox/B.mbox/", and the walk stops at "x". The result keeps a trailing slash and is
        /// empty when the parent folder's name does not end in ".mbox".
        /// </summary>
        public string getDestDir(string strPath)
        {
            string strFileDirectory = new FileInfo(strPath).DirectoryName;
            string strToReturn = "";
            while (true){
            int idx = strFileDirectory.LastIndexOf('/');
            string tempStr = strFileDirectory.Substring(idx + 1);
            if(tempStr.EndsWith(".mbox",StringComparison.Ordinal)){
                strToReturn = tempStr + "/" + strToReturn;
                // Remove cuts from the slash to the end, dropping the slash and the name just
                // taken, so the next pass looks at the folder above.
                strFileDirectory = strFileDirectory.Remove(idx, tempStr.Length + 1);
                continue;                   
            }
            break;
        }
        return strToReturn;
    }


        /// <summary>
        /// Called when the export starts, so the close button, which leads to the kill in
        /// ViewWillDisappear, cannot be used while files are written. ShowXButton restores it when
        /// the export ends.
        /// </summary>
        public void HideXButton()
        {
            NSButton CloseButton = View.Window.StandardWindowButton(NSWindowButton.CloseButton);
            CloseButton.Hidden = true;
        }

        public void ShowXButton()
        {
            NSButton CloseButton = View.Window.StandardWindowButton(NSWindowButton.CloseButton);
            CloseButton.Hidden = false;
        }

        //Function to update status for each file
        public void UpdateExportStatus()
        {
            // Rebuilds the report table from scratch on each call. Row i pairs inputListFin[i]
            // with FileConversionFlag[i] and ExportedStatusList[i] for the files started so far,
            // and a row is left out while any of its three entries does not exist yet.
            try{
                
            Tab4DataSourceObj.Tab4TableList.Clear();
            
            for (int i = 0; i < iFileCountForDisplay; i++)
            {
                if(inputListFin.Count >= i+1 && FileConversionFlag.Count >= i+1 && ExportedStatusList.Count >= i+1){
                    Tab4DataSourceObj.Tab4TableList.Add(new Tab4Table(inputListFin[i],FileConversionFlag[i].ToString(), ExportedStatusList[i]));
                }
            }

            // The data source and a new delegate are bound on every call, before ReloadData.
            this.Tab4Table.DataSource = Tab4DataSourceObj;
            this.Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
            this.Tab4Table.ReloadData();
            //Ensure that last converted file is visible
            this.Tab4Table.ScrollRowToVisible(iFileCountForDisplay-1);


            // iFileCount is the number of files whose step has ended, which is one less than
            // iFileCountForDisplay while a file is in progress.
            Tab4FileCount.DoubleValue = iFileCount;
            }
            catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in UpdateExportStatus func");
            }
        }

        //Function to update Progressbar
        public void UpdateProgressBar()
        {
            try{

               // The worker sets FileProgress after each file as the step size times the files
               // started. For example, four files give a step of 25 and a value of 75 after the
               // third.
               Tab4ProgressBar.DoubleValue = FileProgress;

               
            }

            catch(Exception x){
                    string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in UpdateProgressBar func");
            }
        }

        //Function to update IntermediateProgressBar
        public void UpdateIntermediateProgressBar()
        {
            try{
                
                // Shows IntermediateProgress, which initFunc and NextButtonClick reset to 0.
                Tab4ProgressBar.DoubleValue = IntermediateProgress;
               
            }
            catch(Exception x)
            {
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in UpdateIntermediateProgressBar func");

            }
        }




        public void UpdateIntermediateProgressBarLevel2()
        {
        }


        #region snap
        //Function to show exception raised in thread on the main thread
        public void OnExceptionRaisedInThread()
        {
            // Shows strExpString in a critical alert; the field must be set before this call is
            // queued to the main thread.
            var alert2 = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText=strExpString
            };
            alert2.RunModal();
        }


        //Function to update UI when export is over

        public void OnExportComplete()  
        {
            
            // Runs on the main thread once the export worker finishes. The close button and Back
            // come back, and StopButton is retitled, which switches StopButtonClick from stopping
            // the export to opening the log.
            try{
                ShowXButton();            
                BackButton.Enabled = true;
                //Stop button is changed to show report
                StopButton.Title = "Show Report";
                Tab4ProgressBar.DoubleValue = 100;

                NSAlert alert1;

                // StopFlag chooses between the aborted and the completed wording; both name the
                // run folder held in strDestFilePath.
                if (StopFlag == true)
                {
                    alert1 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "ODT file conversion aborted. Please check destination folder "+strDestFilePath,
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText="Conversion Aborted"
                    };
                }

                else
                {
                    alert1 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "ODT file conversion completed successfully. Please check destination folder "+strDestFilePath,
                        Icon = NSImage.ImageNamed(NSImageName.Info),
                        MessageText="Conversion Complete"
                    };
                }

                // "Ok" is added first, so it returns NSAlertButtonReturn.First, which the check
                // below compares against.
                alert1.AddButton("Ok");
                alert1.AddButton("Cancel");

                nint iAlertResult = alert1.RunModal();

                 // Trial users also see the limits notice after the first alert closes, whichever
                 // button they chose.
                 if (strProductType == "1")
                {
                    var alert2 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText="This will convert first 5 files in trial edition. Converted files will contain watermark text. Purchase licensed edition for converting all data without watermark.",
                        
                        Icon = NSImage.ImageNamed(NSImageName.Info),
                        MessageText="Trial version"
                    };
                    alert2.RunModal();
                }

                
                // Choosing "Ok", the first button, opens the log file.
                if (iAlertResult == (int)NSAlertButtonReturn.First)
                {

                    // This path matches the folder created in initFunc. If the log cannot be
                    // opened, the failure is logged and the run folder is still opened below.
                    String strLogFilePathToOpen = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    strLogFilePathToOpen = strLogFilePathToOpen + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/" + "SavingLog.txt";


                    try
                    {
                        System.Diagnostics.Process.Start(strLogFilePathToOpen);
                    }
                    catch (Exception x2)
                    {
                        string strExp2 = string.Format ("{0} exception caught", x2);
                        Log.WriteErrorLog(" " + strExp2 + " in OEC01");
                    }
                }
                
                // Opening destination folder                 
                System.Diagnostics.Process.Start(strDestFilePathForDisplay);
             }
            catch(Exception x1){
                string strExp1 = string.Format ("{0} exception caught", x1);
                Log.WriteErrorLog(" " + strExp1 + " in OEC02");
            }
        }
  



        //Function to change tab 4 button when export is over but failed
        public void OnExportCompleteInCaseOfError()
        {
            
            try{

            
            // The same UI reset as OnExportComplete, for an export that ended through an error.
            // The alert wording is fixed and does not depend on StopFlag.
            ShowXButton();
            BackButton.Enabled = true;
            StopButton.Title = "Show Report";
            Tab4ProgressBar.DoubleValue = 100;

            var alert1 = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                InformativeText="ODT file conversion is not complete due to some error. Please check destination folder " + strDestFilePath,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText="Aborted"
            };
            

                alert1.AddButton("Ok");
                alert1.AddButton("Cancel");

                nint iAlertResult = alert1.RunModal();

                 if (strProductType == "1")
                {
                    var alert2 = new NSAlert()
                    {
                        Icon = NSImage.ImageNamed(NSImageName.Info),
                        AlertStyle = NSAlertStyle.Informational,
                        MessageText="Trial version",
                        InformativeText="This will convert first 5 files in trial edition. Converted files will contain watermark text. Purchase licensed edition for converting all data without watermark."
                    };
                    alert2.RunModal();
                }

              
                    if (iAlertResult == (int)NSAlertButtonReturn.First)
                    {
                        String strLogFilePathToOpen = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        strLogFilePathToOpen = strLogFilePathToOpen + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/" + "SavingLog.txt";

                        try
                        {
                            System.Diagnostics.Process.Start(strLogFilePathToOpen);
                        }
                        catch (Exception x2)
                        {
                            string strExp2 = string.Format ("{0} exception caught", x2);
                            Log.WriteErrorLog(" " + strExp2 + " OECICOE01");
                        }
                    }     

                    System.Diagnostics.Process.Start(strDestFilePathForDisplay);
                    // Besides the run folder, the chosen destination folder is also opened through
                    // the open command.
                    System.Diagnostics.Process.Start("open",strDestFilePathTab3);
            }
             
            catch(Exception x1){
                string strExp1 = string.Format ("{0} exception caught", x1);
                Log.WriteErrorLog(" " + strExp1 + " in OECICOE02");
            }

        }
        

        #endregion

        public void GetSelectedExportType()
        {
            // Maps the popup's title to an ExportType value. The titles must match the items added
            // in ViewWillAppear; an unknown title leaves iExportType as it was.
            switch (PopupExportType.SelectedItem.Title)
            {
                case "PST":

                    iExportType = (int)ExportType.PST;
                    break;

                case "MSG":

                    iExportType = (int)ExportType.MSG;
                    break;

                case "EML":

                    iExportType = (int)ExportType.EML;
                    break;

                case "HTML":

                    iExportType = (int)ExportType.HTML;
                    break;

                case "MHT":

                    iExportType = (int)ExportType.MHT;
                    break;

                case "PDF":

                    iExportType = (int)ExportType.PDF;
                    break;

                case "DOC":

                    iExportType = (int)ExportType.DOC;
                    break;

                case "DOCX":

                    iExportType = (int)ExportType.DOCX;
                    break;

                case "TXT":

                    iExportType = (int)ExportType.TXT;
                    break;

                case "RTF":

                    iExportType = (int)ExportType.RTF;
                    break;

                case "XPS":

                    iExportType = (int)ExportType.XPS;
                    break;

                case "OXPS":

                    iExportType = (int)ExportType.OXPS;
                    break;

                case "EMF":

                    iExportType = (int)ExportType.EMF;
                    break;

                case "EPUB":
                    iExportType = (int)ExportType.EPUB;
                    break;

                case "JPG":

                    iExportType = (int)ExportType.JPG;
                    break;

                case "GIF":

                    iExportType = (int)ExportType.GIF;
                    break;

                case "BMP":

                    iExportType =(int)ExportType.BMP;
                    break;

                case "PNG":

                    iExportType =(int)ExportType.PNG;
                    break;

                case "TIFF":

                    iExportType = (int)ExportType.TIFF;
                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// The inverse of GetSelectedExportType. The worker logs the result and lower-cases it for
        /// output extensions, so PDF writes ".pdf" and OXPS writes ".oxps". An unknown value gives
        /// a single space.
        /// </summary>
        public string GetExportTypeString(int ExportType){
            string strType =" ";
            switch(ExportType){
                case (int)MacMBoxExport.ExportType.PST:
                    strType = "PST";
                    break;
                case (int)MacMBoxExport.ExportType.MSG:
                    strType = "MSG";
                    break;
                case (int)MacMBoxExport.ExportType.EML:
                    strType = "EML";
                    break;
                case (int)MacMBoxExport.ExportType.HTML:
                    strType = "HTML";
                    break;
                case (int)MacMBoxExport.ExportType.MHT:
                    strType = "MHT";
                    break;
                case (int)MacMBoxExport.ExportType.PDF:
                    strType = "PDF";
                    break;
                case (int)MacMBoxExport.ExportType.DOC:
                    strType = "DOC";
                    break;
                case (int)MacMBoxExport.ExportType.DOCX:
                    strType = "DOCX";
                    break;
                case (int)MacMBoxExport.ExportType.TXT:
                    strType = "TXT";
                    break;
                case (int)MacMBoxExport.ExportType.RTF:
                    strType = "RTF";
                    break;
                case (int)MacMBoxExport.ExportType.XPS:
                    strType = "XPS";
                    break;
                case (int)MacMBoxExport.ExportType.OXPS:
                    strType = "OXPS";
                    break;
                case (int)MacMBoxExport.ExportType.EMF:
                    strType = "EMF";
                    break;
                case (int)MacMBoxExport.ExportType.EPUB:
                    strType = "EPUB";
                    break;
                case (int)MacMBoxExport.ExportType.JPG:
                    strType = "JPG";
                    break;
                case (int)MacMBoxExport.ExportType.GIF:
                    strType = "GIF";
                    break;
                case (int)MacMBoxExport.ExportType.BMP:
                    strType="BMP";
                    break;
                case (int)MacMBoxExport.ExportType.PNG:
                    strType = "PNG";
                    break;
                case (int)MacMBoxExport.ExportType.TIFF:
                    strType = "TIFF";
                    break;
                default:
                    break;

            }
            return strType;
        }


        /// <summary>
        /// The spinner is made visible here; Tab2StopBusyCursor stops its animation but does not
        /// hide it again.
        /// </summary>
        public void Tab2ShowBusyCursor()
        {
            Tab2WaitCursor.Hidden = false;
            Tab2WaitCursor.StartAnimation(this);
        }

        public void Tab2StopBusyCursor()
        {
            Tab2WaitCursor.StopAnimation(this);
        }



        // Function to show the progress bar prior to the calculation of preview file     
        public void ShowFirstProgressBar()
        {

            FirstProgressBar.Hidden = false;
            FirstProgressBar.StartAnimation(this);

        }

        // Function to hide the progress bar, post calculation of preview file     
        public void HideFirstProgressBar()
        {
            FirstProgressBar.StopAnimation(this);
            FirstProgressBar.Hidden = true;
        }

        public void ThreadInitialization()
        {
            // Called at the start of each export, on the worker thread. It empties the per-file
            // lists so that index 0 is the first file of this run, then queues a status refresh
            // with both strings blank.
            try{

                iFileCount = 0;
                iFileCountForDisplay = 0;

                //Clearing File Count Data Structure
                TotFilesCountList.Clear();

                //Clearing Output file existence
                FileConversionFlag.Clear();

                //Clearing Contact list data structure
                TotContactCountList.Clear();

                //Clearing Calendar list data strutcture
                TotCalendarCountList.Clear();

                //Clearing Other List data structure
                TotOtherCountList.Clear();
                //Clearing Total exported list
                TotExportedCountList.Clear();

                //Initilizing Export status
                ExportedStatusList.Clear();


                 Tab4FilesCountStatusUpdateStr = "";

                 Tab4FileStatusUpdateStr = "";

                BeginInvokeOnMainThread(delegate { Tab4FileStatusUpdate(); });



            }

            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.TI01");
            }
        }

        public void EnableTab4BackButton()
        {
            BackButton.Enabled = true;
            //Stop button needs to be visible to show export report after export completion.
            StopButton.Enabled = false;
        }

        public void MboxErrorAlert()
        {
            try{

                var alert4 = new NSAlert()
                {

                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText="Error in creating mbox file."
                };
                alert4.RunModal();

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.MEA01");
            }
        }
       public string[] getSubDirInfo(string dir)
        {
            try{
                // Splits on '/' only. A leading slash gives an empty first element, so "/a/b"
                // yields ["", "a", "b"].
                string[] dirtree_node_parameters = dir.Split('/');
                return dirtree_node_parameters;
            }
            catch(Exception x){
               string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.GSDI01");
                return null;
            }
        }

        private void bkThreadTab4Next_DoWork(object sender, DoWorkEventArgs eArgs)
        {


           // Runs the export on the BackgroundWorker thread started from tab 3. A log header with
           // the start time is written first, in its own try, so a log failure does not stop the
           // export.
           try
            {
                Log.WriteLog("\n\n");
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("Start Date & Time : " + DateTime.Now.ToString());
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("\n");
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread01");
            }
            
            // If an exception escapes everything below, the catch at the end still queues
            // OnExportComplete.
            try
            {
                //Export type for log file 
                string strExportType = GetExportTypeString(iExportType);

                // The type name is worked out once per run and is also the output extension, in
                // lower case.
                Log.WriteLog("Saving Type : " + strExportType);
                Log.WriteLog("\n");
                // The per-file lists and counters are reset before the loop, because every row is
                // later addressed by iFileCount starting from zero.
                ThreadInitialization();
               
                try
                {
                    // iItemCounter indexes inputListFinRoot. It advances once per file on every
                    // path through the loop, which keeps it level with the file's position in
                    // inputListFin.
                    int iItemCounter = 0;
                    if (inputListFin.Count <= 0)
                    {
                        return;
                    }

                    // The step is a fraction, so the bar moves with every file even when more
                    // than 100 are exported.
                    ProgressValue = 100.0 / inputListFin.Count;

                    //Counter of converted files
                    iTotFilesConverted = 0;

                    DateTime now = DateTime.Now;
                    // The date in a fixed pattern with no slashes, whatever the machine's locale.
                    // It names the PST file and its display name here, and the run folder in
                    // NextButtonClick.
                    string date = now.ToString("yyyy-MM-dd h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

                    // The run folder is saved here because strDestFilePath is set back to it at
                    // the start of each file.
                    string strTempDesPath = strDestFilePath;

                    // For PST, one store is created for the whole run. account is the folder the
                    // next message goes into, while foundAccount stays the store's root, so each
                    // file starts its folder walk from the top.
                    Aspose.Email.Storage.Pst.FolderInfo account = null;
                    Aspose.Email.Storage.Pst.FolderInfo foundAccount = null;
                    Aspose.Email.Storage.Pst.PersonalStorage personalstore = null;

                    if (iExportType == (int)ExportType.PST)
                    {

                        try
                        {
                            // This call and the one in NextButtonClick both make the run folder;
                            // CreateDirectory does nothing when the folder already exists.
                            Directory.CreateDirectory(strTempDesPath);
                        }
                        catch(Exception x){
                            string strExp1 = string.Format ("{0} exception caught", x);
                            Log.WriteErrorLog(" " + strExp1 + " in VC.Thread02");
                        }
                        // The PST is named by date. If that name exists, a counter is appended.
                        // For example, TalsaTix_<date>.pst becomes TalsaTix_<date>_1.pst, then _2.
                        string strPSTPath = strTempDesPath + "/TalsaTix_" + date + ".pst";
                        int iCounter = 1; 
                        
                        while (File.Exists(strPSTPath))
                        {
                            strPSTPath = strDestFilePath + "/TalsaTix_" + date + "_" +iCounter+ ".pst";
                            iCounter++;
                        } 
                        try
                        {
                            // A Unicode PST is created at the unique path and given its display
                            // name. If this fails, the error completion is queued and the worker
                            // ends, since no message could be stored.
                            personalstore = Aspose.Email.Storage.Pst.PersonalStorage.Create(strPSTPath, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);

                            account = personalstore.RootFolder;
                            foundAccount = account;
                            personalstore.Store.ChangeDisplayName("TalsaTix_" + date);

                        }
                        catch(Exception x){
                            string strExp1 = string.Format ("{0} exception caught", x);
                            Log.WriteErrorLog(" " + strExp1 + " in VC.Thread03");
                            this.BeginInvokeOnMainThread(delegate { OnExportCompleteInCaseOfError(); });
                            return;
                        }

                    }

                    foreach (var strFile in inputListFin)
                    {
                        try
                        {
                        // Both stop conditions are checked before a file starts: the Stop button,
                        // and in the trial, five files already converted. Only outputs that were
                        // found on disk count toward those five.
                        if (StopFlag == true)
                        {
                            break;
                        }

                        if (strProductType == "1" && iTotFilesConverted >= 5)
                        {
                            break;
                        }

                        strDestFilePath = strTempDesPath;

                        //Update file count to display
                        iFileCountForDisplay++;

                        //Inserting exported status each time a file is exported.
                        ExportedStatusList.Insert(iFileCount, "in progress");
                        // The file's two rows are created at iFileCount, which equals each list's
                        // length at this point, so Insert appends. The later writes by index
                        // depend on these rows existing.
                        FileConversionFlag.Insert(iFileCount, " ");

                        Tab4FilesCountStatusUpdateStr = iFileCountForDisplay.ToString();
                        Tab4FilesCountStatusUpdateStr +=  "/";
                        Tab4FilesCountStatusUpdateStr += inputListFin.Count.ToString();

                        Tab4FileStatusUpdateStr = strFile;

                        BeginInvokeOnMainThread(delegate { Tab4FileStatusUpdate(); });

                        // Queued so that the table shows the new "in progress" row before the
                        // conversion starts.
                        BeginInvokeOnMainThread(delegate { UpdateExportStatus(); });

                        FileInfo sfile = new FileInfo(strFile);
                        string strInputFileName = sfile.Name;
                        string strFileExtension = sfile.Extension;
                        // The extension is cut off the file name: "report.odt" gives "report".
                        // That base names the output file and, for PST, MSG and EML, also becomes
                        // the message subject.
                        string strDestFileName = strInputFileName.Remove(strInputFileName.Length - strFileExtension.Length, strFileExtension.Length);
                        string strTempFileName ="";
                        string strDestFile = "";
                        string strDestFilePath1 = strDestFilePath;


                        
                        /*
                         * Filename and path obtained from inputListFin.
                         * inputListFin contains all files that user has eventually selected for conversion.
                         * 
                         * Output dir is obtained using inputListFinRoot, which holds the relative
                         * folder path of each selected file.
                         */
                        strTempFileName = inputListFinRoot[iItemCounter];

                        // Output folder = run folder + the file's relative folder. For example,
                        // run folder "<dest>/<date>" and relative path "docs/x" give
                        // "<dest>/<date>/docs/x".
                        strDestFilePath1 = strDestFilePath1 + "/" + strTempFileName;


                        if (iExportType == (int)ExportType.PST)
                        {

                            account = foundAccount;

                            try
                            {
                                Directory.CreateDirectory(strDestFilePath1);
                            }
                            catch(Exception x){
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread04");
                            }

                         }
                        else
                        {
                                           try
                                        {
                                                Directory.CreateDirectory(strDestFilePath1);
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                            Log.WriteErrorLog(" " + strExp1 + " in VC.Thread04");
                                        }

                                        // If the folder could not be made, the file is skipped.
                                        // Its rows stay at "in progress" and " ", and both
                                        // counters advance so that the next file's rows and
                                        // relative path line up.
                                        if (Directory.Exists(strDestFilePath1) == false)
                                        {


                                            iFileCount++;
                                            iItemCounter = iItemCounter + 1;
                                            continue;
                                        }
                            }



                        try {
                            // The target is folder/name.ext; if that is taken, name_1.ext,
                            // name_2.ext and so on are tried until a free name is found. The PST
                            // branch below does not write to this path.
                            strDestFile = strDestFilePath1 +"/" + strDestFileName +"." +strExportType.ToLower();
                            //Resolving file overwrite
                            int iFileOverwriteCounter = 1;
                            while(File.Exists(strDestFile) == true){
                                strDestFile = strDestFilePath1 +"/"+ strDestFileName + "_" + iFileOverwriteCounter + "." +strExportType.ToLower();
                                iFileOverwriteCounter++;

                            }

                            }


                            catch(Exception x){
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread05");
                            }


                        //Creating the PST sub folders from the relative folder path of the file
                    
                        var level = 0;
                        
                        
                        // strTempDirRef is consumed from the front, one folder name per pass.
                        string strTempDirRef = strTempFileName; 
                        
                            // For PST, the relative path becomes nested PST folders below the
                            // root, reusing folders that already exist. For "docs/x", "docs" is
                            // found or added under the root, then "x" under "docs", and account
                            // ends at "x".
                            if (iExportType == (int)ExportType.PST)
                            {
                                try{
                                    while (level != -1)
                                    {
                                        level = strTempDirRef.IndexOf('/');
                                        if (level != -1)
                                        {
                                            string tempDir = strTempDirRef.Substring(0, level);
                                            // A null result from GetSubFolder means no folder of
                                            // that name exists yet, so it is added.
                                            var myAccount = account.GetSubFolder(tempDir, true);
                                            if (myAccount == null)
                                            {
                                                account = account.AddSubFolder(tempDir);
                                            }
                                            else
                                            {
                                                account = myAccount;
                                            }
                                            strTempDirRef = strTempDirRef.Remove(0, level + 1);
                                        }
                                        else
                                        {
                                            // The last element is found or added, and the walk
                                            // stops either way.
                                            var myAccount = account.GetSubFolder(strTempDirRef, true);
                                            if (myAccount == null)
                                            {
                                                account = account.AddSubFolder(strTempDirRef);
                                            }
                                            else
                                            {
                                                account = myAccount;
                                                break;
                                            }
                                            break;
                                        }

                                    }
                                }
                                catch(Exception x){

                                    string strExp1 = string.Format ("{0} exception caught", x);
                                     Log.WriteErrorLog(" " + strExp1 + " in VC.Thread06");
                                    // A PST folder failure skips the file in the same way as a
                                    // missing output folder: its rows keep their starting values
                                    // and both counters advance.
                                    iFileCount++;
                                    iItemCounter = iItemCounter + 1;
                                    continue;
                                }

                            }

                        try
                        {

                            if (iExportType == (int)ExportType.PST)
                            {
                                // strTempPSTPath is set only once the intermediate .msg path is
                                // chosen, and the existence of that file later decides this file's
                                // result.
                                string strTempPSTPath = "";
                                try{
                                    string desc = "";
                                    try{
                                        // The ODT is first saved as RTF next to the output, under
                                        // a free name such as report.rtf or report_1.rtf, because
                                        // the message body is set from RTF text.
                                        desc = strDestFilePath1 + "/" + strDestFileName + ".rtf";
                                        int attempt2 = 1;
                                        while (File.Exists(desc))
                                        {
                                            desc = strDestFilePath1 + "/" + strDestFileName + "_" + attempt2 + ".rtf";
                                            attempt2++;
                                        }
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread07");
                                    }
                                    var loadDocument = new Aspose.Words.Document(strFile);
                                        loadDocument.Save(desc, Aspose.Words.SaveFormat.Rtf);
                    
                                        if (File.Exists(desc))
                                        {
                                            StreamReader sr = new StreamReader(desc, Encoding.UTF8);
                                            string strBodyRtf = sr.ReadToEnd();
                                            sr.Close();
                                            // Sample.msg is opened by a relative path, so it is
                                            // looked up from the process's current directory. It
                                            // serves as the template whose body and subject are
                                            // replaced.
                                            var message = Aspose.Email.Mapi.MapiMessage.FromFile("Sample.msg");

                                            message.BodyRtf = strBodyRtf;
                                            message.Subject = strDestFileName;
                                            message.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                                            // The intermediate message is named by the file's
                                            // position in the run, for example 3.msg for the third
                                            // file, and placed in the output folder.
                                            var FinalMessageFile = strDestFilePath1 + "/"+iFileCountForDisplay + ".msg";
                                            strTempPSTPath = FinalMessageFile;
                                            message.Save(FinalMessageFile);
                                            if (File.Exists(FinalMessageFile))
                                            {
                                                // The message is loaded back as a MailMessage to set
                                                // its date and sender, then converted to MAPI again
                                                // and added to the PST folder chosen above.
                                                var mailMessage = MailMessage.Load(FinalMessageFile);
                                                mailMessage.Date = DateTime.Now;
                                                try
                                                {
                                                    // strEmail comes from NextButtonClick. If setting it
                                                    // as the sender throws, the fixed address is used
                                                    // instead.
                                                    mailMessage.From = strEmail;
                                                }
                                                catch(Exception x)
                                                {
                                                    string strExp1 = string.Format ("{0} exception caught", x);
                                                    Log.WriteErrorLog(" " + strExp1 + " in VC.Thread1301");
                                                    mailMessage.From = "noreply@sender.example";
                                                }
                                                var mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage);
                                                account.AddMessage(mapiMessage);
                                            }
                                            try{
                                            File.Delete(desc);
                                            }
                                            catch(Exception x){
                                                string strExp1 = string.Format ("{0} exception caught", x);
                                                 Log.WriteErrorLog(" " + strExp1 + " in VC.Thread08");
                                            }

                                    }
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                     Log.WriteErrorLog(" " + strExp1 + " in VC.Thread09");
                                }

                             
                            // For PST, success is judged by whether the intermediate .msg exists.
                            if (File.Exists(strTempPSTPath))
                                    {
                                        try{
                                        FileConversionFlag[iFileCount] = "Yes";
                                        iTotFilesConverted++;
                                        }
                                        catch(Exception x){
                                             string strExp1 = string.Format ("{0} exception caught", x);
                                            Log.WriteErrorLog(" " + strExp1 + " in VC.Thread10");
                                        }

                                    }
                                    else
                                    {
                                        try{
                                        FileConversionFlag[iFileCount] = "No";
                                        ExportedStatusList[iFileCount] = "Failed";
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                         Log.WriteErrorLog(" " + strExp1 + " in VC.Thread11");
                                        }

                                    }
                                try{
                                    // The intermediate .msg is deleted whether or not the file
                                    // succeeded. With the RTF already gone, this can leave the
                                    // output folder empty for the loop below.
                                    File.Delete(strTempPSTPath);
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                    Log.WriteErrorLog(" " + strExp1 + " in VC.Thread12");
                                }
                                // Directory.Delete without recursion removes only an empty
                                // folder, so the per-file folder made for the PST run, and each
                                // folder above it that the run left empty, are removed only
                                // after their temporary files are gone.
                                for (string strDir = strDestFilePath1; Directory.Exists(strDir) && strDir.Length > strTempDesPath.Length && Directory.GetFileSystemEntries(strDir).Length == 0; strDir = Path.GetDirectoryName(strDir))
                                {
                                    Directory.Delete(strDir); 
                                }

                            }





                            // MSG follows the PST steps up to the intermediate .msg, then saves
                            // the message as a Unicode MSG at strDestFile and deletes both
                            // temporary files.
                            if (iExportType == (int)ExportType.MSG)
                            {
                                try{
                                    string desc = "";
                                    try{
                                        desc = strDestFilePath1 + "/" + strDestFileName + ".rtf";
                                        int attempt2 = 1;
                                        while (File.Exists(desc))
                                        {
                                            desc = strDestFilePath1 + "/" + strDestFileName + "_" + attempt2 + ".rtf";
                                            attempt2++;
                                        }
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread13");
                                    }
                                    var loadDocument = new Aspose.Words.Document(strFile);
                                    loadDocument.Save(desc, Aspose.Words.SaveFormat.Rtf);

                                    if (File.Exists(desc))
                                    {
                                        StreamReader sr = new StreamReader(desc, Encoding.UTF8);
                                        var message = Aspose.Email.Mapi.MapiMessage.FromFile("Sample.msg");
                                        message.BodyRtf = sr.ReadToEnd();
                                        message.Subject = strDestFileName;
                                        message.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                                        // The reader is closed only after the body text has been
                                        // read into the message.
                                        sr.Close();

                                        var FinalMessageFile = strDestFilePath1 + "/" + iFileCountForDisplay + ".msg";
                                        message.Save(FinalMessageFile);
                                        if (File.Exists(FinalMessageFile))
                                        {
                                            var mailMessage = MailMessage.Load(FinalMessageFile);
                                            mailMessage.Date = DateTime.Now;
                                            try
                                            {
                                                mailMessage.From = strEmail;
                                            }
                                            catch(Exception x)
                                            {
                                                string strExp1 = string.Format ("{0} exception caught", x);
                                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread1301");
                                                mailMessage.From = "noreply@sender.example";
                                            }
                                            mailMessage.Save(strDestFile, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                                        }
                                        try{
                                        File.Delete(desc);
                                        File.Delete(FinalMessageFile);
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                            Log.WriteErrorLog(" " + strExp1 + " in VC.Thread14");
                                        }
                                    }

                                } 
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread15");
                                }

                                // For MSG, success means the final .msg exists at strDestFile.
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread16");
                                    }

                                }
                                else{
                                    try{
                                    FileConversionFlag[iFileCount] = "No";
                                    ExportedStatusList[iFileCount] = "Failed";
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread17");
                                    }

                                }
                                
                            }


                        // EML repeats the MSG steps but saves with the EML options, and success
                        // means the .eml exists at strDestFile.
                        if (iExportType == (int)ExportType.EML)
                        {
                                try{
                                    string desc = "";
                                    try{
                                        desc = strDestFilePath1 + "/" + strDestFileName + ".rtf";
                                        int attempt2 = 1;
                                        while (File.Exists(desc))
                                        {
                                            desc = strDestFilePath1 + "/" + strDestFileName + "_" + attempt2 + ".rtf";
                                            attempt2++;
                                        }
                                    }

                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread18");
                                    }
                                    var loadDocument = new Aspose.Words.Document(strFile);
                                    loadDocument.Save(desc, Aspose.Words.SaveFormat.Rtf);

                                    if (File.Exists(desc))
                                    {
                                        StreamReader sr = new StreamReader(desc, Encoding.UTF8);
                                        var message = Aspose.Email.Mapi.MapiMessage.FromFile("Sample.msg");
                                        message.BodyRtf = sr.ReadToEnd();
                                        message.Subject = strDestFileName;
                                        message.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                                        sr.Close();
                                        var FinalMessageFile = strDestFilePath1 + "/" + iFileCountForDisplay + ".msg";
                                        message.Save(FinalMessageFile);
                                        if (File.Exists(FinalMessageFile))
                                        {
                                            var mailMessage = MailMessage.Load(FinalMessageFile);
                                            mailMessage.Date = DateTime.Now;
                                            try
                                            {
                                                mailMessage.From = strEmail;
                                            }
                                            catch(Exception x)
                                            {
                                                string strExp1 = string.Format ("{0} exception caught", x);
                                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread1301");
                                                mailMessage.From = "noreply@sender.example";
                                            }
                                            mailMessage.Save(strDestFile, Aspose.Email.SaveOptions.DefaultEml);
                                        }
                                        try{
                                        File.Delete(desc);
                                        File.Delete(FinalMessageFile);
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                             Log.WriteErrorLog(" " + strExp1 + " in VC.Thread19");
                                        }
                                    }

                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread20");
                                }
                            if (File.Exists(strDestFile))
                                    {
                                        try{
                                        FileConversionFlag[iFileCount] = "Yes";
                                        iTotFilesConverted++;
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                             Log.WriteErrorLog(" " + strExp1 + " in VC.Thread21");
                                        }

                                    }
                                    else
                                    {
                                        try{
                                        FileConversionFlag[iFileCount] = "No";
                                        ExportedStatusList[iFileCount] = "Failed";
                                        }
                                        catch(Exception x){
                                            string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread22");
                                        }

                                    }
                                
                        }



                        // The remaining formats load the ODT with Aspose.Words and save it
                        // straight to strDestFile in the matching SaveFormat. In the trial, the
                        // watermark is added to the loaded copy first, so the source file is left
                        // unchanged.
                        if (iExportType == (int)ExportType.HTML)
                        {

                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);
                                             
                              //Applying watermark in trial edition
                               if(strProductType == "1"){
                                  InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                              }

                              loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Html);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread23");
                            }
                            
                            // The result depends only on whether the output file exists
                            // afterwards. An exception inside the conversion is logged, and then
                            // shows up here as "No" and "Failed".
                            if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }

                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread24");
                                    }

                                }
                            else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread25");
                                }

                            }
                                
                        }
                        if (iExportType == (int)ExportType.MHT)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);
                            // MHT is written as MHTML, a single-file web archive, through
                            // SaveFormat.Mhtml.
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Mhtml);
                            }
                            catch(Exception x){
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread26");
                            }
                            
                            if (File.Exists(strDestFile))
                                {

                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread27");
                                    }

                                }
                            else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }

                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread28");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.PDF)
			            {
                            try{
                                                        var loadDocument = new Aspose.Words.Document(strFile);
                                                        //Applying watermark in trial edition
                                                        if(strProductType == "1"){
                                                            InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                                                        }

                                                        loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Pdf);
                                    }
                                    catch(Exception x)
                                    {
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread29");
                                    }
                                                if (File.Exists(strDestFile))
                                                {
                                                    try{
                                                    FileConversionFlag[iFileCount] = "Yes";
                                                    iTotFilesConverted++;
                                                    }
                                                    catch(Exception x){
                                                        string strExp1 = string.Format ("{0} exception caught", x);
                                                         Log.WriteErrorLog(" " + strExp1 + " in VC.Thread30");
                                                    }

                                                }
                                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                     string strExp1 = string.Format ("{0} exception caught", x);
                                    Log.WriteErrorLog(" " + strExp1 + " in VC.Threa31");
                                }
                            }
                        
			            }

                        if (iExportType == (int)ExportType.DOC)
			            {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                                    
                                                
                             loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Doc);
                            }

                            catch(Exception x){
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread32");
                            }

                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                         Log.WriteErrorLog(" " + strExp1 + " in VC.Thread33");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread34");
                                }
                            }
                        
			            }

                        if (iExportType == (int)ExportType.DOCX)
			            {
                            try{

                            var loadDocument = new Aspose.Words.Document(strFile);
                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }

                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Docx);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread35");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread36");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread37");
                                }
                            }
                        
			            }

                        if (iExportType == (int)ExportType.TXT)
			            {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);
                                    
                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            // SaveFormat.Text writes only the document's text, so layout and
                            // images are not carried into the .txt file.
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Text);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread38");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread39");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread40");
                                }
                            }
                        
			            }

                        if (iExportType == (int)ExportType.RTF)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);
                                    
                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Rtf);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread41");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread42");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread43");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.XPS)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Xps);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread44");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread45");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread46");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.OXPS)
			            {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);                         
                            
                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            // OXPS uses SaveFormat.OpenXps; the ".oxps" extension comes from the
                            // popup title through GetExportTypeString.
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.OpenXps);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread47");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread48");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread49");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.EMF)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Emf);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread50");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread51");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread52");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.EPUB)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Epub);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread53");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread54");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread55");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.JPG)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            // The SaveFormat is Jpeg, while the file name ends in ".jpg", because
                            // the extension comes from the popup title and not from the
                            // SaveFormat.
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Jpeg);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread56");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread57");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread58");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.GIF)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Gif);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread59");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread60");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread61");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.BMP)
                        {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Bmp);
                            }

                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread62");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread63");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }

                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread64");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.PNG)
                        {                        
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Png);
                            }
                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread65");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }

                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread66");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }

                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread67");
                                }
                            }
                        
                        }

                        if (iExportType == (int)ExportType.TIFF)
			            {
                            try{
                            var loadDocument = new Aspose.Words.Document(strFile);

                            //Applying watermark in trial edition
                            if(strProductType == "1"){
                                InsertWatermarkText(loadDocument, "www.trial-watermark.example");
                            }
                            // The ".tiff" extension likewise comes from the title "TIFF".
                            loadDocument.Save(strDestFile,Aspose.Words.SaveFormat.Tiff);
                            }

                            catch(Exception x)
                            {
                                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Threa68");
                            }
                                if (File.Exists(strDestFile))
                                {
                                    try{
                                    FileConversionFlag[iFileCount] = "Yes";
                                    iTotFilesConverted++;
                                    }
                                    catch(Exception x){
                                        string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread69");
                                    }

                                }
                                else
                            {
                                try{
                                FileConversionFlag[iFileCount] = "No";
                                ExportedStatusList[iFileCount] = "Failed";
                                }
                                catch(Exception x){
                                    string strExp1 = string.Format ("{0} exception caught", x);
                                        Log.WriteErrorLog(" " + strExp1 + " in VC.Thread70");
                                }
                            }

                        }

                        // Queued after the file's result is recorded, so the row shows Yes or No.
                        // The status word is set just below and appears at the next refresh.
                        BeginInvokeOnMainThread(delegate { UpdateExportStatus(); });

                        // FileProgress is the share of files started: ProgressValue times
                        // iFileCountForDisplay, which reaches 100 after the last file of a full
                        // run.
                        FileProgress = ProgressValue * iFileCountForDisplay;

                    }
                    catch(Exception x){
                        string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread71");
                    }

                      // Below code is to write in log
                      if (StopFlag == true)
                        {
                            // The status word is chosen here from StopFlag alone. The file's Yes
                            // or No result stays in FileConversionFlag and is written to the log
                            // below.
                            ExportedStatusList[iFileCount] = "aborted";
                        }
                        else
                            {
                                ExportedStatusList[iFileCount] = "Complete";
                            }

                        
                        BeginInvokeOnMainThread(delegate { UpdateProgressBar(); });
                        Log.WriteLog("File Name: "+ strFile);
                        Log.WriteLog("File Converted : " + FileConversionFlag[iFileCount]);
                        Log.WriteLog("\n");

                        // Both indexes advance together at the end of a normal step, so they point
                        // at the next file's rows and relative path.
                        iFileCount++;
                        iItemCounter = iItemCounter + 1;
                    }
                    catch(Exception x){
                        string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread72");
                        // After an unexpected failure, both indexes are set to the number of files
                        // started, which is where the next file's rows will be inserted. For a
                        // failure in the third file they become 3.
                        iFileCount = iFileCountForDisplay;
                        iItemCounter = iFileCountForDisplay;
                    }

                } 
                // The PST is released once every file is in it.
                if (personalstore != null)
                {
                    personalstore.Dispose();
                }
                // A last refresh, so the table includes the final status words.
                BeginInvokeOnMainThread(delegate { UpdateExportStatus(); });
                
                 // strDestFilePath still holds the run folder here, since it was set back to
                 // strTempDesPath at the start of each file.
                 Log.WriteLog("Destination Path :"+strDestFilePath);
                Log.WriteLog("\n");
                if (StopFlag == true)
                {
                    Log.WriteLog("Conversion aborted.");
                }
                else
                {
                    
                    Log.WriteLog("Conversion completed successfully");
                }
                Log.WriteLog("\n");
                Log.WriteLog("----------------------------------------------");
                // Completion UI is queued after the final status refresh, so the table is updated
                // before the dialog appears, and after the log, which Show Report opens, is written.
                BeginInvokeOnMainThread(delegate { OnExportComplete(); });

            }
                catch(Exception x){

                 // An exception outside the per-file try queues the error version of the
                 // completion UI.
                 BeginInvokeOnMainThread(delegate { OnExportCompleteInCaseOfError(); });
                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread73");
            }
        
        }

        catch(Exception x){
            // An exception that escapes the whole export still queues the normal completion UI.
            BeginInvokeOnMainThread(delegate { OnExportComplete(); });
            string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.Thread75");
        }

        }

        private static void InsertWatermarkText(Aspose.Words.Document doc, string watermarkText)
        {
            try{
            // Builds one plain-text shape, then inserts a copy of it into the primary, first-page
            // and even-page headers of every section. Any failure is logged and the document is
            // saved without the watermark, or with the copies inserted so far.
            Shape watermark = new Shape(doc, ShapeType.TextPlainText);

            // Set up the text of the watermark.
            watermark.Name = "WaterMark";
            watermark.TextPath.Text = watermarkText;
            watermark.TextPath.FontFamily = "Arial";
            // The size is 500 by 100 in the library's shape units, and the shape is rotated by -40
            // degrees.
            watermark.Width = 500;
            watermark.Height = 100;
            watermark.Rotation = -40;

            watermark.Fill.Color = System.Drawing.Color.Gray;
            watermark.StrokeColor = System.Drawing.Color.Gray;

            // Place the watermark in the page center.
            watermark.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            // The position is taken relative to the page, and the shape is centred both ways with
            // no text wrapping, so its place does not depend on the margins.
            watermark.RelativeVerticalPosition = RelativeVerticalPosition.Page;
            watermark.WrapType = WrapType.None;
            watermark.VerticalAlignment = VerticalAlignment.Center;
            watermark.HorizontalAlignment = HorizontalAlignment.Center;
            // Create a new paragraph and append the watermark to this paragraph.
            Paragraph watermarkPara = new Paragraph(doc);
            // The paragraph that holds the shape is never inserted itself; only clones of it are.
            watermarkPara.AppendChild(watermark);

                // Insert the watermark into all headers of each document section.
                foreach (Section sect in doc.Sections)
                {
                    InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderPrimary);
                    InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderFirst);
                    InsertWatermarkIntoHeader(watermarkPara, sect, HeaderFooterType.HeaderEven);
                }

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                                Log.WriteErrorLog(" " + strExp1 + " in VC.IWMT01");
            }
        }

        private static void InsertWatermarkIntoHeader(Paragraph watermarkPara, Section sect, HeaderFooterType headerType)
        {
            try{
            // Looks up the section's header of the given type and creates an empty one when it is
            // missing, so sections without a first-page or even-page header still get the
            // watermark. A deep clone is appended, so each header owns its own copy.
            HeaderFooter header = sect.HeadersFooters[headerType];

            if (header == null)
            {
                // There is no header of the specified type in the current section, create it.
                header = new HeaderFooter(sect.Document, headerType);
                sect.HeadersFooters.Add(header);
            }

            // Insert a clone of the watermark into the header.
            header.AppendChild(watermarkPara.Clone(true));
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.IWMIH01");
            }
        }

        

        #region snap


        /* <summary>
     *  Function Name -  CreateConfigFile
     * 
     *  Parameters    - strFileName : Filename of config file
     *  Returns       - None
     *  
     *  Description   - creates the product config file locally
     *                  
     */

     public void CreateConfigFile(string strFileName)
        {
            // Creates the config folder if needed and writes a new file holding one encrypted
            // line. FileMode.Create truncates an existing file, so any earlier entries are lost;
            // AddEntryInToConfigFile appends later lines.
            try{


                if (!Directory.Exists(CONFIGFILEPATH))
            {
                Directory.CreateDirectory(CONFIGFILEPATH);
            }
            FileStream fs = new FileStream(CONFIGFILEPATH + "/" + strFileName , FileMode.Create, FileAccess.ReadWrite);

            StreamWriter sw = new StreamWriter(fs);

            // The line is Security.Encrypt applied to the product folder name plus " config File",
            // using Constants.SECURITY_KEY.
            String temp = Security.Encrypt(Constants.PRODUCTNAMEDIR + " config File", Constants.SECURITY_KEY);
            sw.WriteLine(temp);
            sw.Close();
            fs.Close();


            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in CreateConfigFile func");
            }

        }

       /* 
       *  Function Name -  AddEntryInToConfigFile
       * 
       *  Parameters    -  strData : Proudct type [Trail/ Standard]
       *  Returns       - None
       *  
       *  Description   - adds data [Trail/ Standard] to the product config file
       *                  
       */



     public void AddEntryInToConfigFile(string strData)
        {
            try{

            // Append mode adds one encrypted line at the end and creates the file if it is
            // missing. ReadEntryFromConfigFile later finds such a line by the text it contains,
            // such as "PType:".
            FileStream fs = new FileStream(CONFIGFILENAMEWITHPATH, FileMode.Append, FileAccess.Write);

            StreamWriter sw = new StreamWriter(fs);
            String strEncData = "";

            strEncData = Security.Encrypt(strData, Constants.SECURITY_KEY);
            sw.WriteLine(strEncData);

            sw.Close();
            fs.Close();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in AddEntryInToConfigFile func");
            }

        }

       /*******************************************************
       *  Function Name -  ReadEntryFromConfigFile
       * 
       *  Parameters    - String strFileName : Filename of config file
       *                 strDataToRead : Proudct type [Trail/ Standard] to read
       *  Returns       - string
       *  
       *  Description   - Reads local config file to know the product type [trial/ standard]
       *                  
       ********************************************************/

       public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
        {



            string strData = "";

            string strFileWithPath;
            
            string strDataReturn = "";
            try
            {

                strFileWithPath = CONFIGFILEPATH + "/" + strFileName;

                // A missing config file counts as the trial, "1", and no alert is shown.
                if (File.Exists(strFileWithPath) == false)
                {
                    strDataReturn = "1";
                    return strDataReturn;
                }


                StreamReader rw = new StreamReader(new FileStream(strFileWithPath, FileMode.Open, FileAccess.Read));


                // Each line is decrypted with Constants.ENC_DEC_KEY, and the first line containing
                // strDataToRead wins. The value is whatever follows the key's length from the
                // start of the line, so "PType:2" gives "2"; the key is expected at the line's
                // start.
                while ((strData = rw.ReadLine()) != null)
                {
                    string strDecData = Security.Decrypt(strData, Constants.ENC_DEC_KEY);
               
                    if (strDecData.Contains(strDataToRead))
                    {
                        strDataReturn = strDecData.Substring(strDataToRead.Length);
                        break;
                    }              

                }
              
            }

            catch(Exception x){
               string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in RConfig");

                // Any read or decrypt failure shows an alert and falls back to the trial value.
                var alert2 = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "ErrorCode008: Error in reading product config file. ",
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert2.RunModal();

                strDataReturn = "1";

            }


            // When the file exists but no line matches, the initial value is returned.
            // ViewWillAppear then treats the product as the trial, since it checks only for "2".
            return strDataReturn;


        }

        //Function to check Trial/Product type


        public int CheckProductType()
        {

            var strData = "";
            var strDataReturn = "";

            try{
                // Return codes: 3 when the config file is missing, after an alert and showing the
                // licence button; 1 or 2 from the first PType line with that value; 1 on any
                // error; and 0 when no line gives 1 or 2.
                if(File.Exists(CONFIGFILENAMEWITHPATH) == false){
                    var alert2 = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "Product config file is missing. You have to re-activate your product.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution)
                    };
                    alert2.RunModal();

                    ActLic.Hidden = false;
                    ActLic.Enabled = true;
                    return 3;
                }

            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in CheckProductType func");

                return 1;
            }

            try
            {

                StreamReader rw = new StreamReader(new FileStream(CONFIGFILENAMEWITHPATH, FileMode.Open, FileAccess.Read));


                while ((strData = rw.ReadLine()) != null)
                {


                    // Lines are decrypted with Constants.SECURITY_KEY, the key that
                    // CreateConfigFile and AddEntryInToConfigFile write with.
                    string strDecData = Security.Decrypt(strData, Constants.SECURITY_KEY);

                    if (strDecData.Contains("PType:"))
                    {
                        // 6 is the length of "PType:", so the rest of the line is the type. A line
                        // whose value is neither 1 nor 2 is passed over and the search goes on.
                        strDataReturn = strDecData.Substring(6);
                        if (strDataReturn == "1")
                        {
                            return 1;
                        }

                        if (strDataReturn == "2")
                        {
                            return 2;
                        }      
                    }

                }

                

            }


            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in CheckProductType func");
                return 1;
            }

            return 0;
        }
        
        /*******************************************************
        *  Function Name -  PrepareForSegue
        * 
        *  Parameters    -  segue
        *  Returns       - void
        *  
        *  Description   - Open a view for an activation popup. 
        *                  Open a view for an about popup.
        *                          
        ********************************************************/
        
         public override void PrepareForSegue (NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue (segue, sender);


            // Two segues are handled by identifier; for any other segue only the base call runs.
            switch (segue.Identifier) {
            case "LicModalSegue":
                var loginController = segue.DestinationController as ActivateLicDlg;
                // After activation the dialog raises HideActButton. The handler reads the edition
                // again; for "2" it hides the licence button, sets the standard title and enables
                // the sender controls, and otherwise it keeps the trial state.
                loginController.HideActButton += (s, e) =>
                    {

                        ActLic.Hidden = true;

                    // Check Product Type
                    strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");


                        if (strProductType == "2")
                        {
                            ActLic.Enabled = false;
                            ActLic.Hidden = true;
                            SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
                            SettingsCheck.Enabled = true;
                            SettingsLabel1.Enabled = true;
                            SettingsLabel2.Enabled = true;
                            SettingsText.Enabled = true;


                            SettingsLabel1.Hidden = true;

                        }
                        else
                        {
                            ActLic.Enabled = true;
                            ActLic.Hidden = false;
                            SetWindowTitle(Constants.PRODUCTNAMEDEMO);

                        }


                    };

                    // Presentor gives the dialog a reference back to this controller.
                    loginController.Presentor = this;
                    break;
            case "AbtModalSegue":
                var loginController2 = segue.DestinationController as AboutUsDlg;
                loginController2.Presentor = this;
                break;
            }


        }
        #endregion


        #region Actions

        partial void AboutUsButtonClick(NSObject sender)
        {
        }

        partial void BackButtonClick(NSObject sender)
        {
            try
            {
                // Each tab's case returns after it acts, so one click moves back exactly one tab.
                // The tab 4 case returns to tab 3 with Next labelled Export again.
                if (TabView.Selected == Tab2)
                {
                    NSTabViewItem tabViewItem = TabView.Item(0);
                    TabView.Select(tabViewItem);
                    BackButton.Enabled = false;
                    BackButton.Hidden = true;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";
                    // Going back to tab 1 throws away the scanned tree and re-enables the tab 2
                    // Stop button and clears its flag, because the next Next starts a new scan.
                    Tab2StopButton.Enabled = true;
                    Tab2StopFlag = 0;
                    lock (nodeTree) nodeTree.NodeList.Clear();
                    Tab2OutlineView.ReloadData();
                    return;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.BackButtonClick01 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab3)
                {
                    NSTabViewItem tabViewItem = TabView.Item(1);
                    TabView.Select(tabViewItem);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";
                    return;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.BackButtonClick02 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab4)
                {
                    NSTabViewItem tabViewItem = TabView.Item(2);
                    TabView.Select(tabViewItem);
                    NextButton.Title = "Export";
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    // The title goes back to "Stop", so StopButtonClick stops the export again
                    // instead of opening the report.
                    StopButton.Title = "Stop";
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.BackButtonClick03 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
            }
        }

        partial void BrowseButtonClick(NSObject sender)
        {
            try
            {
                // Only folders can be picked. A RunModal result of 1 is the OK button, after which
                // both the shown path and strDestFilePathTab3 take the choice.
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = false;
                dlg.AllowsMultipleSelection = false;
                dlg.CanChooseDirectories = true;

                if (dlg.RunModal() == 1)
                {
                    string strPath = dlg.Url.Path;
                    DestPathField.StringValue = strPath;
                    strDestFilePathTab3 = strPath;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in BrowseButtonClick func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "Error003: Error occured during destination folder selection. " + strExp1 + " Desktop has been set as a destination folder.",
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
                DestPathField.StringValue = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strDestFilePathTab3 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }
        }

        partial void BuyButtonClick(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(Constants.BUYURL);
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.BuyBottonClick func");
            }
        }

        partial void HelpButtonClick(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(Constants.HELPURL);
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.HelpButtonClick func");
            }
        }

        partial void NextButtonClick(NSObject sender)
        {
            try
            {
                // One handler serves all tabs, and the tab 1, 2 and 3 cases each return or end
                // after acting, so one click moves forward one tab. Tab 4 has no case because Next
                // is hidden there.
                if (TabView.Selected == Tab1)
                {
                    // The check uses the table rows, which are always added together with the
                    // inputList entries.
                    if (Tab1DataSourceObj.Tab1TableList.Count == 0)
                    {
                        var alert = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            MessageText = "You have not selected any files or folders.",
                            Icon = NSImage.ImageNamed(NSImageName.Caution)
                        };
                        alert.RunModal();
                        return;
                    }

                    NextButton.Enabled = false;
                    Tab2WaitCursor.Hidden = false;
                    Tab2ShowBusyCursor();

                    NSTabViewItem tabViewItem = TabView.Item(1);
                    TabView.Select(tabViewItem);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Enabled = true;
                    StopButton.Hidden = true;
                    // Next stays disabled until bkThreadTab1Next_DoWork queues EnableNextButton
                    // after a scan that found at least one file.
                    NextButton.Enabled = false;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";

                    Tab2WaitMessage2.StringValue = "File(s) scanning is in progress";
                    Tab2WaitMessage.StringValue = " ";

                    //Fill tab 2 data in background
                    BackgroundWorker bkThreadTab1Next = new BackgroundWorker();
                    // FillDataforTab2 runs off the main thread, and its UI work comes back through
                    // BeginInvokeOnMainThread.
                    bkThreadTab1Next.DoWork += new DoWorkEventHandler(bkThreadTab1Next_DoWork);
                    bkThreadTab1Next.RunWorkerAsync();
                    return;
                }
            }
            catch(Exception x){
                Tab2StopBusyCursor();
                NextButton.Enabled = true;
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.NextButtonClick01 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab2)
                {
                    // Both lists are cleared before GetSelectedItems appends to them, so they hold
                    // only what is checked now and stay index-aligned.
                    inputListFin.Clear();
                    inputListFinRoot.Clear();
                    GetSelectedItems(nodeTree);

                    if (inputListFin.Count <= 0)
                    {
                        var alert = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "You have not selected any files or folders."
                        };
                        alert.RunModal();
                        return;
                    }

                    NSTabViewItem tabViewItem = TabView.Item(2);
                    TabView.Select(tabViewItem);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Export";
                    return;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.NextButtonClick02 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab3)
                {
                    // The previous run's report rows are cleared first, even if the checks below
                    // stop this step.
                    Tab4DataSourceObj.Tab4TableList.Clear();
                    this.Tab4Table.DataSource = Tab4DataSourceObj;
                    this.Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
                    this.Tab4Table.ReloadData();

                    // Only an empty field is rejected here. The run folder itself is built from
                    // strDestFilePathTab3.
                    if (DestPathField.StringValue.Length == 0)
                    {
                        var alert = new NSAlert()
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed(NSImageName.Caution),
                            MessageText = "Detail Missing",
                            InformativeText = "You have not selected destination path."
                        };
                        alert.RunModal();
                        return;
                    }

                    //Sender address of the created emails
                    if (strProductType == "1")
                    {
                        // Sender choice: the trial always uses the fixed address. The standard
                        // edition uses SettingsText when SettingsCheck is on, and then requires it
                        // to be non-empty and to contain "@"; otherwise it also uses the fixed
                        // address.
                        strEmail = "noreply@sender.example";
                    }
                    else if (SettingsCheck.State == NSCellStateValue.On)
                    {
                        if (SettingsText.StringValue.Length > 0)
                        {
                            strEmail = SettingsText.StringValue;
                            if (strEmail.IndexOf("@") == -1)
                            {
                                var alert = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Warning,
                                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                                    MessageText = "Wrong Data",
                                    InformativeText = "Please enter a valid email address."
                                };
                                alert.RunModal();
                                return;
                            }
                        }
                        else
                        {
                            var alert = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                Icon = NSImage.ImageNamed(NSImageName.Caution),
                                MessageText = "Detail Missing",
                                InformativeText = "You have not entered an email address."
                            };
                            alert.RunModal();
                            return;
                        }
                    }
                    else
                    {
                        strEmail = "noreply@sender.example";
                    }

                    if (strEmail.Length <= 0)
                    {
                        strEmail = "noreply@sender.example";
                    }

                    NSTabViewItem tabViewItem = TabView.Item(3);
                    TabView.Select(tabViewItem);
                    // While the export runs, Back is disabled and the close button hidden;
                    // OnExportComplete turns both back on.
                    BackButton.Enabled = false;
                    BackButton.Hidden = false;
                    StopButton.Hidden = false;
                    StopButton.Enabled = true;
                    NextButton.Enabled = false;
                    NextButton.Hidden = true;

                    iFileCount = 0;
                    Tab4ProgressBar.DoubleValue = 0;
                    Tab4FileCount.DoubleValue = 0;
                    Tab4StatusText.StringValue = "";
                    IntermediateProgress = 0;

                    // The format is read from the popup now, before the worker starts, so changing
                    // the popup later does not affect the run.
                    GetSelectedExportType();
                    StopFlag = false;

                    DateTime now = DateTime.Now;
                    string date = now.ToString("yyyy-MM-dd h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
                    // Each run writes into its own folder under the destination, named by date and
                    // time. If that folder cannot be created, the destination itself is used.
                    strDestFilePath = strDestFilePathTab3 + "/" + date;
                    try
                    {
                        Directory.CreateDirectory(strDestFilePath);
                    }
                    catch(Exception x){
                        string strExp1 = string.Format ("{0} exception caught", x);
                        Log.WriteErrorLog(" " + strExp1 + " in VC.NextButtonClick03 func");
                        strDestFilePath = strDestFilePathTab3;
                    }
                    strDestFilePathForDisplay = strDestFilePath;

                    HideXButton();

                    //Export in background
                    BackgroundWorker bkThreadTab4Next = new BackgroundWorker();
                    bkThreadTab4Next.DoWork += new DoWorkEventHandler(bkThreadTab4Next_DoWork);
                    bkThreadTab4Next.RunWorkerAsync();
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.NextButtonClick04 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
            }
        }

        partial void PopupExportTypeClick(NSObject sender)
        {
            try
            {
                // Sender settings apply only to the formats that build messages, PST, EML and MSG,
                // and only outside the trial, whose sender is fixed.
                if (PopupExportType.SelectedItem.Title == "PST" || PopupExportType.SelectedItem.Title == "EML" || PopupExportType.SelectedItem.Title == "MSG")
                {
                    if (strProductType == "1")
                    {
                        SettingsCheck.Enabled = false;
                        SettingsLabel1.Enabled = false;
                        SettingsLabel2.Enabled = false;
                        SettingsText.Enabled = false;
                    }
                    else
                    {
                        SettingsCheck.Enabled = true;
                        SettingsLabel1.Enabled = true;
                        SettingsLabel2.Enabled = true;
                        SettingsText.Enabled = true;
                    }
                }
                else
                {
                    SettingsCheck.Enabled = false;
                    SettingsLabel1.Enabled = false;
                    SettingsLabel2.Enabled = false;
                    SettingsText.Enabled = false;
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in PopupExportTypeClick func");
            }
        }

        partial void StopButtonClick(NSObject sender)
        {
            try
            {
                // The button's title decides what it does: "Stop" during the export, and "Show
                // Report" once OnExportComplete has retitled it.
                if (StopButton.Title == "Stop")
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Are you sure, you want to stop ?",
                        Icon = NSImage.ImageNamed(NSImageName.Caution),
                        MessageText = "Aborted"
                    };
                    alert.AddButton("Ok");
                    alert.AddButton("Cancel");

                    // The first button is "Ok". The flag is read between files, so the file in
                    // progress finishes first.
                    if (alert.RunModal() == (int)NSAlertButtonReturn.First)
                    {
                        StopFlag = true;
                    }
                }
                else if (StopButton.Title == "Show Report")
                {
                    System.Diagnostics.Process.Start(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/" + "SavingLog.txt");
                }
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.T4StopButtonClick func");
            }
        }

        partial void SuportBottonClick(NSObject sender)
        {
            try
            {
                System.Diagnostics.Process.Start(Constants.SUPPORTURL);
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.SuportBottonClick func");
            }
        }

        partial void Tab1AddFilesClick(NSObject sender)
        {
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = true;
                dlg.AllowsMultipleSelection = true;
                dlg.CanChooseDirectories = false;
                // The panel offers only .odt and .ott files. Paths that FindFileInInputList
                // already reports are skipped, and each accepted path goes into inputList and the
                // table at the same position.
                dlg.AllowedFileTypes = new string[] { "odt", "ott" };

                if (dlg.RunModal() == 1)
                {
                    foreach (NSUrl url in dlg.Urls)
                    {
                        string strPath = url.Path;
                        if (!FindFileInInputList(strPath))
                        {
                            inputList.Add(strPath);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(strPath));
                        }
                    }

                    this.Tab1Table.DataSource = Tab1DataSourceObj;
                    this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    this.Tab1Table.ReloadData();
                }
            }
            catch(NullReferenceException x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFilesClick01 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
            }
            catch(ArgumentNullException x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFilesClick02 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFilesClick03 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed(NSImageName.Caution),
                    MessageText = strExp1
                };
                alert.RunModal();
            }
        }

        partial void Tab1AddFolderClick(NSObject sender)
        {
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = false;
                dlg.AllowsMultipleSelection = true;
                dlg.CanChooseDirectories = true;

                if (dlg.RunModal() == 1)
                {
                    foreach (NSUrl url in dlg.Urls)
                    {
                        string strPath = url.Path;
                        // The table shows the plain folder path, while inputList stores it with
                        // "_D", which FillDataforTab2 uses to tell folders from files.
                        string strDisplayPath = strPath;
                        //Folders are marked with "_D" at the end
                        strPath += "_D";
                        if (!FindFileInInputList(strPath))
                        {
                            inputList.Add(strPath);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(strDisplayPath));
                        }
                    }

                    this.Tab1Table.DataSource = Tab1DataSourceObj;
                    this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    this.Tab1Table.ReloadData();
                }
            }
            catch(NullReferenceException x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFolderClick01 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp1,
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
            }
            catch(ArgumentNullException x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFolderClick02 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp1,
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1AddFolderClick03 func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp1,
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
            }
        }

        partial void Tab1RemoveAllClick(NSObject sender)
        {
            try
            {
                // Clears the table and inputList together, so the two stay the same length.
                Tab1DataSourceObj.Tab1TableList.Clear();
                this.Tab1Table.DataSource = Tab1DataSourceObj;
                this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                this.Tab1Table.ReloadData();
                inputList.Clear();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1RemoveAllClick func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp1,
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
            }
        }

        partial void Tab1RemoveClick(NSObject sender)
        {
            try
            {
                NSIndexSet selectedRows = this.Tab1Table.SelectedRows;
                if (selectedRows.Count == 0)
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "You have not selected any files or folders.",
                        Icon = NSImage.ImageNamed(NSImageName.Caution)
                    };
                    alert.RunModal();
                    return;
                }

                // Selected rows are enumerated in ascending order, and each removal shifts the
                // later items down by one, so each index is reduced by the number already removed.
                // Selecting rows 1 and 3 removes index 1, then index 3 - 1 = 2.
                int iRemovedCount = 0;
                foreach (nuint row in selectedRows)
                {
                    int iIndex = (int)row;
                    inputList.RemoveAt(iIndex - iRemovedCount);
                    Tab1DataSourceObj.Tab1TableList.RemoveAt(iIndex - iRemovedCount);
                    iRemovedCount++;
                }

                this.Tab1Table.DataSource = Tab1DataSourceObj;
                this.Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                this.Tab1Table.ReloadData();
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in VC.Tab1RemoveClick func");
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp1,
                    Icon = NSImage.ImageNamed(NSImageName.Caution)
                };
                alert.RunModal();
            }
        }

        partial void Tab2StopButtonClick(NSObject sender)
        {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                InformativeText = "Are you sure, you want to stop ?",
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = "Aborted"
            };
            alert.AddButton("Ok");
            alert.AddButton("Cancel");

            // The first button is "Ok". The scan loop reads the flag before each entry and each
            // file.
            if (alert.RunModal() == (int)NSAlertButtonReturn.First)
            {
                Tab2StopFlag = 1;
            }
        }

        #endregion


    }
         

}
