// Stand-in for Xamarin.Mac's Foundation namespace: the members that the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppKit;

namespace Foundation
{
	[AttributeUsage (AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public class OutletAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		public ActionAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class NSObject : IDisposable
	{
		public NSObject () { }
		public NSObject (IntPtr handle) { }

		public virtual void AwakeFromNib () { }

		// Queues the work for the main loop, which runs it between input lines.
		public void BeginInvokeOnMainThread (Action action) => NSApplication.Queue.Enqueue (action);

		/// <summary>
		/// Does nothing in this stub, unlike Xamarin.Mac, which releases the native object.
		/// </summary>
		public void Dispose () { }
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string path) { Path = path; }
		public string Path { get; }
	}

	public class NSIndexSet : NSObject, IEnumerable<nuint>
	{
		readonly List<int> indexes;
		public NSIndexSet (IEnumerable<int> rows) { indexes = rows.Distinct ().OrderBy (r => r).ToList (); }
		public nuint Count => (nuint)indexes.Count;
		public IEnumerator<nuint> GetEnumerator () => indexes.Select (r => (nuint)r).GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}
}
