// Plain stand-in for the mshtml COM interop interfaces (Internet Explorer's DOM, Windows only; no registry serves
// it). Only the members the project calls; the browser control hands in the real objects on Windows.
namespace mshtml {
	public interface IHTMLStyle {
		string overflow { get; set; }
	}

	public interface IHTMLDOMNode {
		int nodeType { get; }
	}

	public interface IHTMLElement {
		string tagName { get; }
		IHTMLStyle style { get; }
		object getAttribute(string strAttributeName, int lFlags);
		void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
	}

	public interface HTMLDocument {
		IHTMLElement documentElement { get; }
	}
}
