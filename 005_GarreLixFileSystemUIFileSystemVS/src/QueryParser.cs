/*
 * Parses filter query text and supplies the lexical helpers the parsing code uses. ParseQuery runs
 * a loop in which the current FilterExpression parses a token at the current position and returns
 * the tokens it consumed. The first token's Successor becomes the next expression, and the text is
 * accepted only if the loop ends back at the top expression. The helpers MatchAt, SkipWhitespace,
 * ReadUntilToken, FindNextSeparator, TryMatchOperator and TryStripSuffix all read the shared
 * WhitespaceChars, LineBreakChars, SymbolTokens and ClosingTokens tables, so editing a table
 * changes every one of them. GetResourceString keeps its lookups in a shared cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// 过滤查询文本的解析辅助方法
	/// </summary>
	public static class QueryParser
	{
		public static QueryToken DefaultNode { get; set; } = new QueryToken();

		internal static FilterRule[] equalityOperators = new FilterRule[]
		{
			new FilterRule("==", FilterOperator.Create("==").DisplayName, null, false),
			new FilterRule("!=", FilterOperator.Create("!=").DisplayName, null, false)
		};

		/// <summary>
		/// Repeats the comparison symbols and adds text-match symbols, each with a negated "!"
		/// form; only "contains" passes true as the last argument here, while in rangeOperators it
		/// is "==".
		/// </summary>
		internal static FilterRule[] textOperators = new FilterRule[]
		{
			new FilterRule("contains", FilterOperator.Create("contains").DisplayName, null, true),
			new FilterRule("starts with", FilterOperator.Create("starts with").DisplayName, null, false),
			new FilterRule("ends with", FilterOperator.Create("ends with").DisplayName, null, false),
			new FilterRule("!contains", StringResources.OpNotContainWord, null, false),
			new FilterRule("!starts with", StringResources.OpNotStartWithWord, null, false),
			new FilterRule("!ends with", StringResources.OpNotEndWithWord, null, false),
			new FilterRule("==", FilterOperator.Create("==").DisplayName, null, false),
			new FilterRule("!=", FilterOperator.Create("!=").DisplayName, null, false),
			new FilterRule(">", FilterOperator.Create(">").DisplayName, null, false),
			new FilterRule(">=", FilterOperator.Create(">=").DisplayName, null, false),
			new FilterRule("<", FilterOperator.Create("<").DisplayName, null, false),
			new FilterRule("<=", FilterOperator.Create("<=").DisplayName, null, false)
		};

		/// <summary>
		/// Each range symbol has a "!" negated twin, and its display word and tip both come from
		/// StringResources.
		/// </summary>
		internal static FilterRule[] rangeOperators = new FilterRule[]
		{
			new FilterRule("==", FilterOperator.Create("==").DisplayName, null, true),
			new FilterRule("!=", FilterOperator.Create("!=").DisplayName, null, false),
			new FilterRule(">", FilterOperator.Create(">").DisplayName, null, false),
			new FilterRule(">=", FilterOperator.Create(">=").DisplayName, null, false),
			new FilterRule("<", FilterOperator.Create("<").DisplayName, null, false),
			new FilterRule("<=", FilterOperator.Create("<=").DisplayName, null, false),
			new FilterRule("range[]", StringResources.OpRangeIIWord, StringResources.OpRangeIITip, false),
			new FilterRule("range[)", StringResources.OpRangeIEWord, StringResources.OpRangeIETip, false),
			new FilterRule("range(]", StringResources.OpRangeEIWord, StringResources.OpRangeEITip, false),
			new FilterRule("range()", StringResources.OpRangeEEWord, StringResources.OpRangeEETip, false),
			new FilterRule("!range[]", StringResources.OpOutRangeIIWord, StringResources.OpOutRangeIITip, false),
			new FilterRule("!range[)", StringResources.OpOutRangeIEWord, StringResources.OpOutRangeIETip, false),
			new FilterRule("!range(]", StringResources.OpOutRangeEIWord, StringResources.OpOutRangeEITip, false),
			new FilterRule("!range()", StringResources.OpOutRangeEEWord, StringResources.OpOutRangeEETip, false)
		};

		/// <summary>
		/// RaiseChanged invokes this handler; when it is null, nothing is called.
		/// </summary>
		public static NodeHandler Changed = null;

		public static bool IsEnabled = true;

		public static char[] WhitespaceChars = new char[] { ' ', '\t', '\r', '\n' };

		public static char[] LineBreakChars = new char[] { '\r', '\n' };

		public static string[] SymbolTokens = new string[] { "!", "(", ")", "&&", "||", "+", "-", "*", "/", "\\", "[", "]", "{", "}" };

		/// <summary>
		/// Only symbols listed here make TryMatchOperator report isClosing.
		/// </summary>
		public static string[] ClosingTokens = new string[] { ")" };

		/// <summary>
		/// Caches found values and fallbacks alike by resource id, so the first defaultValue given
		/// for a missing id is returned on every later call.
		/// </summary>
		private static Dictionary<string, string> resourceCache = new Dictionary<string, string>();

		/// <summary>
		/// 解析查询文本，成功时返回根子表达式，失败时返回空。
		/// </summary>
		public static FilterExpression ParseQuery(FilterExpression root, string query, out bool hasError)
		{
			hasError = false;
			// Null or empty text returns before root is touched, so no error is reported and root
			// may be null here.
			if (string.IsNullOrEmpty(query))
			{
				hasError = false;
				return null;
			}

			FilterExpression result = root.CreateNode();
			FilterExpression current = result;
			List<QueryToken> tokens = null;
			int position = 0;
			int length = 0;
			// Steps over leading whitespace; for "  a", length becomes 2 and parsing starts at
			// position 2.
			SkipWhitespace(position, query, null, ref length);
			position += length;
			// Sets the shared static QueryToken.Mode, which stays Strict for every token after
			// this call.
			QueryToken.Mode = QueryToken.ParseMode.Strict;
			hasError = false;
			try
			{
				while (position < query.Length)
				{
					int consumed;
					if (!current.ParseToken(position, query, null, out length, out tokens, out consumed))
					{
						hasError = true;
						break;
					}
					// The returned length is measured from the last token's Offset, not from
					// position.
					position = tokens[tokens.Count - 1].Offset + length;
					current = tokens[0].Successor;
				}
				// Ending inside any expression other than the top one counts as an error.
				if (current != result) hasError = true;
				return hasError ? null : result;
			}
			catch
			{
				// Any exception thrown during parsing is reported as an error with a null result.
				hasError = true;
				return null;
			}
		}

		public static void RaiseChanged(FilterExpression expression)
		{
			Changed?.Invoke(expression);
		}

		public static bool MatchAt(string item, int startIndex, string source)
		{
			string matched;
			return MatchAt(item, startIndex, source, false, out matched);
		}

		public static bool MatchAt(string item, int startIndex, string source, bool ignoreCase, out string matched)
		{
			matched = "";
			// Out-of-range positions return false instead of throwing.
			if (startIndex < 0 || startIndex + item.Length > source.Length) return false;
			for (int i = 0; i < item.Length; i++)
			{
				char current = source[startIndex + i];
				bool equal = ignoreCase ? char.ToLower(current) == char.ToLower(item[i]) : current == item[i];
				if (!equal) return false;
			}
			// With ignoreCase, matched takes the casing found in the source; for item "AND" in "x
			// and", matched is "and".
			if (ignoreCase && source.IndexOf(item, startIndex, item.Length) == -1)
				matched = source.Substring(startIndex, item.Length);
			else
				matched = item;
			return true;
		}

		public static bool IsSeparatorChar(bool includeLineBreaks, char target)
		{
			if (includeLineBreaks) return WhitespaceChars.Contains(target);
			// Without line breaks, only space and tab match; for '\n' this returns false.
			return WhitespaceChars.Where(x => !LineBreakChars.Contains(x) && x == target).Count() == 1;
		}

		public static char[] GetSeparators(bool includeLineBreaks)
		{
			// Returns the shared WhitespaceChars array itself; the other branch builds a new
			// array.
			if (includeLineBreaks) return WhitespaceChars;
			return WhitespaceChars.Where(x => !LineBreakChars.Contains(x)).ToArray();
		}

		public static bool TryStripSuffix(string source, out string result)
		{
			return TryStripSuffix(source, null, out result);
		}

		public static bool TryStripSuffix(string source, string[] exclusions, out string result)
		{
			// Text that is empty or only whitespace is returned unchanged with false.
			if (source.TrimEnd() == "")
			{
				result = source;
				return false;
			}

			bool found = WhitespaceChars.Contains(source[source.Length - 1]);
			if (found)
			{
				// A trailing whitespace run is trimmed entirely, and no symbol is stripped in the
				// same call.
				result = source.TrimEnd(WhitespaceChars);
			}
			else
			{
				// Strips one trailing symbol, the first match in SymbolTokens order, then the
				// whitespace before it; "a &&" gives "a". Without a match, result is "".
				var suffixes = SymbolTokens.Where(s => (exclusions == null || !exclusions.Contains(s)) && source.EndsWith(s));
				found = suffixes.Count() > 0;
				if (found)
					result = source.Substring(0, source.Length - suffixes.First().Length).TrimEnd();
				else
					result = "";
			}
			return found;
		}

		public static bool TryMatchOperator(int startIndex, string source, out string symbol, out bool isClosing)
		{
			return TryMatchOperator(startIndex, source, null, out symbol, out isClosing);
		}

		public static bool TryMatchOperator(int startIndex, string source, string[] exclusions, out string symbol, out bool isClosing)
		{
			isClosing = false;
			// Longer symbols are tried first, and symbols of equal length keep their array order,
			// so a symbol that is a prefix of another can never hide it.
			var matches = SymbolTokens
				.OrderByDescending(s => s.Length)
				.Where(s => (exclusions == null || !exclusions.Contains(s)) && MatchAt(s, startIndex, source));
			if (matches.Count() > 0)
			{
				symbol = matches.First();
				isClosing = ClosingTokens.Contains(symbol);
			}
			else
			{
				symbol = "";
			}
			return symbol != "";
		}

		public static void SkipWhitespace(int startIndex, string source, List<QueryToken> tokens, ref int length)
		{
			SkipWhitespace(startIndex, source, tokens, true, ref length);
		}

		public static void SkipWhitespace(int startIndex, string source, List<QueryToken> tokens, bool includeLineBreaks, ref int length)
		{
			// length is both input and output: scanning starts at startIndex + length and adds to
			// it, and an index past the last character leaves it unchanged.
			if (startIndex + length > source.Length - 1) return;
			char current = source[startIndex + length];
			// With includeLineBreaks false, the scan stops at '\r' or '\n'.
			while (WhitespaceChars.Contains(current) && (includeLineBreaks || current != '\r' && current != '\n'))
			{
				// The last character is counted here so the loop never reads past the end; "a  "
				// from index 1 gives length 2.
				if (startIndex + length == source.Length - 1)
				{
					length++;
					return;
				}
				length++;
				current = source[startIndex + length];
			}
		}

		public static string ReadUntilToken(int startIndex, string source, ref int length)
		{
			return ReadUntilToken(startIndex, source, source.Length - startIndex, ref length);
		}

		public static string ReadUntilToken(int startIndex, string source, int count, ref int length)
		{
			// Each whitespace character and symbol is placed by its first occurrence within count
			// characters from startIndex, so First() gives the earliest one.
			var separators = WhitespaceChars
				.OrderBy(c => source.IndexOf(c, startIndex, count))
				.Where(c => source.IndexOf(c, startIndex, count) != -1)
				.Select(c => source.IndexOf(c, startIndex, count));
			var symbols = SymbolTokens
				.OrderBy(s => source.IndexOf(s, startIndex, count))
				.Where(s => source.IndexOf(s, startIndex, count) != -1)
				.Select(s => new { Index = source.IndexOf(s, startIndex, count), Token = s });

			bool hasSeparator = separators.Count() > 0;
			bool hasSymbol = symbols.Count() > 0;
			if (!hasSeparator && !hasSymbol)
			{
				// With no whitespace or symbol in the window, the whole remainder from startIndex
				// is returned, whatever the count.
				length = source.Length - startIndex;
				return source.Substring(startIndex);
			}

			int skipped = 0;
			// Whitespace comes first: the word before it is returned, and length also covers the
			// whitespace run that follows. For "ab  c" from 0, the result is "ab" with length 4.
			if (hasSeparator && (!hasSymbol || separators.First() < symbols.First().Index))
			{
				int separatorIndex = separators.First();
				length = separatorIndex - startIndex;
				SkipWhitespace(startIndex + length, source, null, ref skipped);
				length += skipped;
				return source.Substring(startIndex, separatorIndex - startIndex);
			}

			int symbolIndex = symbols.First().Index;
			// When a symbol comes before any whitespace, the text before it is returned first, and
			// the symbol itself only when it starts at the start index.
			if (symbolIndex > startIndex)
			{
				length = symbolIndex - startIndex;
				return source.Substring(startIndex, length);
			}
			string symbol = symbols.First().Token;
			length = symbol.Length;
			// A symbol at startIndex is returned alone; for "&& x", the result is "&&" with length
			// 3, which includes the space.
			SkipWhitespace(startIndex + length, source, null, ref skipped);
			length += skipped;
			return symbol;
		}

		public static bool FindNextSeparator(int startIndex, string value, out int index, out string token)
		{
			index = -1;
			token = null;
			// Empty text returns false; a startIndex at or past the end of non-empty text returns
			// true with index -1.
			if (value.Length == 0 || startIndex >= value.Length) return value.Length > 0;

			var separators = WhitespaceChars
				.OrderBy(c => value.IndexOf(c, startIndex))
				.Where(c => value.IndexOf(c, startIndex) != -1)
				.Select(c => value.IndexOf(c, startIndex));
			// Any whitespace after startIndex wins, even if a symbol comes earlier, and token
			// stays null.
			if (separators.Count() > 0)
			{
				index = separators.First();
				return true;
			}

			var symbols = SymbolTokens
				.OrderBy(s => value.IndexOf(s, startIndex))
				.Where(s => value.IndexOf(s, startIndex) > startIndex)
				.Select(s => new { Token = s, Index = value.IndexOf(s, startIndex) });
			if (symbols.Count() > 0)
			{
				index = symbols.First().Index;
				token = symbols.First().Token;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 从程序集的资源中查找字符串，找不到时返回默认值（默认值为空时返回资源键）。
		/// </summary>
		public static string GetResourceString(string resid, string defaultValue = null)
		{
			string text;
			if (resourceCache.TryGetValue(resid, out text)) return text;

			// Looks in FileSystemSyncView.ResourceAssembly when it is set, and otherwise in the
			// entry assembly.
			Assembly assembly = FileSystemSyncView.ResourceAssembly != null ? FileSystemSyncView.ResourceAssembly : Assembly.GetEntryAssembly();
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (!name.EndsWith(".resources")) continue;
				// Each ".resources" manifest name without its suffix serves as a ResourceManager
				// base name. The first non-null value wins, and a manager that throws is skipped.
				string baseName = name.Substring(0, name.Length - ".resources".Length);
				ResourceManager manager = new ResourceManager(baseName, assembly);
				try
				{
					string value = manager.GetString(resid);
					if (value != null)
					{
						resourceCache.Add(resid, value);
						return value;
					}
				}
				catch
				{
				}
			}

			// On a miss, the default value (or the id itself when no default is given) is cached
			// and returned.
			text = defaultValue == null ? resid : defaultValue;
			resourceCache.Add(resid, text);
			return text;
		}
	}
}
