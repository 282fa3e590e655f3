using Foundation;
using System.CodeDom.Compiler;

namespace MacMBoxExport
{
	partial class AboutUsDlg
	{
		[Outlet]
		AppKit.NSTextField ProductNameText { get; set; }

		[Action ("OkButtonClick:")]
		partial void OkButtonClick (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (ProductNameText != null) {
				ProductNameText.Dispose ();
				ProductNameText = null;
			}
		}
	}
}
