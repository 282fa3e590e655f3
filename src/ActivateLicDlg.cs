using System;
using System.IO;
using System.Net;
using System.Text;
using AppKit;
using Foundation;

namespace MacMBoxExport
{
    [Register("ActivateLicDlg")]
    public partial class ActivateLicDlg : NSViewController
    {
        //Raised when the licence server accepted the key and the edition was stored
        public event EventHandler HideActButton;

        //The window that presented the dialog
        public ViewController Presentor { get; set; }

        public ActivateLicDlg(IntPtr handle) : base(handle)
        {
        }

        /*******************************************************
        *  Function Name -  ActivateButtonClick
        *
        *  Parameters    - sender
        *  Returns       - None
        *
        *  Description   - Sends the key to the licence server. Only an accepting
        *                  answer stores the standard edition in the config file.
        ********************************************************/
        partial void ActivateButtonClick(NSObject sender)
        {
            try
            {
                string strKey = LicenceKeyText.StringValue.Trim();
                if (strKey.Length == 0)
                {
                    ShowAlert("Licence key missing", "Please enter the licence key.");
                    return;
                }

                string strAnswer = "";
                if (!SendKeyToLicenceServer(strKey, ref strAnswer))
                {
                    ShowAlert("Activation failed", strAnswer);
                    return;
                }

                Presentor.CreateConfigFile(Constants.CONFIGFILE);
                Presentor.AddEntryInToConfigFile("PType:2");
                HideActButton?.Invoke(this, EventArgs.Empty);
                DismissController(this);
            }
            catch(Exception x){
                string strExp1 = string.Format ("{0} exception caught", x);
                Log.WriteErrorLog(" " + strExp1 + " in ActivateLicDlg.ActivateButtonClick func");
            }
        }

        partial void CancelButtonClick(NSObject sender)
        {
            DismissController(this);
        }

        /*******************************************************
        *  Function Name -  SendKeyToLicenceServer
        *
        *  Parameters    - strKey : licence key, strAnswer : the server's answer or the reason of the failure
        *  Returns       - true only when the server answered ACCEPTED
        *
        *  Description   - Posts the key to Constants.LICENCESERVERURL, or to the address
        *                  of the environment variable Constants.LICENCESERVERURL_VARIABLE
        ********************************************************/
        private bool SendKeyToLicenceServer(string strKey, ref string strAnswer)
        {
            string strUrl = Environment.GetEnvironmentVariable(Constants.LICENCESERVERURL_VARIABLE);
            if (string.IsNullOrEmpty(strUrl))
            {
                strUrl = Constants.LICENCESERVERURL;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    strAnswer = client.UploadString(strUrl, "key=" + Uri.EscapeDataString(strKey) + "&product=" + Uri.EscapeDataString(Constants.PRODUCTNAMEDIR)).Trim();
                }
                return strAnswer == "ACCEPTED";
            }
            catch(WebException x){
                Log.WriteErrorLog(" " + x.Message + " in ActivateLicDlg.SendKeyToLicenceServer func");
                strAnswer = "The licence server could not be reached: " + x.Message;
                if (x.Response != null)
                {
                    using (StreamReader sr = new StreamReader(x.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        strAnswer = sr.ReadToEnd().Trim();
                    }
                }
                return false;
            }
        }

        private void ShowAlert(string strMessage, string strInformative)
        {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Warning,
                Icon = NSImage.ImageNamed(NSImageName.Caution),
                MessageText = strMessage,
                InformativeText = strInformative
            };
            alert.RunModal();
        }
    }
}
