namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// Token types produced by the HTML lexical analyzer.
	/// </summary>
	internal enum HtmlTokenType {
		/// <summary>
		/// The comments on these members give the source characters each token stands for.
		/// </summary>
		OpeningTagStart, // "<" - A start of an opening XML element tag.
		ClosingTagStart, // "</" - A start of a closing XML element tag.
		TagEnd, // ">" - The end of any XML element tag.
		EmptyTagEnd, // "/>" - The end of an empty XML element tag.
		
		EqualSign, // "=" - Attribute-value pair separator.
		Name, // Sequence of chars for XML element names and attribute names.
		Atom, // Sequence of chars for unquoted values of XML attributes.
		Text, // Any sequence of plain text chars.
		/// <summary>
		/// Comment tokens are listed apart from the element tokens that the next comment groups
		/// together.
		/// </summary>
		Comment, // XML comment
		// Together these chars and char sequences represent any XML element.
		
		EOF, // End of file reached.
	}
}
