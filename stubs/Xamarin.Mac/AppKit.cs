// Stand-in for Xamarin.Mac's AppKit namespace: the views, controls, dialogs and enums that the program calls.
// Nothing is drawn: Host.cs prints the front window as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;

namespace AppKit
{
	public enum NSAlertStyle { Warning, Informational, Critical }
	public enum NSAlertButtonReturn { First = 1000, Second = 1001, Third = 1002 }
	public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }
	public enum NSWindowButton { CloseButton, MiniaturizeButton, ZoomButton }
	public enum NSButtonType { MomentaryPushIn, Switch }
	public enum NSImageName { Caution, Info }

	public class NSImage : NSObject
	{
		/// <summary>
		/// Any name gives a new empty image in this stub, unlike AppKit, which returns the named
		/// system image.
		/// </summary>
		public static NSImage ImageNamed (NSImageName name) => new NSImage ();
	}

	public class NSView : NSObject
	{
		internal readonly List<NSView> Subviews = new List<NSView> ();
		internal readonly List<string> Names = new List<string> ();
		internal NSWindow OwnerWindow;
		internal NSView Superview;

		public NSView () { }
		public NSView (IntPtr handle) : base (handle) { }

		public bool Hidden { get; set; }
		public NSWindow Window => OwnerWindow ?? Superview?.Window;

		internal void AddSubview (NSView view) { view.Superview = this; Subviews.Add (view); }
	}

	public class NSBox : NSView { }

	public class NSControl : NSView
	{
		public bool Enabled { get; set; } = true;
		public virtual string StringValue { get; set; } = "";
		public double DoubleValue { get => double.TryParse (StringValue, out double d) ? d : 0; set => StringValue = value.ToString (); }

		// Target and action as the storyboard joins them.
		internal NSObject Target;
		internal string Action;
		public event EventHandler Activated;

		internal void PerformClick ()
		{
			Activated?.Invoke (this, EventArgs.Empty);
			if (Target != null && Action != null) {
				var method = Target.GetType ().GetMethods (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					.FirstOrDefault (m => m.GetCustomAttributes (typeof (ActionAttribute), true).Cast<ActionAttribute> ().Any (a => a.Selector == Action));
				method?.Invoke (Target, new object [] { this });
			}
		}
	}

	public class NSTextField : NSControl { }
	public class NSSecureTextField : NSTextField { }
	public class NSComboBox : NSTextField { }

	public class NSButton : NSControl
	{
		internal bool IsCheckBox;
		internal (NSStoryboard, NSViewController, string, string)? Segue;
		public string Title { get; set; } = "";
		public NSCellStateValue State { get; set; }
		public void SetButtonType (NSButtonType type) { IsCheckBox = type == NSButtonType.Switch; }
	}

	public class NSMenuItem : NSObject
	{
		public NSMenuItem (string title) { Title = title; }
		public string Title { get; set; }
	}

	public class NSPopUpButtonCell : NSObject { }

	public class NSPopUpButton : NSButton
	{
		internal readonly List<NSMenuItem> Items = new List<NSMenuItem> ();
		public NSMenuItem SelectedItem { get; private set; }
		public void AddItem (string title) { Items.Add (new NSMenuItem (title)); if (SelectedItem == null) SelectedItem = Items [0]; }
		public void RemoveAllItems () { Items.Clear (); SelectedItem = null; }
		public void SelectItem (string title) { SelectedItem = Items.FirstOrDefault (i => i.Title == title) ?? SelectedItem; }
	}

	public class NSProgressIndicator : NSView
	{
		internal bool Animating;
		public double DoubleValue { get; set; }
		public void StartAnimation (NSObject sender) { Animating = true; }
		public void StopAnimation (NSObject sender) { Animating = false; }
	}

	public class NSTabViewItem : NSObject
	{
		public string Label { get; set; } = "";
		public NSView View { get; set; }
	}

	public class NSTabView : NSView
	{
		internal readonly List<NSTabViewItem> Items = new List<NSTabViewItem> ();
		public NSTabViewItem Selected { get; private set; }
		public NSTabViewItem Item (nint index) => Items [(int)index];
		public void Select (NSTabViewItem item) { Selected = item; }
	}

	public class NSTableColumn : NSObject
	{
		public string Identifier { get; set; } = "";
		public string Title { get; set; } = "";
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSTableView : NSControl
	{
		internal readonly List<NSTableColumn> Columns = new List<NSTableColumn> ();
		public NSTableViewDataSource DataSource { get; set; }
		public NSTableViewDelegate Delegate { get; set; }
		public NSIndexSet SelectedRows { get; internal set; } = new NSIndexSet (new int [0]);
		// Rows are drawn from the data source each time the window is printed.
		public void ReloadData () { }
		/// <summary>
		/// Does nothing in this stub, unlike AppKit, which scrolls the table until the row shows.
		/// </summary>
		public void ScrollRowToVisible (nint row) { }
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual nint GetChildrenCount (NSOutlineView outlineView, NSObject item) => 0;
		public virtual NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item) => null;
		public virtual bool ItemExpandable (NSOutlineView outlineView, NSObject item) => false;
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
	}

	public class NSOutlineView : NSTableView
	{
		internal readonly HashSet<NSObject> Expanded = new HashSet<NSObject> ();
		public new NSOutlineViewDataSource DataSource { get; set; }
		public new NSOutlineViewDelegate Delegate { get; set; }
		/// <summary>
		/// expandChildren is ignored in this stub, unlike AppKit, which with true also expands
		/// every descendant of the item.
		/// </summary>
		public void ExpandItem (NSObject item, bool expandChildren) { if (item != null) Expanded.Add (item); }
	}

	public class NSWindow : NSObject
	{
		readonly NSButton closeButton = new NSButton ();
		public NSViewController ContentViewController { get; internal set; }
		public string Title { get; set; } = "";
		/// <summary>
		/// Every kind of button gives the same close button in this stub, unlike AppKit, which
		/// returns a separate close, miniaturize or zoom button.
		/// </summary>
		public NSButton StandardWindowButton (NSWindowButton button) => closeButton;
	}

	public class NSViewController : NSObject
	{
		NSView view;
		public NSViewController () { }
		public NSViewController (IntPtr handle) : base (handle) { }

		public NSView View { get => view ?? (view = new NSView ()); set => view = value; }
		public virtual NSObject RepresentedObject { get; set; }

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewWillDisappear () { }
		public virtual void PrepareForSegue (NSStoryboardSegue segue, NSObject sender) { }

		/// <summary>
		/// The argument is ignored in this stub, and the receiver's own window is removed. In
		/// AppKit the argument names the presented controller to dismiss, so a presenting
		/// controller that passes its presented one closes that one and not itself.
		/// </summary>
		public void DismissController (NSObject sender) => NSApplication.Dismiss (this);
	}

	public class NSStoryboardSegue : NSObject
	{
		public NSStoryboardSegue (string identifier, NSObject sourceController, NSObject destinationController)
		{
			Identifier = identifier;
			SourceController = sourceController;
			DestinationController = destinationController;
		}
		public string Identifier { get; }
		public NSObject SourceController { get; }
		public NSObject DestinationController { get; }
	}

	public class NSAlert : NSObject
	{
		readonly List<string> buttons = new List<string> ();
		public NSAlertStyle AlertStyle { get; set; }
		public NSImage Icon { get; set; }
		public string MessageText { get; set; } = "";
		public string InformativeText { get; set; } = "";

		/// <summary>
		/// The returned button is a new one that the alert never reads, unlike AppKit, where it is
		/// the alert's own button and changes made to it take effect.
		/// </summary>
		public NSButton AddButton (string title) { buttons.Add (title); return new NSButton { Title = title }; }

		// Prints the alert and reads one line: a button's number or title, an empty line the first.
		public nint RunModal ()
		{
			var titles = buttons.Count > 0 ? buttons : new List<string> { "OK" };
			Console.WriteLine ("ALERT: " + MessageText);
			if (InformativeText.Length > 0)
				Console.WriteLine ("  " + InformativeText);
			Console.WriteLine ("  " + string.Join ("  ", titles.Select ((t, i) => (i + 1) + ") " + t)));
			string answer = (Console.ReadLine () ?? "").Trim ();
			int index = titles.FindIndex (t => t.Equals (answer, StringComparison.OrdinalIgnoreCase));
			if (index < 0 && (!int.TryParse (answer, out index) || --index < 0 || index >= titles.Count))
				index = 0;
			return (nint)((int)NSAlertButtonReturn.First + index);
		}
	}

	public class NSOpenPanel : NSObject
	{
		public static NSOpenPanel OpenPanel => new NSOpenPanel ();
		public bool CanChooseFiles { get; set; } = true;
		public bool CanChooseDirectories { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public string [] AllowedFileTypes { get; set; }
		public NSUrl [] Urls { get; private set; } = new NSUrl [0];
		public NSUrl Url => Urls.FirstOrDefault ();

		// Prints what it asks for and reads paths, one a line, until an empty line.
		public nint RunModal ()
		{
			string kind = CanChooseDirectories ? (CanChooseFiles ? "files or folders" : "folders") : "files";
			Console.WriteLine ("OPEN: " + (AllowsMultipleSelection ? kind : "one of the " + kind) + (AllowedFileTypes != null ? " (" + string.Join (", ", AllowedFileTypes) + ")" : "") + ", a path a line, then an empty line");
			var urls = new List<NSUrl> ();
			string line;
			while (!string.IsNullOrEmpty (line = Console.ReadLine ())) {
				string path = Path.GetFullPath (line.Trim ());
				if (path.Length > 1)
					path = path.TrimEnd ('/');
				bool ok = (CanChooseFiles && File.Exists (path) && (AllowedFileTypes == null || AllowedFileTypes.Any (t => path.EndsWith ("." + t, StringComparison.OrdinalIgnoreCase))))
					|| (CanChooseDirectories && Directory.Exists (path));
				if (!ok || (!AllowsMultipleSelection && urls.Count > 0))
					Console.WriteLine ("  refused: " + line);
				else
					urls.Add (new NSUrl (path));
			}
			Urls = urls.ToArray ();
			return urls.Count > 0 ? 1 : 0;
		}
	}
}
