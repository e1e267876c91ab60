// Stand-in for the LumiSoft.Net MIME classes that the project calls (no registry serves LumiSoft.Net).
// Only the called members are here; header and date parsing is handed on to MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumiSoft.Net.Mime {
	/// <summary>A MIME message (named by the mail code as a message's parsed form).</summary>
	public class Mime {
	}

	/// <summary>One header field: its name with the colon ("Subject:") and its decoded, unfolded value.</summary>
	public class HeaderField {
		public HeaderField(string name, string value) { Name = name; Value = value; }
		public string Name { get; private set; }
		public string Value { get; private set; }
	}

	/// <summary>The header fields of a message, in their order.</summary>
	public class HeaderFieldCollection {
		readonly List<HeaderField> fields = new List<HeaderField>();

		/// <summary>Parses the header block at the start of the text (up to the first blank line).</summary>
		public void Parse(string headerText) {
			fields.Clear();
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(headerText)))
				foreach (var header in MimeKit.HeaderList.Load(stream))
					fields.Add(new HeaderField(header.Field + ":", header.Value.Trim()));
		}

		/// <summary>Gets the first field of the name ("From:" or "From", any case), or null.</summary>
		public HeaderField GetFirst(string name) {
			name = name.TrimEnd(':') + ":";
			return fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
		}
	}

	public static class MimeUtils {
		/// <summary>Parses an RFC 2822 date into local time; throws FormatException when it is not one.</summary>
		public static DateTime ParseDate(string date) {
			DateTimeOffset value;
			if (!MimeKit.Utils.DateUtils.TryParse(date, out value))
				throw new FormatException("Invalid date: " + date);
			return value.LocalDateTime;
		}
	}
}
