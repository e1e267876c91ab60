namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// The HtmlXamlAttribRoot interface.
	/// </summary>
	public interface IHtmlXamlAttribRoot {
		/// <summary>
		/// ElementName is the element that owns the attributes.
		/// </summary>
		string ElementName { get;set;}
		bool IsPersisted { get;set;}
		IHtmlXamlAttribRoot ShallowCopy();
	}
}
