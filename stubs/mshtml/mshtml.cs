// Stand-in for the mshtml COM interop assembly (Internet Explorer's DOM, Windows only; no registry serves it). Only the
// members the project calls. The interfaces are COM interfaces of the browser's document objects, with the IIDs of
// Windows' MSHTML (mshtml.idl), so that a cast of the browser control's document or of one of its nodes asks the real
// object for that interface. They are dispatch interfaces without DISPIDs: each call goes through the object's
// IDispatch by the member's name (GetIDsOfNames, then Invoke), so neither the vtable order nor the DISPIDs matter.
using System.Runtime.InteropServices;

namespace mshtml {
	[ComImport, Guid("3050F25E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLStyle {
		string overflow { get; set; }
	}

	[ComImport, Guid("3050F5DA-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLDOMNode {
		int nodeType { get; }
	}

	[ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLElement {
		string tagName { get; }
		IHTMLStyle style { get; }
		object getAttribute(string strAttributeName, int lFlags);
		void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
	}

	// The document's dispatch interface (DispHTMLDocument), which the interop assembly's HTMLDocument is.
	[ComImport, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface HTMLDocument {
		IHTMLElement documentElement { get; }
	}
}
