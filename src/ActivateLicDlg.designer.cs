using Foundation;
using System.CodeDom.Compiler;

namespace MacMBoxExport
{
	partial class ActivateLicDlg
	{
		[Outlet]
		AppKit.NSTextField LicenceKeyText { get; set; }

		[Action ("ActivateButtonClick:")]
		partial void ActivateButtonClick (Foundation.NSObject sender);

		[Action ("CancelButtonClick:")]
		partial void CancelButtonClick (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (LicenceKeyText != null) {
				LicenceKeyText.Dispose ();
				LicenceKeyText = null;
			}
		}
	}
}
