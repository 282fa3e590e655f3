// Stands in for Aspose.Email.Mapi.MapiMessage: MSG files are read with MsgReader and written with
// MsgKit; OpenMcdf then sets the message flags, which MsgKit computes on its own.
using System;
using System.IO;
using System.Text;
using MimeKit.Text;
using MsgKit;
using OpenMcdf;
using RtfPipe;

namespace Aspose.Email.Mapi
{
	// PR_MESSAGE_FLAGS bits, with their MAPI values.
	[Flags]
	public enum MapiMessageFlags
	{
		MSGFLAG_READ = 0x1,
		MSGFLAG_UNMODIFIED = 0x2,
		MSGFLAG_SUBMIT = 0x4,
		MSGFLAG_UNSENT = 0x8,
		MSGFLAG_HASATTACH = 0x10,
		MSGFLAG_FROMME = 0x20,
	}

	public class MapiMessage
	{
		const uint PR_MESSAGE_FLAGS = 0x0E070003;
		public string Subject { get; set; } = "";
		public string BodyRtf { get; set; } = "";
		internal string SenderEmail, SenderName;
		internal DateTime? SentOn;
		internal MapiMessageFlags Flags = MapiMessageFlags.MSGFLAG_UNSENT;

		// Replaces the message flags.
		public void SetMessageFlags(MapiMessageFlags flags) { Flags = flags; }

		// Reads an MSG file: subject, RTF body, sender, date and flags.
		public static MapiMessage FromFile(string path)
		{
			using (var msg = new MsgReader.Outlook.Storage.Message(path, FileAccess.Read))
			{
				var m = new MapiMessage {
					Subject = msg.Subject ?? "", BodyRtf = msg.BodyRtf ?? "",
					SenderEmail = msg.Sender?.Email, SenderName = msg.Sender?.DisplayName,
					SentOn = msg.SentOn?.LocalDateTime,
				};
				if (msg.GetMapiProperty("0E07") is int flags) m.Flags = (MapiMessageFlags)flags;
				return m;
			}
		}

		// Converts a MailMessage (subject, RTF body, sender, date) to a MAPI message.
		public static MapiMessage FromMailMessage(MailMessage mail)
		{
			return new MapiMessage {
				Subject = mail.Subject, BodyRtf = mail.BodyRtf, SentOn = mail.Date, Flags = mail.Flags,
				SenderEmail = mail.From?.Address, SenderName = mail.From?.DisplayName,
			};
		}

		// Writes the message as an MSG file.
		public void Save(string path) { File.WriteAllBytes(path, ToBytes()); }

		// Builds the MSG file's bytes with MsgKit, then sets PR_MESSAGE_FLAGS.
		internal byte[] ToBytes()
		{
			var sender = string.IsNullOrEmpty(SenderEmail) ? null : new Sender(SenderEmail, SenderName ?? "");
			using (var email = new MsgKit.Email(sender, Subject ?? ""))
			using (var ms = new MemoryStream())
			{
				if (SentOn.HasValue) email.SentOn = SentOn.Value.ToUniversalTime();
				email.BodyText = HtmlToText(RtfToHtml(BodyRtf));
				if (!string.IsNullOrEmpty(BodyRtf)) { email.BodyRtf = AsciiRtf(BodyRtf); email.BodyRtfCompressed = true; }
				email.Save(ms);
				SetFlags(ms, (int)Flags);
				return ms.ToArray();
			}
		}

		// Overwrites the PR_MESSAGE_FLAGS value in the top-level property stream.
		static void SetFlags(MemoryStream msg, int flags)
		{
			msg.Position = 0;
			using (var root = RootStorage.Open(msg, StorageModeFlags.LeaveOpen))
			using (var props = root.OpenStream("__properties_version1.0"))
			{
				var entry = new byte[16];
				for (props.Position = 32; props.Read(entry, 0, 16) == 16;)
					if (BitConverter.ToUInt32(entry, 0) == PR_MESSAGE_FLAGS) {
						props.Position -= 8;
						props.Write(BitConverter.GetBytes(flags), 0, 4);
						return;
					}
			}
		}

		// MsgKit stores RTF as ASCII, so any raw non-ASCII character becomes an RTF \\uN? escape.
		static string AsciiRtf(string rtf)
		{
			var ascii = new StringBuilder(rtf.Length);
			foreach (var c in rtf) ascii.Append(c < 128 ? c.ToString() : "\\u" + (short)c + "?");
			return ascii.ToString();
		}

		// RTF to HTML with RtfPipe ("" for no RTF).
		internal static string RtfToHtml(string rtf)
		{
			return string.IsNullOrWhiteSpace(rtf) ? "" : Rtf.ToHtml(new RtfSource(new StringReader(rtf)), new RtfHtmlSettings());
		}

		// HTML to plain text with MimeKit's tokenizer: text kept, a line break after each block.
		internal static string HtmlToText(string html)
		{
			var text = new StringBuilder();
			var hidden = false;
			var tokens = new HtmlTokenizer(new StringReader(html ?? ""));
			while (tokens.ReadNextToken(out var token))
				if (token is HtmlDataToken data && !hidden) text.Append(data.Data.Replace('\u00A0', ' '));
				else if (token is HtmlTagToken tag) {
					if (tag.Id == HtmlTagId.Style || tag.Id == HtmlTagId.Script || tag.Id == HtmlTagId.Title) hidden = !tag.IsEndTag;
					else if (tag.Id == HtmlTagId.Br || tag.IsEndTag && Array.IndexOf(Blocks, tag.Id) >= 0) text.Append("\r\n");
				}
			return text.ToString().Trim();
		}

		static readonly HtmlTagId[] Blocks = { HtmlTagId.P, HtmlTagId.Div, HtmlTagId.LI, HtmlTagId.TR, HtmlTagId.H1,
			HtmlTagId.H2, HtmlTagId.H3, HtmlTagId.H4, HtmlTagId.H5, HtmlTagId.H6 };
	}
}
