/*
 * Declares a named, persistable attribute value that can produce a shallow copy of itself.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// The HtmlXamlAttrib interface.
	/// </summary>
	public interface IHtmlXamlAttrib {
		string Name { get;set;}
		bool IsPersisted { get;set;}
		string Value { get;set;}
		IHtmlXamlAttrib ShallowCopy();
	}
}
