// Stand-in for the LumiSoft.Net MIME classes that the project calls (no registry serves LumiSoft.Net).
// Only the called members are here; parsing, building and writing messages is handed on to MimeKit
// (Mime and MimeEntity wrap a MimeKit.MimeMessage and its parts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumiSoft.Net.Mime {

	/// <summary>One header field: its name with the colon ("Subject:") and its decoded, unfolded value.</summary>
	public class HeaderField {
		public HeaderField(string name, string value) { Name = name; Value = value; }
		public string Name { get; private set; }
		public string Value { get; set; }
	}

	/// <summary>The header fields of a message, in their order.</summary>
	public class HeaderFieldCollection {
		readonly List<HeaderField> fields = new List<HeaderField>();
		readonly MimeKit.HeaderList headers;

		public HeaderFieldCollection() { }

		/// <summary>The header of a message: reads and adds go to its MimeKit header list.</summary>
		internal HeaderFieldCollection(MimeKit.HeaderList headers) { this.headers = headers; }

		/// <summary>Adds the field, or replaces the field of its name that the message holds.</summary>
		public void Add(HeaderField field) {
			if (headers == null) { fields.Add(field); return; }
			headers[field.Name.TrimEnd(':')] = field.Value;
		}

		/// <summary>Parses the header block at the start of the text (up to the first blank line).</summary>
		public void Parse(string headerText) {
			fields.Clear();
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(headerText)))
				foreach (var header in MimeKit.HeaderList.Load(stream))
					fields.Add(new HeaderField(header.Field + ":", header.Value.Trim()));
		}

		/// <summary>Gets the first field of the name ("From:" or "From", any case), or null.</summary>
		public HeaderField GetFirst(string name) {
			if (headers != null) {
				int i = headers.IndexOf(name.TrimEnd(':'));
				return i < 0 ? null : new HeaderField(headers[i].Field + ":", headers[i].Value.Trim());
			}
			name = name.TrimEnd(':') + ":";
			return fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
		}
	}

	public static class MimeUtils {
		/// <summary>The domain of the Message-IDs that Mime.CreateSimple gives.</summary>
		public static string MailerDomainID { get; set; }

		/// <summary>Parses an RFC 2822 date into local time; throws FormatException when it is not one.</summary>
		public static DateTime ParseDate(string date) {
			DateTimeOffset value;
			if (!MimeKit.Utils.DateUtils.TryParse(date, out value))
				throw new FormatException("Invalid date: " + date);
			return value.LocalDateTime;
		}
	}
}
