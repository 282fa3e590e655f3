/*
 * Shows the About dialog: just before it appears, its label is set to the standard edition's
 * product name, and the OK button dismisses the dialog.
 */
using System;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    [Register("AboutUsDlg")]
    public partial class AboutUsDlg : NSViewController
    {
        //The window that presented the dialog
        public ViewController Presentor { get; set; }

        public AboutUsDlg(IntPtr handle) : base(handle)
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // If setting the label throws, the exception is only written to the error log, and the
            // dialog still appears.
            try
            {
                ProductNameText.StringValue = Constants.STANDARD_PRODUCTNAME;
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in AboutUsDlg.ViewWillAppear func");
            }
        }

        partial void OkButtonClick(NSObject sender)
        {
            DismissController(this);
        }
    }
}
