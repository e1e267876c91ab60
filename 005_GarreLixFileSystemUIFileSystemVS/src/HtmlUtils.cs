namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// HTML utility methods.
	/// </summary>
	public static class HtmlUtils {
		#region --Public methods--
		/// <summary>
		/// Encloses the HTML fragment in the specified tag name if it is not
		/// already enclosed and returns true. If the fragment is already enclosed
		/// then returns true. Otherwise returns false.
		/// </summary>
		/// <param name="tag">
		/// The tag name to insert. Just the tag name, without &lt; and &gt;.
		/// </param>
		public static bool AddEnclosingTag(string tag, ref string html) {
			// The search has no word boundary, so a tag name that prefixes another tag (for
			// example "b" in "<body>") also counts as found.
			int ix1 = html.IndexOf("<" + tag, System.StringComparison.OrdinalIgnoreCase);
			int ix2 = html.IndexOf("</" + tag, System.StringComparison.OrdinalIgnoreCase);
			if (ix1 != -1 && ix2 != -1) { // Both tags already exists
				return true;
			}
			if (ix1 != -1 && ix2 == -1) { // Opening tag found without closing tag
				return false;
			}
			// Reached when neither tag is present, or when only a closing tag is present; in the
			// latter case the result carries an extra closing tag.
			html = "<" + tag + ">" + html + "</" + tag + ">";
			return true;
		}
		/// <summary>
		/// Removes the enclosing tag. Returns true if it could be removed
		/// otherwise returns false.
		/// </summary>
		/// <param name="tag">
		/// The tag name to look for. Just the tag name, without &lt; and &gt;.
		/// </param>
		public static bool StripEnclosingTag(string tag, ref string html) {
			int ix1 = html.IndexOf("<" + tag, System.StringComparison.OrdinalIgnoreCase);
			// The last closing tag is taken so that, on each pass, the outermost pair is peeled
			// off.
			int ix2 = html.LastIndexOf("</" + tag, System.StringComparison.OrdinalIgnoreCase);
			while (ix1 != -1 && ix2 != -1 && ix1 < ix2) {
				// The opening tag may carry attributes, so everything up to its '>' is dropped,
				// not just "<tag".
				int ix3 = html.IndexOf('>', ix1 + 1);
				if (ix3 == -1) {
					return false;
				}
				html = html.Substring(ix3 + 1);
				// Dropping the prefix shifts the closing tag left by the removed length; for
				// example, with ix3 = 5, a closing tag at index 20 moves to index 14.
				ix2 -= (ix3 + 1);
				ix3 = html.IndexOf('>', ix2 + 1);
				// A closing tag with no '>' truncates the string at that tag.
				if (ix3 == -1) {
					html = html.Substring(0, ix2);
				}
				else {
					html = html.Remove(ix2, ix3 + 1 - ix2);
				}
				// The loop repeats, so nested or repeated pairs of the same tag are removed
				// until none remain or an opening tag follows the last closing tag.
				ix1 = html.IndexOf("<" + tag, System.StringComparison.OrdinalIgnoreCase);
				ix2 = html.LastIndexOf("</" + tag, System.StringComparison.OrdinalIgnoreCase);
			}
			// A lone closing tag with no opening tag is left in place and still counts as success.
			if (ix1 != -1 && ix2 == -1) { // Opening tag found without closing tag
				return false;
			}
			return true;
		}
		#endregion
	}
}
