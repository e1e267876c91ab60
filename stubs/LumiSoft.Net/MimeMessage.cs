// Stand-in for the LumiSoft.Net MIME message model that the project calls (no registry serves LumiSoft.Net).
// Only the called members are here; Mime and MimeEntity wrap a MimeKit.MimeMessage and its parts, which do the work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace LumiSoft.Net.Mime {
	public enum ContentDisposition_enum { NotSpecified, Attachment, Inline }

	/// <summary>The media types the code tells apart; every other type reads as NotSpecified.</summary>
	public enum MediaType_enum { NotSpecified, Message_rfc822 }

	/// <summary>A MIME message: its main entity (the header), its bodies and its parts.</summary>
	public class Mime {
		readonly MimeMessage message;

		public Mime() : this(new MimeMessage()) { }
		Mime(MimeMessage message) { this.message = message; MainEntity = new MimeEntity(message); }

		/// <summary>A file to attach: its bytes (or, without them, the file fileName names), name, type and whether the html body shows it (IsRelated, by contentId).</summary>
		public class AttachmentData {
			public string contentId;
			public string fileName;
			public string mimeType;
			public MediaType_enum mediaType;
			public byte[] databf;
			public bool IsInline;
			public bool IsRelated;
		}

		/// <summary>A message carried inside another (message/rfc822), as an attachment or inline.</summary>
		public class SubMessageData {
			public SubMessageData(string messageId, byte[] data, bool asAttachment) { MessageId = messageId; Data = data; AsAttachment = asAttachment; }
			public string MessageId { get; private set; }
			public byte[] Data { get; private set; }
			public bool AsAttachment { get; private set; }
		}

		public MimeEntity MainEntity { get; private set; }
		public string BodyText { get { return message.TextBody; } }
		public string BodyHtml { get { return message.HtmlBody; } }

		IEnumerable<MimeKit.MimeEntity> Parts { get { return message.BodyParts.Where(p => p != message.TextBodyPart() && p != message.HtmlBodyPart()); } }

		/// <summary>The parts that are attachments: a disposition of attachment, a file name, or a carried message.</summary>
		public MimeEntity[] Attachments {
			get { return Parts.Where(p => p.IsAttachment || p is MessagePart || (p is MimePart && ((MimePart)p).FileName != null)).Select(p => new MimeEntity(p)).ToArray(); }
		}

		/// <summary>The parts that have a Content-ID (the ones an html body refers to as cid:).</summary>
		public MimeEntity[] IdentifiableEntities {
			get { return Parts.Where(p => p.ContentId != null).Select(p => new MimeEntity(p)).ToArray(); }
		}

		public MimeEntity[] FindEnities(MediaType_enum type) {
			return message.BodyParts.Select(p => new MimeEntity(p)).Where(e => e.ContentType == type).ToArray();
		}

		public byte[] ToByteData() {
			using (var stream = new MemoryStream()) {
				message.WriteTo(stream);
				return stream.ToArray();
			}
		}

		public static Mime Parse(string fileName) { return new Mime(MimeMessage.Load(fileName)); }
		public static Mime Parse(byte[] data) { using (var stream = new MemoryStream(data)) return new Mime(MimeMessage.Load(stream)); }

		/// <summary>
		/// Builds a message from, to, with the subject, a text and/or html body, the attachments (related ones are
		/// linked to the html body by their content id) and a carried message.
		/// </summary>
		public static Mime CreateSimple(AddressList from, AddressList to, string subject, string bodyText, string bodyHtml, AttachmentData[] attachments, SubMessageData subMessage) {
			var mime = new Mime();
			if (from != null) mime.MainEntity.From = from;
			if (to != null) mime.MainEntity.To = to;
			mime.MainEntity.Subject = subject ?? "";
			mime.message.MessageId = MimeKit.Utils.MimeUtils.GenerateMessageId(MimeUtils.MailerDomainID ?? "localhost");

			var builder = new BodyBuilder { TextBody = bodyText, HtmlBody = bodyHtml };
			foreach (AttachmentData data in attachments ?? new AttachmentData[0]) {
				string name = data.fileName == null ? "attachment" : data.fileName.Substring(data.fileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
				byte[] bytes = data.databf ?? File.ReadAllBytes(data.fileName);
				ContentType type = data.mediaType == MediaType_enum.Message_rfc822 ? new ContentType("message", "rfc822")
					: ContentType.Parse(string.IsNullOrEmpty(data.mimeType) ? "application/octet-stream" : data.mimeType);
				var part = data.IsRelated ? builder.LinkedResources.Add(name, bytes, type) : builder.Attachments.Add(name, bytes, type);
				if (data.contentId != null) part.ContentId = data.contentId;
				if (data.IsInline) part.ContentDisposition = new ContentDisposition(ContentDisposition.Inline) { FileName = name };
			}
			if (subMessage != null) {
				MessagePart carried;
				using (var stream = new MemoryStream(subMessage.Data))
					carried = new MessagePart { Message = MimeMessage.Load(stream) };
				carried.ContentDisposition = new ContentDisposition(subMessage.AsAttachment ? ContentDisposition.Attachment : ContentDisposition.Inline);
				if (subMessage.MessageId != null) carried.ContentId = subMessage.MessageId;
				builder.Attachments.Add(carried);
			}
			mime.message.Body = builder.ToMessageBody();
			return mime;
		}
	}

	static class MessageBodies {
		internal static MimeKit.MimeEntity TextBodyPart(this MimeMessage m) { return m.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsPlain && !p.IsAttachment); }
		internal static MimeKit.MimeEntity HtmlBodyPart(this MimeMessage m) { return m.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsHtml && !p.IsAttachment); }
	}

	/// <summary>
	/// One entity of a message: the main one (the message's header fields) or a part (its content type,
	/// disposition, id and data).
	/// </summary>
	public class MimeEntity {
		readonly MimeMessage message;
		readonly MimeKit.MimeEntity part;

		internal MimeEntity(MimeMessage message) { this.message = message; Header = new HeaderFieldCollection(message.Headers); }
		internal MimeEntity(MimeKit.MimeEntity part) { this.part = part; Header = new HeaderFieldCollection(part.Headers); }

		public HeaderFieldCollection Header { get; private set; }

		public string Subject { get { return message.Subject; } set { message.Subject = value; } }
		public DateTime Date { get { return message.Date.LocalDateTime; } set { message.Date = value; } }

		/// <summary>The Message-ID with its angle brackets ("&lt;id@host&gt;"), or null.</summary>
		public string MessageID { get { return Bracket(message.MessageId); } set { message.MessageId = Unbracket(value); } }
		public string InReplyTo { get { return Bracket(message.InReplyTo); } set { message.InReplyTo = Unbracket(value); } }

		static string Bracket(string id) { return string.IsNullOrEmpty(id) ? null : "<" + id + ">"; }
		static string Unbracket(string id) { return id == null ? null : id.Trim('<', '>', ' '); }

		public MailboxAddress Sender {
			get { return message.Sender == null ? null : new MailboxAddress(message.Sender.Name, message.Sender.Address); }
			set { message.Sender = value == null ? null : value.ToMimeKit(); }
		}

		public AddressList From { get { return Live(message.From); } set { Set(message.From, value); } }
		public AddressList To { get { return Live(message.To); } set { Set(message.To, value); } }
		public AddressList Cc { get { return Live(message.Cc); } set { Set(message.Cc, value); } }
		public AddressList Bcc { get { return Live(message.Bcc); } set { Set(message.Bcc, value); } }
		/// <summary>Null when the message has no Reply-To.</summary>
		public AddressList ReplyTo { get { return message.ReplyTo.Count == 0 ? null : Live(message.ReplyTo); } set { Set(message.ReplyTo, value); } }

		static AddressList Live(InternetAddressList list) { return new AddressList(list); }
		static void Set(InternetAddressList list, AddressList value) {
			var items = value == null ? new List<InternetAddress>() : value.Items.ToList();
			list.Clear();
			list.AddRange(items);
		}

		public MediaType_enum ContentType {
			get { return part is MessagePart || (part != null && part.ContentType.IsMimeType("message", "rfc822")) ? MediaType_enum.Message_rfc822 : MediaType_enum.NotSpecified; }
		}
		public string ContentType_Name { get { return part.ContentType.Name; } }
		public string ContentID { get { return part.ContentId; } }
		public string ContentDescription { get { return part.Headers[HeaderId.ContentDescription]; } }
		public ContentDisposition_enum ContentDisposition {
			get {
				if (part.ContentDisposition == null) return ContentDisposition_enum.NotSpecified;
				return part.ContentDisposition.IsAttachment ? ContentDisposition_enum.Attachment : ContentDisposition_enum.Inline;
			}
		}
		public string ContentDisposition_FileName { get { return part.ContentDisposition == null ? null : part.ContentDisposition.FileName; } }

		/// <summary>The decoded content of the part; for a carried message, the message's bytes.</summary>
		public byte[] Data {
			get {
				using (var stream = new MemoryStream()) {
					if (part is MessagePart) ((MessagePart)part).Message.WriteTo(stream);
					else if (part is MimePart) ((MimePart)part).Content.DecodeTo(stream);
					return stream.ToArray();
				}
			}
		}
	}

	public abstract class Address {
	}

	public class MailboxAddress : Address {
		public MailboxAddress(string displayName, string emailAddress) { DisplayName = displayName; EmailAddress = emailAddress; }
		public string DisplayName { get; private set; }
		public string EmailAddress { get; private set; }

		/// <summary>Parses "Name &lt;user@host&gt;" or "user@host".</summary>
		public static MailboxAddress Parse(string text) {
			var parsed = MimeKit.MailboxAddress.Parse(text);
			return new MailboxAddress(parsed.Name, parsed.Address);
		}

		internal MimeKit.MailboxAddress ToMimeKit() { return new MimeKit.MailboxAddress(DisplayName ?? "", EmailAddress); }

		public override string ToString() { return ToMimeKit().ToString(); }
	}

	/// <summary>A list of addresses; the one a message's entity hands out writes through to the message.</summary>
	public class AddressList : IEnumerable<Address> {
		readonly InternetAddressList list;

		public AddressList() : this(new InternetAddressList()) { }
		internal AddressList(InternetAddressList list) { this.list = list; }

		internal IEnumerable<InternetAddress> Items { get { return list; } }

		public int Count { get { return list.Count; } }
		public Address this[int index] { get { return ToAddress(list[index]); } }

		public void Add(Address address) {
			var mailbox = (MailboxAddress)address;
			list.Add(mailbox.ToMimeKit());
		}

		static Address ToAddress(InternetAddress address) {
			var mailbox = address as MimeKit.MailboxAddress;
			return mailbox == null ? new MailboxAddress(address.Name, null) : new MailboxAddress(mailbox.Name, mailbox.Address);
		}

		/// <summary>The addresses as a reader sees them: "Ann &lt;ann@example.com&gt;, bob@example.com".</summary>
		public string ToAddressListView() { return string.Join(", ", list.Select(a => a.ToString())); }

		public IEnumerator<Address> GetEnumerator() { return list.Select(ToAddress).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
