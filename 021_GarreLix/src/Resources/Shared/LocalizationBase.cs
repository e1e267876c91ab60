/*
 * Provides shared helpers for localization resources: a write-once code page, the assembly's
 * directory, extraction of a key from a quoted or macro-wrapped string, and newline normalization.
 * ParseQuotedValue and EscapeNewlines are static and keep no state beyond one shared compiled
 * regex.
 */
using System;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GarreLix.Resources.Shared
{
	#region Resource Base Class
	/// <summary>
	/// Base class for localization resources.
	/// </summary>
	public class LocalizationBase
	{
		#region Constants
		public const int
			LargeBufferSize = 16,

			SmallBufferSize = 4,

			MediumBufferSize = 8;
		#endregion

		#region The Properties
		public static int CodePage
		{
			get { return codePage; }
			// Only the first assignment takes effect; later ones are ignored once codePage is no
			// longer -1.
			set { if (codePage == -1) codePage = value; }
		}
		private static int codePage = -1;

		public static object SyncRoot = new object();

		/// <summary>
		/// Matches either a _T( macro opening followed by a double quote, or a single quote.
		/// </summary>
		private static Regex MultiPlatformRe = new Regex(@"_T\s*\(\s*""|'");

		public virtual bool SupportsLocalization
		{
			get { return true; }
		}

		public bool IsLoaded = false;

		public string GetAssemblyDirectory()
		{
			string sPath = Assembly.GetExecutingAssembly().CodeBase.Substring(8);
			int i = sPath.LastIndexOf('/');
			sPath = sPath.Substring(0, i);

			return sPath;
		}
		#endregion

		#region The methods
		public virtual void SetCultures(CultureInfo[] Cultures)
		{
		}

		/// <summary>
		/// Strips a leading _T(" or ' wrapper, or surrounding double quotes, and stores the rest as
		/// Key. A regex match counts only if it starts at the first non-whitespace character.
		/// Example: _T("Hello") loses the matched prefix and becomes Hello"), then loses the
		/// trailing ')' and the last character, leaving Hello.
		/// </summary>
		public static ResourceDescriptor ParseQuotedValue(string hdr)
		{
			ResourceDescriptor Object = new ResourceDescriptor();
			Match M = MultiPlatformRe.Match(hdr);
			if (M.Success)
			{
				int i = 0;
				while (" \t\r\n".IndexOf(hdr[i]) != -1)
					i++;
				if (M.Index == i)
				{
					hdr = hdr.Substring(M.Index + M.Length);
					hdr = hdr.TrimEnd();
					Object.Key = hdr.TrimEnd(')');
					Object.Key = Object.Key.TrimEnd();
					Object.Key = Object.Key.Substring(0, Object.Key.Length - 1);
				}
				else if (hdr.Trim().StartsWith("\""))
					Object.Key = hdr.Trim().Trim('"');
				else
					Object.Key = hdr;
			}
			else
				if (hdr.Trim().StartsWith("\""))
				{
					hdr = hdr.Trim();
					Object.Key = hdr.Trim('"');
				}
				else
					Object.Key = hdr;
			return Object;
		}
		#endregion

		#region Text Processing
		public static string EscapeNewlines(string text, bool MultiLine)
		{
			bool Default = false;

			return EscapeNewlines(text,MultiLine,ref Default);
		}

		/// <summary>
		/// Converts each bare LF into CRLF. In multi-line mode it also turns unescaped literal \n
		/// sequences into LF, and an unescaped literal \r directly before one into CR, so a\r\nb
		/// typed as text becomes a real CRLF. Forced is set whenever anything changes.
		/// </summary>
		public static string EscapeNewlines(string text, bool MultiLine, ref bool Forced)
		{
			int i = text.IndexOf('\n');
			if (i == -1 && (!MultiLine || text.IndexOf(@"\n") == -1))
				//This line has no new lines, and we are entering multi lines.
				return text;

			int offset = 0;
			StringBuilder builder = new StringBuilder(text);
			while (i != -1)
			{
				char c;
				if (i <= 0)
					c = ' ';
				else
					c = builder[i + offset - 1];
				if (c != '\r')
				{
					builder = builder.Insert(i + offset, "\r");
					// offset maps indexes in the original text to positions in the growing
					// builder.
					offset += "\r".Length;
					if (!Forced)
					{
						Forced = true;
					}
				}
				i = text.IndexOf('\n', i + '\n'.ToString().Length);
			}
			if (!MultiLine)
				return builder.ToString();
			else
			{
				if (Forced)
				{
					text = builder.ToString();
					builder = new StringBuilder(text);
				}
				offset = 0;
				i = text.IndexOf(@"\n");
				while (i != -1)
				{
					int j = i, slash;
					// An odd number of backslashes before this one means the backslash itself is
					// escaped, so the pair is left as text.
					for (slash = 0; j > 0 && text[--j] == '\\'; slash++) ;
					if (slash % 2 != 0)
					{
						i = text.IndexOf(@"\n", i + 2);
						continue;
					}
					builder = builder.Remove(i + offset, 2);
					builder = builder.Insert(i + offset, "\n");
					char c;
					if (i <= 0)
						c = ' ';
					else
						c = text[i - 1];
					if (i + offset >= 2 && c == 'r' && text[i - 2] == '\\')
					{
						for (j = i - 2, slash = 0; j + offset > 0 && text[--j] == '\\'; slash++) ;
						if (slash % 2 == 0)
						{
							builder = builder.Remove(i + offset - 2, 2);
							builder = builder.Insert(i + offset - 2, "\r");
							offset--;
						}
					}
					if (!Forced)
					{
						Forced = true;
					}
					offset--;
					i = text.IndexOf(@"\n", i + 2);
				}
				return builder.ToString();
			}
		}
		#endregion
	}
	#endregion
}
