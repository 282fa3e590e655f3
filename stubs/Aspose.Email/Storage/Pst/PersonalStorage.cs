// Stands in for Aspose.Email.Storage.Pst. No served package writes PST files, so this is a plain
// stand-in: the ".pst" is an OLE compound file (OpenMcdf) with a storage per folder ("F<n>", its
// name in a "Name" stream), a stream per message ("M<n>") holding the message's MSG bytes, and the
// store's display name in a root stream "DisplayName". Every call writes through to the file.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;
using OpenMcdf;

namespace Aspose.Email.Storage.Pst
{
	public enum FileFormatVersion { Ansi, Unicode }

	public class PersonalStorage : IDisposable
	{
		public FolderInfo RootFolder { get; }
		public MessageStore Store { get; }

		PersonalStorage(string path) { RootFolder = new FolderInfo(path, new string[0], ""); Store = new MessageStore(path); }

		// Makes a new, empty store file (an existing file is replaced).
		public static PersonalStorage Create(string path, FileFormatVersion version)
		{
			using (var root = RootStorage.Create(path, OpenMcdf.Version.V4, StorageModeFlags.None))
				FolderInfo.WriteText(root, "Format", version.ToString());
			return new PersonalStorage(path);
		}

		// Releases the store; every call has already written through, so nothing is left open.
		public void Dispose() { }
	}

	public class MessageStore
	{
		readonly string path;
		internal MessageStore(string path) { this.path = path; }

		// Sets the store's display name.
		public void ChangeDisplayName(string name) { FolderInfo.Edit(path, new string[0], s => FolderInfo.WriteText(s, "DisplayName", name)); }
	}

	public class FolderInfo
	{
		readonly string file;
		readonly string[] entries;
		public string DisplayName { get; }

		internal FolderInfo(string file, string[] entries, string name) { this.file = file; this.entries = entries; DisplayName = name; }

		// The subfolder with that name, or null when there is none.
		public FolderInfo GetSubFolder(string name, bool ignoreCase)
		{
			var cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			using (var root = RootStorage.OpenRead(file, StorageModeFlags.None))
			{
				var folder = Walk(root, entries);
				foreach (var e in folder.EnumerateEntries().Where(e => e.Type == EntryType.Storage && e.Name.StartsWith("F")))
				{
					var sub = ReadText(folder.OpenStorage(e.Name), "Name");
					if (string.Equals(sub, name, cmp)) return new FolderInfo(file, entries.Concat(new[] { e.Name }).ToArray(), sub);
				}
			}
			return null;
		}

		// Adds a subfolder and returns it.
		public FolderInfo AddSubFolder(string name)
		{
			string entry = null;
			Edit(file, entries, s => {
				entry = NextName(s, "F", EntryType.Storage);
				WriteText(s.CreateStorage(entry), "Name", name);
			});
			return new FolderInfo(file, entries.Concat(new[] { entry }).ToArray(), name);
		}

		// Adds a message (as its MSG bytes) and returns its entry id.
		public string AddMessage(MapiMessage message)
		{
			var bytes = message.ToBytes();
			string entry = null;
			Edit(file, entries, s => {
				entry = NextName(s, "M", EntryType.Stream);
				using (var stream = s.CreateStream(entry)) stream.Write(bytes, 0, bytes.Length);
			});
			return string.Join("/", entries.Concat(new[] { entry }));
		}

		// Opens the file, runs the change on the folder at that path and flushes it.
		internal static void Edit(string file, string[] path, Action<OpenMcdf.Storage> change)
		{
			using (var root = RootStorage.Open(file, FileMode.Open, StorageModeFlags.None))
				change(Walk(root, path));
		}

		static OpenMcdf.Storage Walk(OpenMcdf.Storage root, string[] path)
		{
			foreach (var name in path) root = root.OpenStorage(name);
			return root;
		}

		static string NextName(OpenMcdf.Storage s, string prefix, EntryType type)
		{
			return prefix + s.EnumerateEntries().Count(e => e.Type == type && e.Name.StartsWith(prefix));
		}

		internal static void WriteText(OpenMcdf.Storage s, string name, string text)
		{
			if (s.ContainsEntry(name)) s.Delete(name);
			var bytes = Encoding.Unicode.GetBytes(text ?? "");
			using (var stream = s.CreateStream(name)) stream.Write(bytes, 0, bytes.Length);
		}

		static string ReadText(OpenMcdf.Storage s, string name)
		{
			using (var stream = s.OpenStream(name))
			using (var reader = new StreamReader(stream, Encoding.Unicode)) return reader.ReadToEnd();
		}
	}
}
