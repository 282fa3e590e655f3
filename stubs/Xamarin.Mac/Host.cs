// Stand-in for NSApplication and NSStoryboard: loads Main.storyboard, keeps the windows, runs the main loop
// on lines read from standard input and prints the front window as text after each one.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSApplication : NSObject
	{
		internal static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action> ();
		static readonly List<NSWindow> windows = new List<NSWindow> ();
		static Assembly program;

		// Makes the folder of the program's files the working directory and starts with no window open.
		public static void Init ()
		{
			// Changing the working directory is this stub's own step, and Xamarin.Mac's Init does
			// not do it. It lets relative paths such as Main.storyboard resolve next to the
			// program.
			program = Assembly.GetCallingAssembly ();
			Directory.SetCurrentDirectory (Path.GetDirectoryName (new Uri (program.CodeBase).LocalPath));
			windows.Clear ();
			while (Queue.TryDequeue (out _)) { }
		}

		// Shows the storyboard's initial window, then runs one command a line until the input ends.
		public static void Main (string [] args)
		{
			Console.Write (Command (""));
			string line;
			while ((line = Console.ReadLine ()) != null)
				Console.Write (Command (line));
			Console.Write (Command ("close"));
		}

		// Runs the main-thread work queued so far, the command line on the front window, then the work
		// queued meanwhile, and returns the screen.
		public static string Command (string line)
		{
			if (windows.Count == 0)
				NSStoryboard.FromName ("Main").ShowInitialWindow ();
			RunQueued ();
			try {
				Execute (line.Trim ());
			} catch (Exception e) {
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
			RunQueued ();
			return Screen ();
		}

		// Only the work queued so far: what background threads queue while it runs waits for the next drain.
		static void RunQueued ()
		{
			for (int count = Queue.Count; count > 0 && Queue.TryDequeue (out Action action); count--)
				action ();
		}

		internal static void Show (NSViewController controller, string title)
		{
			var window = new NSWindow { Title = title, ContentViewController = controller };
			controller.View.OwnerWindow = window;
			windows.Add (window);
			controller.ViewWillAppear ();
		}

		internal static void Dismiss (NSViewController controller)
		{
			var window = windows.FirstOrDefault (w => w.ContentViewController == controller);
			if (window == null)
				return;
			controller.ViewWillDisappear ();
			windows.Remove (window);
		}

		static NSWindow Front => windows.LastOrDefault ();

		public static NSApplication SharedApplication { get; } = new NSApplication ();
		public NSWindow MainWindow => windows.FirstOrDefault ();

		internal static Type FindRegistered (string name)
		{
			var assemblies = new List<Assembly> { program ?? Assembly.GetEntryAssembly () };
			assemblies.AddRange (assemblies [0].GetReferencedAssemblies ().Select (Assembly.Load));
			return assemblies.SelectMany (a => a.GetTypes ())
				.First (t => t.GetCustomAttributes (typeof (RegisterAttribute), false).Cast<RegisterAttribute> ().Any (r => r.Name == name));
		}

		static void Execute (string line)
		{
			if (line.Length == 0)
				return;
			string [] words = line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string verb = words [0];
			if (verb == "close") {
				var window = Front;
				var closeButton = window.StandardWindowButton (NSWindowButton.CloseButton);
				if (closeButton.Hidden) {
					Console.WriteLine ("close refused: the close button is hidden");
					return;
				}
				closeButton.State = NSCellStateValue.On;
				Dismiss (window.ContentViewController);
				return;
			}
			// The name is the shortest run of words that names a visible control; the rest are its arguments.
			NSObject control = null;
			int used = 1;
			while (control == null && used < words.Length)
				control = Find (string.Join (" ", words.Skip (1).Take (used++)));
			if (control == null)
				throw new ArgumentException ("no such control: " + line);
			string [] rest = words.Skip (used).ToArray ();
			if (control is NSControl c && !c.Enabled)
				throw new InvalidOperationException (string.Join (" ", words.Skip (1).Take (used - 1)) + " is disabled");
			switch (verb) {
			case "click":
				if (rest.Length > 0)
					control = RowView ((NSTableView)control, int.Parse (rest [0]));
				var button = (NSButton)control;
				if (button.IsCheckBox)
					button.State = button.State == NSCellStateValue.Off ? NSCellStateValue.On : NSCellStateValue.Off;
				if (button.Segue != null)
					NSStoryboard.Perform (button);
				button.PerformClick ();
				break;
			case "expand":
				var outline = (NSOutlineView)control;
				outline.Expanded.Add (OutlineRows (outline) [int.Parse (rest [0])].Item1);
				break;
			case "type":
				((NSTextField)control).StringValue = string.Join (" ", rest);
				break;
			case "choose":
				var popup = (NSPopUpButton)control;
				popup.SelectItem (string.Join (" ", rest));
				popup.PerformClick ();
				break;
			case "select":
				((NSTableView)control).SelectedRows = new NSIndexSet (rest.Select (int.Parse));
				break;
			default:
				throw new ArgumentException ("unknown command: " + verb);
			}
		}

		// The visible controls of the front window, in storyboard order, with their depth.
		static IEnumerable<(NSView, int)> Visible (NSView view, int depth)
		{
			foreach (var sub in view.Subviews.Where (v => !v.Hidden)) {
				yield return (sub, depth);
				var inner = sub is NSTabView tabs ? tabs.Selected?.View : sub;
				if (inner != null)
					foreach (var pair in Visible (inner, depth + 1))
						yield return pair;
			}
		}

		static NSObject Find (string name)
		{
			var views = Visible (Front.ContentViewController.View, 0).Select (p => p.Item1).ToList ();
			return (NSObject)views.FirstOrDefault (v => v.Names.Contains (name))
				?? views.OfType<NSButton> ().FirstOrDefault (b => b.Title == name);
		}

		static NSView RowView (NSTableView table, int row)
		{
			if (table is NSOutlineView outline)
				return OutlineView (outline, OutlineRows (outline) [row].Item1);
			return table.Delegate.GetViewForItem (table, table.Columns.FirstOrDefault (), row);
		}

		static NSView OutlineView (NSOutlineView outline, NSObject item) => outline.Delegate.GetView (outline, outline.Columns.FirstOrDefault (), item);

		static List<(NSObject, int)> OutlineRows (NSOutlineView outline)
		{
			var rows = new List<(NSObject, int)> ();
			void Add (NSObject parent, int depth)
			{
				nint count = outline.DataSource?.GetChildrenCount (outline, parent) ?? 0;
				for (nint i = 0; i < count; i++) {
					var item = outline.DataSource.GetChild (outline, i, parent);
					rows.Add ((item, depth));
					if (outline.Expanded.Contains (item) && outline.DataSource.ItemExpandable (outline, item))
						Add (item, depth + 1);
				}
			}
			Add (null, 0);
			return rows;
		}

		static string Text (NSView view)
		{
			switch (view) {
			case NSPopUpButton popup:
				return popup.SelectedItem?.Title + " of " + string.Join (", ", popup.Items.Select (i => i.Title));
			case NSButton button when button.IsCheckBox:
				return (button.State == NSCellStateValue.On ? "[x] " : button.State == NSCellStateValue.Mixed ? "[-] " : "[ ] ") + button.Title;
			case NSButton button:
				return "(" + button.Title + ")";
			case NSControl control:
				return control.StringValue;
			case NSProgressIndicator progress:
				return progress.Animating ? "busy" : progress.DoubleValue + "%";
			}
			return "";
		}

		// The window title, then each visible control named by its outlet, else by its title.
		static string Screen ()
		{
			var sb = new StringBuilder ();
			var window = Front;
			if (window == null)
				return "";
			sb.AppendLine ("=== " + window.Title + " ===");
			try {
				foreach (var (view, depth) in Visible (window.ContentViewController.View, 0)) {
					string indent = new string (' ', depth * 2);
					string name = view.Names.FirstOrDefault () ?? (view as NSButton)?.Title ?? view.GetType ().Name;
					string mark = view is NSControl c && !c.Enabled ? "  (disabled)" : "";
					if (view is NSTabView tabs) {
						sb.AppendLine (indent + name + ": tab " + tabs.Selected?.Label);
					} else if (view is NSOutlineView outline) {
						sb.AppendLine (indent + name + ":" + mark);
						var rows = OutlineRows (outline);
						for (int i = 0; i < rows.Count; i++)
							sb.AppendLine (indent + "  " + i + " " + new string (' ', rows [i].Item2 * 2) + Text (OutlineView (outline, rows [i].Item1)));
					} else if (view is NSTableView table) {
						sb.AppendLine (indent + name + ":" + mark);
						nint count = table.DataSource?.GetRowCount (table) ?? 0;
						for (nint row = 0; row < count; row++)
							sb.AppendLine (indent + "  " + row + (table.SelectedRows.Contains ((nuint)row) ? "* " : "  ")
								+ string.Join (" | ", table.Columns.Select (col => Text (table.Delegate.GetViewForItem (table, col, row)))));
					} else if (view is NSButton button && button.Names.Count == 0) {
						sb.AppendLine (indent + Text (view) + mark);
					} else {
						sb.AppendLine (indent + name + ": " + Text (view) + mark);
					}
				}
			} catch (Exception e) {
				sb.AppendLine ("(redraw failed: " + e.Message + ")");
			}
			return sb.ToString ();
		}
	}

	public class NSStoryboard : NSObject
	{
		readonly XDocument document;
		readonly Dictionary<string, NSObject> objects = new Dictionary<string, NSObject> ();

		NSStoryboard (XDocument document) { this.document = document; }

		// Reads NAME.storyboard from the working directory.
		public static NSStoryboard FromName (string name) => new NSStoryboard (XDocument.Load (name + ".storyboard"));

		internal void ShowInitialWindow ()
		{
			var windowController = Element (document.Root.Attribute ("initialViewController").Value);
			var segue = windowController.Descendants ("segue").First ();
			var controller = Instantiate (segue.Attribute ("destination").Value);
			NSApplication.Show (controller, windowController.Descendants ("window").First ().Attribute ("title")?.Value ?? "");
		}

		XElement Element (string id) => document.Descendants ().First (e => (string)e.Attribute ("id") == id);

		// Creates a scene's controller and its views, sets its outlets, then calls ViewDidLoad and AwakeFromNib.
		NSViewController Instantiate (string id)
		{
			var scene = Element (id);
			var type = NSApplication.FindRegistered (scene.Attribute ("customClass").Value);
			var controller = (NSViewController)Activator.CreateInstance (type, IntPtr.Zero);
			objects [id] = controller;
			controller.View = (NSView)Build (scene.Element ("view"), controller);
			foreach (var outlet in scene.Element ("connections")?.Elements ("outlet") ?? Enumerable.Empty<XElement> ()) {
				string property = outlet.Attribute ("property").Value;
				var target = objects [outlet.Attribute ("destination").Value];
				(target as NSView)?.Names.Add (property);
				type.GetProperty (property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (controller, target);
			}
			controller.ViewDidLoad ();
			controller.AwakeFromNib ();
			return controller;
		}

		static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> {
			{ "view", typeof (NSView) }, { "button", typeof (NSButton) }, { "textField", typeof (NSTextField) },
			{ "secureTextField", typeof (NSSecureTextField) }, { "popUpButton", typeof (NSPopUpButton) },
			{ "progressIndicator", typeof (NSProgressIndicator) }, { "tabView", typeof (NSTabView) },
			{ "tabViewItem", typeof (NSTabViewItem) }, { "tableView", typeof (NSTableView) },
			{ "outlineView", typeof (NSOutlineView) }, { "tableColumn", typeof (NSTableColumn) },
		};

		NSObject Build (XElement element, NSViewController owner)
		{
			var obj = (NSObject)Activator.CreateInstance (kinds [element.Name.LocalName]);
			string title = (string)element.Attribute ("title") ?? "";
			switch (obj) {
			case NSButton button:
				button.Title = title;
				button.IsCheckBox = (string)element.Attribute ("type") == "check";
				button.State = (string)element.Attribute ("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
				foreach (var item in element.Descendants ("menuItem"))
					((button as NSPopUpButton)?.Items)?.Add (new NSMenuItem (item.Attribute ("title").Value));
				break;
			case NSControl control:
				control.StringValue = title;
				break;
			case NSTabViewItem item:
				item.Label = (string)element.Attribute ("label") ?? "";
				break;
			case NSTableColumn column:
				column.Identifier = (string)element.Attribute ("identifier") ?? "";
				column.Title = title;
				break;
			}
			if (obj is NSView view) {
				view.Hidden = (string)element.Attribute ("hidden") == "YES";
				if (view is NSControl control) {
					control.Enabled = (string)element.Attribute ("enabled") != "NO";
					var action = element.Element ("connections")?.Element ("action");
					control.Target = action != null ? owner : null;
					control.Action = (string)action?.Attribute ("selector");
					var segue = element.Element ("connections")?.Element ("segue");
					if (segue != null && control is NSButton button)
						button.Segue = (this, owner, segue.Attribute ("destination").Value, (string)segue.Attribute ("identifier"));
				}
			}
			if (element.Attribute ("id") != null)
				objects [element.Attribute ("id").Value] = obj;
			foreach (var child in element.Elements ().SelectMany (e => e.Name.LocalName == "subviews" || e.Name.LocalName == "tabViewItems" || e.Name.LocalName == "tableColumns" ? e.Elements () : new [] { e })) {
				if (!kinds.ContainsKey (child.Name.LocalName))
					continue;
				var built = Build (child, owner);
				if (obj is NSTabView tabs)
					tabs.Items.Add ((NSTabViewItem)built);
				else if (obj is NSTabViewItem tabItem)
					tabItem.View = (NSView)built;
				else if (obj is NSTableView table)
					table.Columns.Add ((NSTableColumn)built);
				else
					((NSView)obj).AddSubview ((NSView)built);
			}
			if (obj is NSTabView tabView)
				tabView.Select (tabView.Items.FirstOrDefault ());
			return obj;
		}

		// A button's segue: creates the destination, lets the source prepare it, and shows it as a modal window.
		internal static void Perform (NSButton button)
		{
			var (storyboard, source, destinationId, identifier) = button.Segue.Value;
			var destination = storyboard.Instantiate (destinationId);
			source.PrepareForSegue (new NSStoryboardSegue (identifier, source, destination), button);
			NSApplication.Show (destination, (string)storyboard.Element (destinationId).Attribute ("title") ?? "");
		}
	}
}
