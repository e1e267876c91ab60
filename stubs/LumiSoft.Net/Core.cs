// Stand-in for LumiSoft.Net's Core helpers (no registry serves LumiSoft.Net): only what the project calls,
// handed on to MimeKit.
using System.Text;
using MimeKit.Utils;

namespace LumiSoft.Net {
	public static class Core {
		/// <summary>Decodes the RFC 2047 encoded-words of a header text ("=?utf-8?B?...?=") into plain text.</summary>
		public static string CanonicalDecode(string text) {
			if (string.IsNullOrEmpty(text)) return text;
			return Rfc2047.DecodeText(Encoding.UTF8.GetBytes(text));
		}
	}
}
