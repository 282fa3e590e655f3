// Stands in for Aspose.Email.MailMessage, MailAddress and SaveOptions: MSG is read with MsgReader
// and written with MsgKit (through MapiMessage), EML is written with MimeKit.
using System;
using System.IO;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email
{
	// An e-mail address; a string that is no address throws FormatException.
	public class MailAddress
	{
		public string Address { get; }
		public string DisplayName { get; }

		// Parses "user@host" or "Name <user@host>".
		public MailAddress(string address)
		{
			var parsed = new System.Net.Mail.MailAddress(address ?? throw new ArgumentNullException(nameof(address)));
			Address = parsed.Address;
			DisplayName = parsed.DisplayName ?? "";
		}

		public MailAddress(string address, string displayName) : this(address) { DisplayName = displayName ?? ""; }

		public static implicit operator MailAddress(string address) => new MailAddress(address);

		public override string ToString() => DisplayName.Length > 0 ? $"\"{DisplayName}\" <{Address}>" : Address;
	}

	// The output format of MailMessage.Save.
	public class SaveOptions
	{
		internal readonly bool Eml;
		SaveOptions(bool eml) { Eml = eml; }
		public static SaveOptions DefaultMsgUnicode { get; } = new SaveOptions(false);
		public static SaveOptions DefaultEml { get; } = new SaveOptions(true);
	}

	public class MailMessage
	{
		public string Subject { get; set; } = "";
		public string BodyRtf { get; set; } = "";
		public DateTime Date { get; set; } = DateTime.Now;
		public MailAddress From { get; set; }
		internal MapiMessageFlags Flags;

		// Reads an MSG file.
		public static MailMessage Load(string path)
		{
			var m = MapiMessage.FromFile(path);
			var mail = new MailMessage { Subject = m.Subject, BodyRtf = m.BodyRtf, Flags = m.Flags };
			if (m.SentOn.HasValue) mail.Date = m.SentOn.Value;
			try { if (!string.IsNullOrEmpty(m.SenderEmail)) mail.From = new MailAddress(m.SenderEmail, m.SenderName); }
			catch (FormatException) { }
			return mail;
		}

		// Writes the message as MSG (Unicode) or as EML.
		public void Save(string path, SaveOptions options)
		{
			if (options == null) throw new ArgumentNullException(nameof(options));
			if (!options.Eml) { MapiMessage.FromMailMessage(this).Save(path); return; }
			var mime = new MimeMessage { Subject = Subject ?? "", Date = new DateTimeOffset(Date) };
			if (From != null) mime.From.Add(new MailboxAddress(From.DisplayName, From.Address));
			var html = MapiMessage.RtfToHtml(BodyRtf);
			var body = new BodyBuilder { TextBody = MapiMessage.HtmlToText(html) };
			if (html.Length > 0) body.HtmlBody = html;
			mime.Body = body.ToMessageBody();
			using (var stream = File.Create(path)) mime.WriteTo(stream);
		}
	}
}
